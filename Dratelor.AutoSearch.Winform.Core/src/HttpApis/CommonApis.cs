/*
 * Thin wrappers over server endpoints for the image verification code, SMS codes and three
 * informational URLs. Each method makes one blocking GET through HttpHelper and returns the
 * deserialized result.
 */
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    public class CommonApis
    {
        public static VerifyCodeResult GetVerifyCode()
        {
            return HttpHelper.Get<VerifyCodeResult>("services/app/VerifyCode/Get");
        }

        /// <summary>
        /// The query shape matches GetSmsCode and only the endpoint differs. The arguments arrive
        /// as mobile, key, code, but the query lists VerifyCode before Key.
        /// </summary>
        public static SmsCodeModel GetSmsCodeForRegister(string mobile,string key,string code)
        {
            return HttpHelper.Get<SmsCodeModel>($"services/app/Sms/GetRegisterCode?Mobile={mobile}&VerifyCode={code}&Key={key}");
        }

        public static SmsCodeModel GetSmsCode(string mobile, string key, string code)
        {
            return HttpHelper.Get<SmsCodeModel>($"services/app/Sms/Get?Mobile={mobile}&VerifyCode={code}&Key={key}");
        }

        public static string GetHelpUrl()
        {
            return HttpHelper.Get<string>("Common/GetHelpUrl");

        }

        public static string GetAboutUrl()
        {
            return HttpHelper.Get<string>("Common/GetAboutUrl");

        }

        public static string GetUpgradeUrl()
        {
            return HttpHelper.Get<string>("Common/GetUpgradeUrl");

        }

    }
}
