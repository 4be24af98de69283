/*
 * Member order calls: listing orders, buying, renewing, upgrading the level, and checking whether
 * an order has been paid. The listing is a GET with its filters in the query string. The other
 * four post their input objects and each returns an OrderInfo.
 */
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using System.Collections.Generic;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    /// <summary>
    /// 会员订单接口
    /// </summary>
    public class OrderApis
    {
        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static List<OrderInfo> GetOrderList(GetOrderInput input)
        {
            // A BeginTime in year 1000 or earlier, as an unset DateTime in year 1 is, goes out as
            // an empty value so no start filter is set. Otherwise only the date part is sent, as
            // year-month-day.
            var beginTime = input.BeginTime.Year > 1000 ? input.BeginTime.ToString("yyyy-MM-dd") : "";

            // Status is sent as the integer value of its enum.
            return HttpHelper.Get<List<OrderInfo>>($"services/app/Order/GetList?BeginTime={beginTime}&Limit={input.Limit}&Status={(int)input.Status}");
        }

        /// <summary>
        /// 购买
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static OrderInfo Buy(OrderBuyInput input)
        {
            return HttpHelper.Post<OrderInfo>($"/services/app/Order/Buy", input);
        }
        /// <summary>
        /// 续费
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static OrderInfo Renew(ReNewInput input)
        {
            return HttpHelper.Post<OrderInfo>($"/services/app/Order/ReNew", input);
        }

        /// <summary>
        /// 升级
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static OrderInfo Rise(RiseLevelInput input)
        {
            return HttpHelper.Post<OrderInfo>($"/services/app/Order/RiseLevel", input);
        }

        /// <summary>
        /// 检查是否被支付
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static OrderInfo CheckPay(OrderCheckInput input)
        {
            return HttpHelper.Post<OrderInfo>($"/services/app/Order/CheckPay", input);
        }
    }
}
