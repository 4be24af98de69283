using System.ComponentModel;

namespace Dratelor.AutoSearch.Enums
{
    /// <summary>
    /// 服务器文件类型
    /// </summary>
    public enum FileTypes
    {
        /// <summary>
        /// 程序更新文件
        /// </summary>
        Common = 0,

        /// <summary>
        /// 插件文件
        /// </summary>
        Till = 1
    }

    /// <summary>
    /// 订单状态
    /// </summary>
    public enum OrderStatus
    {
        [Description("全部")]
        All = 0,

        [Description("未支付")]
        Unpaid = 1,

        [Description("已支付")]
        Paid = 2
    }
}
