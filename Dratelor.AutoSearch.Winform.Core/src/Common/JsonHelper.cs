/*
 * Wraps Newtonsoft.Json so that empty or malformed JSON gives a default value instead of an
 * exception. ToResult reads the result/error/success envelope that HttpHelper checks.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    public class JsonHelper
    {
        /// <summary>
        /// 将Json字符串转换为TResult对象
        /// </summary>
        public static TResult ParseJson<TResult>(string json)
        {
            TResult result = default(TResult);
            if (string.IsNullOrEmpty(json))
            {
                return result;
            }
            try
            {
                result = JsonConvert.DeserializeObject<TResult>(json);
            }
            catch (System.Exception)
            {
                // 非标准Json
            }
            return result;
        }

        /// <summary>
        /// 将Json字符串转换为HttpResult
        /// </summary>
        public static HttpResult ToResult(string json)
        {
            HttpResult result = null;
            if (string.IsNullOrEmpty(json))
            {
                return result;
            }
            try
            {
                // Text that is not a JSON object, such as an array, fails to parse here and gives
                // null.
                var obj = JObject.Parse(json);
                result = new HttpResult();
                // An object or array token becomes JSON text, which ParseJson can later
                // deserialize; a string token gives its raw value.
                result.result = obj["result"]?.ToString();
                result.error = obj["error"]?.ToString();
                // The result is already assigned at this point. If reading "success" throws, the
                // catch returns this partly filled object, with success false, instead of null.
                result.success = obj["success"].Value<bool>();
            }
            catch (System.Exception)
            {
                // 非标准Json
            }
            return result;
        }
    }
}
