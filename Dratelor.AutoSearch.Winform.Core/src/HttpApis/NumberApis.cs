/*
 * Searches part numbers on the server, filtered by a numeric data-source code.
 */
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using RestSharp.Contrib;
using System.Collections.Generic;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    public class NumberApis
    {
        /// <summary>
        /// 搜索配件编号
        /// </summary>
        /// <param name="number"></param>
        /// <param name="dataFrom">数据来源的编号</param>
        /// <returns></returns>
        public static List<SearchNumberResult> Search(string number,int dataFrom)
        {
            // Encoding keeps spaces, '&' or '#' in a part number from splitting the query string.
            number = HttpUtility.UrlEncode(number);
            return HttpHelper.Get<List<SearchNumberResult>>($"services/app/Number/Search?Number={number}&DataFrom={dataFrom}");
        }
    }
}
