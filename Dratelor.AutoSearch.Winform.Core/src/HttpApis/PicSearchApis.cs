/*
 * Searches part pictures by number through a single POST whose body carries the number.
 */
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using RestSharp.Contrib;
using System.Collections.Generic;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    public class PicSearchApis
    {
        /// <summary>
        /// 搜索配件图片
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static List<SearchPicResult> Search(string number)
        {
            // The number is URL-encoded before going into the posted object, so the body carries
            // the encoded text rather than the raw number.
            number = HttpUtility.UrlEncode(number);
            return HttpHelper.Post<List<SearchPicResult>>("services/app/PicSearch/Search", new { Number = number });
        }
    }
}
