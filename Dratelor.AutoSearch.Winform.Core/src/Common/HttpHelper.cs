/*
 * Sends REST requests to the API host in Global.ApiHost through RestSharp and turns the JSON
 * replies into typed results. The typed Get and Post call Execute. Execute builds a client for the
 * host plus the url and adds the cache, content-type and optional bearer-token headers. It then
 * serializes any body as JSON, lets the caller's callback adjust client and request, and sets a
 * 10-second timeout. ParseResult rejects non-200 replies and reads the result/error/success
 * envelope through JsonHelper.ToResult. It raises HttpErrorException for a failed envelope and
 * converts the result text to TResult.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Net;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    /// <summary>
    /// 功能：有关Http、Rest服务的操作静态类
    /// </summary>
    public class HttpHelper
    {
        #region Get

        /// <summary>
        /// Get方法
        /// </summary>
        /// <param name="url"></param>
        public static TResult Get<TResult>(string url)
        {
            var response = Get(url);
            return ParseResult<TResult>(response);
        }

        #endregion

        #region Post

        /// <summary>
        /// Post方法
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data">请求对象</param>
        /// <returns></returns>
        public static TResult Post<TResult>(string url, object data = null, Action<RestClient, RestRequest> action = null)
        {
            var response = Post(url, data, action);
            return ParseResult<TResult>(response);
        }

        private static TResult ParseResult<TResult>(IRestResponse response)
        {
            TResult result = default(TResult);
            // Transport failures usually show up here as a non-200 status. The exception RestSharp
            // captured is rethrown if there is one; otherwise a WebException carries the status
            // description.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                //状态非200，直接抛出异常
                throw response.ErrorException ?? new WebException(response.StatusDescription);
            }
            var restResult = JsonHelper.ToResult(response?.Content);
            // Empty content, or a body that is not a JSON object, gives default(TResult) instead
            // of an exception.
            if (restResult == null)
            {
                return result;
            }
            ThrowError(restResult);
            var oType = typeof(TResult);
            // Non-generic System types such as string, bool or int are converted from the result
            // text.
            if (!oType.IsGenericType && oType.ToString().StartsWith("System."))
            {
                // For example, result text "42" with TResult int gives 42. Text that cannot be
                // converted makes ChangeType throw.
                result = (TResult)Convert.ChangeType(restResult.result, oType);
            }
            else
            {
                // All other types, including generic lists, are deserialized from the result text;
                // malformed JSON gives default(TResult).
                result = JsonHelper.ParseJson<TResult>(restResult.result);
            }
            return result;
        }

        private static void ThrowError(HttpResult result)
        {
            if (result == null)
            {
                return;
            }
            // A successful envelope passes even if it carries error text.
            if (result.success || string.IsNullOrEmpty(result.error))
            {
                return;
            }
            var errorObj = JsonHelper.ParseJson<HttpError>(result.error);
            // Error text that is not valid HttpError JSON throws nothing, so ParseResult goes on
            // to convert the result.
            if (errorObj == null)
            {
                return;
            }
            //构造异常，外层捕获
            throw new HttpErrorException(errorObj);
        }
        #endregion

        #region execute

        public static IRestResponse Get(string url)
        {
            return Execute(url, Method.GET, null);
        }

        public static IRestResponse Put(string url, object data = null)
        {
            return Execute(url, Method.PUT, data);
        }

        public static IRestResponse Delete(string url, object data = null)
        {
            return Execute(url, Method.DELETE, data);
        }

        public static IRestResponse Post(string url, object data = null, Action<RestClient, RestRequest> action = null)
        {
            return Execute(url, Method.POST, data, action);
        }

        public static IRestResponse Execute(string url, Method method, dynamic data, Action<RestClient, RestRequest> action = null)
        {
            var client = new RestClient(Global.ApiHost + url);
            var request = new RestRequest(method);
            // Headers are set before the callback runs, so the callback can add to them or replace
            // them.
            SetRequest(request);
            if (data != null)
            {
                request.RequestFormat = DataFormat.Json;
                request.AddBody(data);
            }
            if (action != null)
            {
                action(client, request);
            }
            // This is set after the callback, so any timeout the callback assigns is overwritten
            // with 10000 ms.
            client.Timeout = 10000;
            return client.Execute(request);
        }

        private static void SetRequest(RestRequest request)
        {
            request.AddHeader("cache-control", "no-cache");
            request.AddHeader("Content-Type", "application/json");
            if (!string.IsNullOrEmpty(Global.token))
            {
                request.AddHeader("Authorization", "Bearer " + Global.token);
            }
        }
        #endregion
    }
}
