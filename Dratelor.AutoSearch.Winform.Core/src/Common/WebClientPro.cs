/*
 * WebClient whose Timeout, 10000 ms by default, is applied to every request it creates. It covers
 * both the response wait and stream reads and writes.
 */
using System;
using System.Net;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    public class WebClientPro : WebClient
    {
        public WebClientPro(int timeout = 10000)
        {
            this.Timeout = timeout;
        }

        /// <summary>
        /// 请求超时时间
        /// </summary>
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            // The cast succeeds only for http and https addresses.
            var request = (HttpWebRequest)base.GetWebRequest(address);
            request.Timeout = this.Timeout;
            request.ReadWriteTimeout = this.Timeout;
            return request;
        }
    }
}
