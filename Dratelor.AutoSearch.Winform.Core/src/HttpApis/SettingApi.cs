/*
 * Fetches three server settings: a boolean verification-code setting, the advert URL and the
 * advert text, each through one blocking GET.
 */
using Dratelor.AutoSearch.Winform.Core.Common;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{/// <summary>
 /// 公共设置
 /// </summary>
    public class SettingApi
    {
        /// <summary>
        /// 获取获取验证码设置项
        /// </summary>
        /// <returns></returns>
        public static bool GetVerifyCodeSetting()
        {
            // The text answer goes through Convert.ToBoolean, so anything other than "True" or
            // "False" throws, and null yields false.
            return System.Convert.ToBoolean(HttpHelper.Get<string>("services/app/Setting/GetVerifyCodeSettingAsync"));
        }

        /// <summary>
        /// 获取广告Url
        /// </summary>
        /// <returns></returns>
        public static string GetAdUrlSetting()
        {
            return HttpHelper.Get<string>("services/app/Setting/GetAdUrlAsync");
        }

        public static string GetAdText()
        {
            return HttpHelper.Get<string>("services/app/Setting/GetAdTextAsync");
        }
    }
}
