using System;
using Dratelor.AutoSearch.Enums;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis.Models
{
    /// <summary>
    /// 会员订单
    /// </summary>
    public class OrderInfo
    {
        /// <summary>
        /// A long server id, unlike the int ids of the local SQLite rows.
        /// </summary>
        public long Id { get; set; }

        public string OrderNo { get; set; }

        public int LevelId { get; set; }

        public string LevelName { get; set; }

        public int Month { get; set; }

        /// <summary>
        /// Decimal keeps money exact; for example, 0.1m + 0.2m equals 0.3m exactly, which double
        /// does not give.
        /// </summary>
        public decimal Money { get; set; }

        public OrderStatus Status { get; set; }

        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 支付说明
        /// </summary>
        public string PayText { get; set; }
    }
}
