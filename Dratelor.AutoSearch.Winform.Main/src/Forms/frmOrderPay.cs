using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core.Forms;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Main.Forms
{
    /// <summary>
    /// 订单支付：显示订单，定时查询支付状态，支付后以 OK 关闭
    /// </summary>
    public class frmOrderPay : BaseForm
    {
        private readonly OrderInfo order;

        private LabelControl lbl_order;
        private LabelControl lbl_paytext;
        private Timer timer1;

        public frmOrderPay(OrderInfo order)
        {
            InitializeComponent();
            this.order = order;
            lbl_order.Text = string.Format("订单号：{0}\r\n会员级别：{1}\r\n购买时长：{2} 个月\r\n应付金额：￥{3:N2}", order.OrderNo, order.LevelName, order.Month, order.Money);
            lbl_paytext.Text = order.PayText;
        }

        public static DialogResult ShowPay(OrderInfo order)
        {
            using (var form = new frmOrderPay(order))
            {
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Polls every 2000 ms while the dialog runs. A null reply or an unpaid status keeps
        /// polling, and closing the dialog unpaid returns Cancel.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            var info = OrderApis.CheckPay(new OrderCheckInput { Id = order.Id });
            if (info != null && info.Status == OrderStatus.Paid)
            {
                // Stopped before the message box, whose message loop would otherwise let further
                // ticks query and report again.
                timer1.Stop();
                XtraMessageBox.Show("支付成功！");
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // timer1 is created without a container, so it is disposed here.
                timer1.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_order = new DevExpress.XtraEditors.LabelControl();
            this.lbl_paytext = new DevExpress.XtraEditors.LabelControl();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // lbl_order
            // 
            this.lbl_order.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lbl_order.Appearance.Options.UseFont = true;
            this.lbl_order.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_order.Location = new System.Drawing.Point(30, 25);
            this.lbl_order.Name = "lbl_order";
            this.lbl_order.Size = new System.Drawing.Size(400, 110);
            // 
            // lbl_paytext
            // 
            this.lbl_paytext.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_paytext.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lbl_paytext.Appearance.Options.UseFont = true;
            this.lbl_paytext.Appearance.Options.UseForeColor = true;
            this.lbl_paytext.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_paytext.Location = new System.Drawing.Point(30, 145);
            this.lbl_paytext.Name = "lbl_paytext";
            this.lbl_paytext.Size = new System.Drawing.Size(400, 80);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmOrderPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 250);
            this.Controls.Add(this.lbl_order);
            this.Controls.Add(this.lbl_paytext);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOrderPay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "订单支付";
            this.ResumeLayout(false);
        }
    }
}
