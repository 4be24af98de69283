using System;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    /// <summary>
    /// 服务器返回的信封，result 与 error 为原始 Json 文本
    /// </summary>
    public class HttpResult
    {
        public string result { get; set; }

        public string error { get; set; }

        public bool success { get; set; }
    }

    public class HttpError
    {
        public int code { get; set; }

        public string message { get; set; }

        public string details { get; set; }
    }

    public class HttpErrorException : Exception
    {
        public HttpErrorException(HttpError error) : base(error.message)
        {
            Error = error;
        }

        public HttpError Error { get; }
    }
}
