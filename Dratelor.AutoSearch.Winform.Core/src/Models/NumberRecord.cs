using System;

namespace Dratelor.AutoSearch.Winform.Core.Models
{
    /// <summary>
    /// 一次搜索批次
    /// </summary>
    public class NumberRecord
    {
        public int Id { get; set; }

        public DateTime Time { get; set; }

        public string Remark { get; set; }
    }

    /// <summary>
    /// Default Begin and End add no time bound. Search rewrites Remark, Begin and End in place.
    /// </summary>
    public class NumberRecordSearch
    {
        public string Remark { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }
    }

    /// <summary>
    /// 号码索引（格式化后的号码指向结果）
    /// </summary>
    public class NumberIndex
    {
        public string FormatNumber { get; set; }

        /// <summary>
        /// ResultId is the NumberResult Id and RecordId is its batch, so index rows can be deleted
        /// by either.
        /// </summary>
        public int ResultId { get; set; }

        public int RecordId { get; set; }
    }

    public class SupplierPriceInfo
    {
        public string Supplier { get; set; }

        public string SupplierPrice { get; set; }

        public string CustomRemark { get; set; }
    }
}
