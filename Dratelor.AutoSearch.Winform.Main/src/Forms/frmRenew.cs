/*
 * Member renewal form built on the order-purchase form: the level is fixed to the current member's
 * and locked, so only the duration is chosen, and the order goes through the renewal API.
 */
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Main.Forms
{
    /// <summary>
    /// 会员续费：当前级别，选择时长
    /// </summary>
    public class frmRenew : frmOrderBuy
    {
        public frmRenew()
        {
            // Global.CurrentMember must already be set, since its Level is read while the form is
            // built.
            SetLevel(Global.CurrentMember.Level);
            icbx_level.Enabled = false;
            Text = "会员续费";
        }

        /// <summary>
        /// Replaces the base form's order creation; only the chosen month count is sent, with no
        /// level.
        /// </summary>
        protected override OrderInfo CreateOrder()
        {
            return OrderApis.Renew(new ReNewInput { Month = Month });
        }
    }
}
