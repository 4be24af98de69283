namespace Dratelor.AutoSearch.Winform.Core.HttpApis.Models
{
    /// <summary>
    /// 编号搜索结果
    /// </summary>
    public class SearchNumberResult
    {
        /// <summary>
        /// 数据来源，0 为网络搜索数据
        /// </summary>
        public int From { get; set; }

        /// <summary>
        /// DataId is stored in NumberResult but is not its key; the local key is
        /// NumberCheckResult.Id.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// Pic and BigPic are separate image references, and both are stored in NumberResult when a
        /// result is saved.
        /// </summary>
        public string Pic { get; set; }

        public string BigPic { get; set; }

        public string PartName { get; set; }

        public string Factory { get; set; }

        public string Number { get; set; }

        public string RefNumber { get; set; }

        /// <summary>
        /// Kept as text as received, so it is neither parsed nor checked as a number here.
        /// </summary>
        public string Price { get; set; }

        public string Param { get; set; }

        public string Remark { get; set; }

        public string Make { get; set; }

        public string Vehicle { get; set; }
    }

    /// <summary>
    /// 图片搜索结果
    /// </summary>
    public class SearchPicResult
    {
        public string Pic { get; set; }

        public string BigPic { get; set; }
    }
}
