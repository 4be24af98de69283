/*
 * A membership upgrade panel. Init loads the level list and the member record, shows the current
 * level and balance, and offers only higher levels. Picking a level runs SetData, then
 * SetMonthState. Picking a duration runs SetMoney, which shows the amount due (price × months −
 * balance) and the new expiry. Clicking the button submits the level and months to OrderApis.Rise
 * and passes the created order to the payment dialog. Every recompute reads the shared fields
 * level, member and balance, so Init must run first.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Main.Forms;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    public class OrderRiseModule : BaseUserControl
    {
        private List<MemberLevel> levels;
        /// <summary>
        /// The level chosen in the combo; SetData sets it and SetMoney prices from it.
        /// </summary>
        private MemberLevel level = null;
        private MemberLevel oldLevel = null;
        private MemberInfo member = null;
        /// <summary>
        /// Set from member.RemainingPrice only when the current level is found in the list;
        /// otherwise it stays 0, so nothing is deducted.
        /// </summary>
        private decimal balance = 0;
        private int buyLevel = 0;

        public OrderRiseModule()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            base.Init();
            levels = MemberApis.GetLevels();

            foreach (var level in levels)
            {
                // Only levels with a higher Id are offered.
                if (level.Id > Global.CurrentMember.Level)
                {
                    icbx_level.Properties.Items.Add(level.NameCN, level.Id, 0);
                }
            }
            member = MemberApis.GetMemberByUserId(Global.CurrentMember.UserId);
            oldLevel = levels.FirstOrDefault(t => t.Id == Global.CurrentMember.Level);

            if (oldLevel != null)
            {
                lbl_oldLevel.Text = string.Format("{0} （{1} 过期）", oldLevel.NameCN, member.ExpireTime);
                balance = member.RemainingPrice;

                lbl_balance.Text = string.Format("￥{0}", balance.ToString("N2"));
            }

            // SetData must run first because SetMonthState returns early while level is null.
            SetData();
            SetMonthState();
        }

        /// <summary>
        /// Setting EditValue raises icbx_level_EditValueChanged, which recomputes the level,
        /// amounts and duration state.
        /// </summary>
        public void SetLevel(int levelId)
        {
            buyLevel = levelId;
            icbx_level.EditValue = levelId;
        }

        /// <summary>
        /// Runs through the durations in order and disables each one the balance already covers. It
        /// selects the first one the balance cannot cover and leaves the rest enabled. Example:
        /// with balance 180 and price 100, "1月" (100) is disabled and "3月" (300) is selected. If
        /// every option is covered, all are disabled and the selection does not change.
        /// </summary>
        private void SetMonthState()
        {
            if (!IsInit || level == null)
            {
                return;
            }
            // Re-enables everything first, so disabled items from a previously chosen cheaper
            // level are cleared.
            foreach (DevExpress.XtraEditors.Controls.RadioGroupItem item in rgp_month.Properties.Items)
            {
                item.Enabled = true;
            }
            foreach (DevExpress.XtraEditors.Controls.RadioGroupItem item in rgp_month.Properties.Items)
            {
                if (balance >= (Convert.ToInt32(item.Value) * level.Price))
                {
                    item.Enabled = false;
                    continue;
                }
                else
                {
                    rgp_month.EditValue = item.Value;
                    break;
                }
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            var levelId = 0;
            var month = 0;

            if (icbx_level.EditValue != null)
            {
                // A value that cannot be parsed leaves 0 in levelId; the same holds for month
                // below.
                int.TryParse(icbx_level.EditValue.ToString(), out levelId);
            }

            if (rgp_month.EditValue != null)
            {
                int.TryParse(rgp_month.EditValue.ToString(), out month);
            }

            var orderInfo = OrderApis.Rise(new RiseLevelInput()
            {
                LevelId = levelId,
                Month = month,
            });

            if (orderInfo == null)
            {
                XtraMessageBox.Show("提交失败，请重试或联系客服！");
                return;
            }

            // Sets the host form's DialogResult to OK only when payment returns OK, and to Cancel
            // otherwise.
            if (frmOrderPay.ShowPay(orderInfo) == DialogResult.OK)
            {
                FindForm().DialogResult = DialogResult.OK;
            }
            else
            {
                FindForm().DialogResult = DialogResult.Cancel;
            }
        }

        private void icbx_level_EditValueChanged(object sender, EventArgs e)
        {
            SetData();
            SetMonthState();
        }

        private void rgp_month_EditValueChanged(object sender, EventArgs e)
        {
            SetMoney();
        }

        private void SetData()
        {
            if (!IsInit)
            {
                return;
            }
            var levelId = 0;
            if (icbx_level.EditValue != null)
            {
                int.TryParse(icbx_level.EditValue.ToString(), out levelId);
            }
            // Before any selection EditValue is null, levelId is 0, and this lookup misses.
            level = levels.FirstOrDefault(t => t.Id == levelId);
            if (level == null)
            {
                // Falls back to the level with the largest Num. With an empty list the predicate
                // never runs, so level stays null and the error message appears.
                level = levels.FirstOrDefault(a => a.Num == levels.Max(b => b.Num));
                if (level == null)
                {
                    XtraMessageBox.Show("获取数据异常，请联系客服！");
                    return;
                }
            }

            SetData(level);
        }

        private void SetData(MemberLevel level)
        {
            lbl_price.Text = level.Price.ToString("n2") + "元/月";
            // An expiry still in the future is extended from its current date; an expiry already
            // in the past is extended from the server time.
            var now = member.ExpireTime;
            if (member.ExpireTime < Global.ServerDateTime)
            {
                now = Global.ServerDateTime;
            }
            lbl_expire.Text = now.AddMonths(1).ToString();
            lbl_querylimit.Text = string.Format("查询次数（{0}次/天 ）", level.Limit);
            // SetMoney recomputes lbl_expire for the selected duration, so the one-month value
            // written above is replaced.
            SetMoney();
        }

        private void SetMoney()
        {
            var month = 0;
            if (rgp_month.EditValue != null)
            {
                int.TryParse(rgp_month.EditValue.ToString(), out month);
            }
            // Treats a missing selection as one month.
            if (month == 0)
            {
                month = 1;
            }
            var money = level.Price * month;
            // Example: price 100, ten months, balance 180 gives 1000.00 - 180.00 = ￥820.00.
            var realMoney = money - balance;
            lbl_money.Text = string.Format("{0} - {1} = ￥{2}", money.ToString("N2"), balance.ToString("N2"), realMoney.ToString("N2"));
            //10个月送2个月
            if (month == 10)
            {
                month = 12;
            }
            var now = member.ExpireTime;
            if (member.ExpireTime < Global.ServerDateTime)
            {
                now = Global.ServerDateTime;
            }
            lbl_expire.Text = now.AddMonths(month).ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The rgp_month item values are the month counts that are billed: 10, 20 and 30 stand
        /// behind the year labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_expire = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_money = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.rgp_paytype = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_querylimit = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_price = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.icbx_level = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_oldLevel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_balance = new DevExpress.XtraEditors.LabelControl();
            this.rgp_month = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.rgp_paytype.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbx_level.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgp_month.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(150, 515);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(150, 30);
            this.btn_ok.TabIndex = 34;
            this.btn_ok.Text = "立即支付";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // lbl_expire
            // 
            this.lbl_expire.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_expire.Appearance.Options.UseFont = true;
            this.lbl_expire.Location = new System.Drawing.Point(150, 409);
            this.lbl_expire.Name = "lbl_expire";
            this.lbl_expire.Size = new System.Drawing.Size(137, 18);
            this.lbl_expire.TabIndex = 33;
            this.lbl_expire.Text = "2020-01-01 00:00:00";
            // 
            // labelControl10
            // 
            this.labelControl10.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl10.Appearance.Options.UseFont = true;
            this.labelControl10.Location = new System.Drawing.Point(73, 409);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(75, 18);
            this.labelControl10.TabIndex = 32;
            this.labelControl10.Text = "有限期至：";
            // 
            // lbl_money
            // 
            this.lbl_money.Appearance.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.lbl_money.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lbl_money.Appearance.Options.UseFont = true;
            this.lbl_money.Appearance.Options.UseForeColor = true;
            this.lbl_money.Location = new System.Drawing.Point(150, 455);
            this.lbl_money.Name = "lbl_money";
            this.lbl_money.Size = new System.Drawing.Size(320, 29);
            this.lbl_money.TabIndex = 31;
            this.lbl_money.Text = "￥398 -  ￥180 =  ￥218.00";
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl8.Appearance.Options.UseFont = true;
            this.labelControl8.Location = new System.Drawing.Point(73, 460);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(75, 18);
            this.labelControl8.TabIndex = 30;
            this.labelControl8.Text = "应付金额：";
            // 
            // rgp_paytype
            // 
            this.rgp_paytype.EditValue = 1;
            this.rgp_paytype.Location = new System.Drawing.Point(150, 350);
            this.rgp_paytype.Name = "rgp_paytype";
            this.rgp_paytype.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 13F);
            this.rgp_paytype.Properties.Appearance.Options.UseFont = true;
            this.rgp_paytype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "微信")});
            this.rgp_paytype.Size = new System.Drawing.Size(201, 34);
            this.rgp_paytype.TabIndex = 29;
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl7.Appearance.Options.UseFont = true;
            this.labelControl7.Location = new System.Drawing.Point(73, 358);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(75, 18);
            this.labelControl7.TabIndex = 28;
            this.labelControl7.Text = "付款方式：";
            // 
            // lbl_querylimit
            // 
            this.lbl_querylimit.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_querylimit.Appearance.Options.UseFont = true;
            this.lbl_querylimit.Location = new System.Drawing.Point(150, 256);
            this.lbl_querylimit.Name = "lbl_querylimit";
            this.lbl_querylimit.Size = new System.Drawing.Size(163, 18);
            this.lbl_querylimit.TabIndex = 27;
            this.lbl_querylimit.Text = "查询次数（1000次/天 ）";
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl5.Appearance.Options.UseFont = true;
            this.labelControl5.Location = new System.Drawing.Point(73, 256);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(75, 18);
            this.labelControl5.TabIndex = 26;
            this.labelControl5.Text = "会员权益：";
            // 
            // lbl_price
            // 
            this.lbl_price.Appearance.Font = new System.Drawing.Font("Tahoma", 13F);
            this.lbl_price.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lbl_price.Appearance.Options.UseFont = true;
            this.lbl_price.Appearance.Options.UseForeColor = true;
            this.lbl_price.Location = new System.Drawing.Point(357, 203);
            this.lbl_price.Name = "lbl_price";
            this.lbl_price.Size = new System.Drawing.Size(104, 22);
            this.lbl_price.TabIndex = 25;
            this.lbl_price.Text = "398.00 元/年";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.Location = new System.Drawing.Point(73, 307);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(75, 18);
            this.labelControl3.TabIndex = 24;
            this.labelControl3.Text = "购买时长：";
            // 
            // icbx_level
            // 
            this.icbx_level.Location = new System.Drawing.Point(150, 200);
            this.icbx_level.Name = "icbx_level";
            this.icbx_level.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 13F);
            this.icbx_level.Properties.Appearance.Options.UseFont = true;
            this.icbx_level.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbx_level.Size = new System.Drawing.Size(201, 28);
            this.icbx_level.TabIndex = 23;
            this.icbx_level.EditValueChanged += new System.EventHandler(this.icbx_level_EditValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(58, 205);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(90, 18);
            this.labelControl1.TabIndex = 22;
            this.labelControl1.Text = "本次升级至：";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Appearance.Options.UseBackColor = true;
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl2.Location = new System.Drawing.Point(0, 0);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Padding = new System.Windows.Forms.Padding(17, 0, 0, 0);
            this.labelControl2.Size = new System.Drawing.Size(864, 56);
            this.labelControl2.TabIndex = 21;
            this.labelControl2.Text = "会员升级";
            // 
            // labelControl12
            // 
            this.labelControl12.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl12.Appearance.Options.UseFont = true;
            this.labelControl12.Location = new System.Drawing.Point(43, 103);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(105, 18);
            this.labelControl12.TabIndex = 36;
            this.labelControl12.Text = "当前会员级别：";
            // 
            // lbl_oldLevel
            // 
            this.lbl_oldLevel.Appearance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbl_oldLevel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lbl_oldLevel.Appearance.Options.UseFont = true;
            this.lbl_oldLevel.Appearance.Options.UseForeColor = true;
            this.lbl_oldLevel.Location = new System.Drawing.Point(150, 103);
            this.lbl_oldLevel.Name = "lbl_oldLevel";
            this.lbl_oldLevel.Size = new System.Drawing.Size(302, 18);
            this.lbl_oldLevel.TabIndex = 37;
            this.lbl_oldLevel.Text = "黄金会员 （2019-12-10 15:10:00 过期）";
            // 
            // labelControl14
            // 
            this.labelControl14.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl14.Appearance.Options.UseFont = true;
            this.labelControl14.Location = new System.Drawing.Point(43, 154);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(105, 18);
            this.labelControl14.TabIndex = 38;
            this.labelControl14.Text = "当前会员余额：";
            // 
            // lbl_balance
            // 
            this.lbl_balance.Appearance.Font = new System.Drawing.Font("Tahoma", 13F);
            this.lbl_balance.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lbl_balance.Appearance.Options.UseFont = true;
            this.lbl_balance.Appearance.Options.UseForeColor = true;
            this.lbl_balance.Location = new System.Drawing.Point(150, 152);
            this.lbl_balance.Name = "lbl_balance";
            this.lbl_balance.Size = new System.Drawing.Size(79, 22);
            this.lbl_balance.TabIndex = 39;
            this.lbl_balance.Text = "￥180.00 ";
            // 
            // rgp_month
            // 
            this.rgp_month.EditValue = 1;
            this.rgp_month.Location = new System.Drawing.Point(150, 298);
            this.rgp_month.Name = "rgp_month";
            this.rgp_month.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 13F);
            this.rgp_month.Properties.Appearance.Options.UseFont = true;
            this.rgp_month.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "1月"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(3, "3月"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(6, "6月"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(10, "1年"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(20, "2年"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(30, "3年")});
            this.rgp_month.Size = new System.Drawing.Size(363, 34);
            this.rgp_month.TabIndex = 40;
            this.rgp_month.EditValueChanged += new System.EventHandler(this.rgp_month_EditValueChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new System.Drawing.Point(519, 307);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(111, 18);
            this.labelControl4.TabIndex = 41;
            this.labelControl4.Text = "(10个月送2个月)";
            // 
            // OrderRiseModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.rgp_month);
            this.Controls.Add(this.lbl_balance);
            this.Controls.Add(this.labelControl14);
            this.Controls.Add(this.lbl_oldLevel);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.lbl_expire);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.lbl_money);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.rgp_paytype);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.lbl_querylimit);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.lbl_price);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.icbx_level);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelControl2);
            this.Name = "OrderRiseModule";
            this.Size = new System.Drawing.Size(864, 677);
            ((System.ComponentModel.ISupportInitialize)(this.rgp_paytype.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbx_level.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgp_month.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SimpleButton btn_ok;
        private DevExpress.XtraEditors.LabelControl lbl_expire;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl lbl_money;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.RadioGroup rgp_paytype;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl lbl_querylimit;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl lbl_price;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ImageComboBoxEdit icbx_level;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl lbl_oldLevel;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.LabelControl lbl_balance;
        private DevExpress.XtraEditors.RadioGroup rgp_month;
        private DevExpress.XtraEditors.LabelControl labelControl4;
    }
}
