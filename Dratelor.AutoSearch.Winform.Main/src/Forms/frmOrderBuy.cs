using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core.Forms;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Main.Forms
{
    /// <summary>
    /// 购买会员：选择级别和时长，创建订单并支付
    /// </summary>
    public class frmOrderBuy : BaseForm
    {
        private readonly List<MemberLevel> levels;

        protected LabelControl labelControl1;
        protected LabelControl labelControl2;
        protected LabelControl lbl_money;
        protected ImageComboBoxEdit icbx_level;
        protected RadioGroup rgp_month;
        protected SimpleButton btn_ok;

        public frmOrderBuy()
        {
            InitializeComponent();
            // levels stays null until this call returns, which SetMoney guards against with ?.
            levels = MemberApis.GetLevels();
            // 注册会员（级别 1）免费，不可购买
            foreach (var level in levels.Where(t => t.Id > 1))
            {
                icbx_level.Properties.Items.Add(level.NameCN, level.Id, 0);
            }
        }

        public void SetLevel(int levelId)
        {
            icbx_level.EditValue = levelId;
        }

        /// <summary>
        /// 0 means no level is chosen; btn_ok_Click rejects it.
        /// </summary>
        protected int LevelId => Convert.ToInt32(icbx_level.EditValue ?? 0);

        /// <summary>
        /// Radio values are the price factor: "1年" is 10, "2年" 20, "3年" 30.
        /// </summary>
        protected int Month => Convert.ToInt32(rgp_month.EditValue ?? 1);

        protected virtual OrderInfo CreateOrder()
        {
            return OrderApis.Buy(new OrderBuyInput { LevelId = LevelId, Month = Month });
        }

        private void SetMoney(object sender, EventArgs e)
        {
            var level = levels?.FirstOrDefault(t => t.Id == LevelId);
            // E.g. Price 30 with "1年" (10) shows ￥300.00; an unknown level clears the text.
            lbl_money.Text = level == null ? "" : string.Format("￥{0:N2}", level.Price * Month);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (LevelId == 0)
            {
                XtraMessageBox.Show("请选择会员级别！");
                return;
            }
            var orderInfo = CreateOrder();
            if (orderInfo == null)
            {
                XtraMessageBox.Show("提交失败，请重试或联系客服！");
                return;
            }
            // When this form is shown modally, setting DialogResult closes it. The result is OK
            // only after payment, otherwise whatever the pay dialog returned.
            DialogResult = frmOrderPay.ShowPay(orderInfo);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_money = new DevExpress.XtraEditors.LabelControl();
            this.icbx_level = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.rgp_month = new DevExpress.XtraEditors.RadioGroup();
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(30, 33);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "会员级别：";
            // 
            // icbx_level
            // 
            this.icbx_level.Location = new System.Drawing.Point(110, 30);
            this.icbx_level.Name = "icbx_level";
            this.icbx_level.Size = new System.Drawing.Size(200, 22);
            this.icbx_level.EditValueChanged += new System.EventHandler(this.SetMoney);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(30, 83);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "购买时长：";
            // 
            // rgp_month
            // 
            this.rgp_month.EditValue = 1;
            this.rgp_month.Location = new System.Drawing.Point(110, 75);
            this.rgp_month.Name = "rgp_month";
            this.rgp_month.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "1月"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(3, "3月"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(6, "6月"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(10, "1年"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(20, "2年"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(30, "3年")});
            this.rgp_month.Size = new System.Drawing.Size(340, 34);
            this.rgp_month.EditValueChanged += new System.EventHandler(this.SetMoney);
            // 
            // lbl_money
            // 
            this.lbl_money.Appearance.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbl_money.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lbl_money.Appearance.Options.UseFont = true;
            this.lbl_money.Appearance.Options.UseForeColor = true;
            this.lbl_money.Location = new System.Drawing.Point(110, 130);
            this.lbl_money.Name = "lbl_money";
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(110, 180);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(200, 36);
            this.btn_ok.Text = "提交订单";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // frmOrderBuy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 240);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.icbx_level);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.rgp_month);
            this.Controls.Add(this.lbl_money);
            this.Controls.Add(this.btn_ok);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOrderBuy";
            this.Text = "购买会员";
            this.ResumeLayout(false);
        }
    }
}
