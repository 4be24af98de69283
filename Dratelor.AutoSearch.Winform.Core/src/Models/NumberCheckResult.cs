using System;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Core.Models
{
    /// <summary>
    /// 保存在本地的一条搜索结果
    /// </summary>
    public class NumberCheckResult : SearchNumberResult
    {
        /// <summary>
        /// Stays 0 until NumberCheckResultDAL.Add sets it from the inserted row.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// NumberRecordDAL.Save overwrites this with the new batch Id before the insert.
        /// </summary>
        public int RecordId { get; set; }

        /// <summary>
        /// 在本批次中的序号
        /// </summary>
        public int Seq { get; set; }

        /// <summary>
        /// 用户输入的号码
        /// </summary>
        public string OriginNumber { get; set; }

        public string Supplier { get; set; }

        public string SupplierPrice { get; set; }

        public string CustomRemark { get; set; }
    }

    /// <summary>
    /// Time and Remark2 are filled only by the NumberRecords join in GetListBySearch. Add never
    /// writes them back.
    /// </summary>
    public class NumberCheckResultView : NumberCheckResult
    {
        /// <summary>
        /// 批次时间
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// 批次备注
        /// </summary>
        public string Remark2 { get; set; }
    }

    /// <summary>
    /// When Begin and End are left as default DateTime values, no time bound is applied. Null or
    /// empty strings skip their filters.
    /// </summary>
    public class NumberCheckResultSearch
    {
        public string Remark2 { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        public string Number { get; set; }

        public string Supplier { get; set; }
    }
}
