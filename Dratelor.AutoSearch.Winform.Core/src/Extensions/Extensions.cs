using System.Collections.Generic;
using System.Linq;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.Models;

namespace Dratelor.AutoSearch.Winform.Core.Extensions
{
    public static class Extensions
    {
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 结果中每个不同的格式化号码（输入号码、编号、参考编号）各一条索引
        /// </summary>
        public static List<NumberIndex> GetNumberIndexs(this NumberCheckResult item)
        {
            var numbers = new List<string> { item.OriginNumber, item.Number };
            if (!item.RefNumber.IsNullOrEmpty())
            {
                numbers.AddRange(item.RefNumber.Split(',', ';', '，', '；', ' '));
            }
            return numbers.Select(CommonMethods.FormatNumber).Where(t => !t.IsNullOrEmpty()).Distinct()
                .Select(t => new NumberIndex { FormatNumber = t, ResultId = item.Id, RecordId = item.RecordId }).ToList();
        }
    }
}
