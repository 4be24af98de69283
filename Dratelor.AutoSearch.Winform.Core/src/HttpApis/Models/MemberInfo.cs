using System;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis.Models
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class MemberInfo
    {
        public long UserId { get; set; }

        public string Mobile { get; set; }

        /// <summary>
        /// 会员等级 Id，1 为注册会员
        /// </summary>
        public int Level { get; set; }

        public DateTime ExpireTime { get; set; }

        /// <summary>
        /// 今日已查询次数
        /// </summary>
        public int QueryCount { get; set; }

        /// <summary>
        /// 每日查询上限
        /// </summary>
        public int QueryLimit { get; set; }

        public int RemainingDay { get; set; }

        /// <summary>
        /// 剩余价值（元）
        /// </summary>
        public decimal RemainingPrice { get; set; }

        public bool HasMaxLevel { get; set; }
    }

    /// <summary>
    /// 会员等级
    /// </summary>
    public class MemberLevel
    {
        public int Id { get; set; }

        public string NameCN { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// 每月价格
        /// </summary>
        public decimal Price { get; set; }

        public int Limit { get; set; }

        public int TotalLimit { get; set; }

        public int PicLimit { get; set; }

        public int PicTotalLimit { get; set; }
    }
}
