/*
 * Shows the current user's membership level, expiry, daily limits and query usage, and opens the
 * buy, renew, upgrade and password dialogs. RefreshData fetches the member by the global user id
 * into the member field, which the progress-bar text and the renew and buy handlers then read. It
 * resolves the level through the embedded level panel and ends by asking the main form to refresh.
 * Init initializes that panel, hooks its purchase callback to RefreshData, loads the data, and
 * then picks which buttons show from the member's level.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Main.Forms;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    public partial class MemberInfoView : BaseUserControl
    {
        /// <summary>
        /// Last member fetched by RefreshData; stays null if the fetch returned nothing.
        /// </summary>
        private MemberInfo member;

        public MemberInfoView()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            base.Init();
            memberLevelInfo1.Init();
            // A purchase completed in the level panel reloads this view.
            memberLevelInfo1.BindBuySuccess(() =>
            {
                RefreshData();
            });

            RefreshData();
            // Level 1 shows Buy instead of Renew and disables Upgrade. Other levels show Renew and
            // allow Upgrade unless the current member already has the highest level.
            if (member.Level == 1)
            {
                btn_buy.Visible = true;
                btn_renew.Visible = false;
                btn_upgrade.Enabled = false;
            }
            else
            {
                btn_buy.Visible = false;
                btn_renew.Visible = true;
                btn_upgrade.Enabled = true;

                if(Global.CurrentMember.HasMaxLevel)
                    btn_upgrade.Enabled = false;
            }
        }

        public void RefreshData()
        {
            member = MemberApis.GetMemberByUserId(Global.CurrentMember.UserId);

            // With no member, every label keeps its previous text.
            if (member == null)
                return;

            MemberLevel level = memberLevelInfo1.GetLevelById(member.Level);
            // An unknown level id shows an invalid-data text and returns before the limits,
            // expiry, main form and progress bar are updated.
            if (level == null)
            {
                lbl_level.Text = @"数据无效";

                return;
            }

            btn_renew.Enabled = member.Level != 1;

            lbl_level.Text = level.NameCN;
            lbl_limit.Text = string.Format("号码查询次数（{0} 次/天 ）", level.Limit);

            // A picture limit of zero is displayed as unlimited per day.
            if (level.PicLimit == 0)
            {
                lbl_pic.Text = "图片查询次数（无限制/天）";
            }
            else
            {
                lbl_pic.Text = string.Format("图片查询次数（{0}次/天）", level.PicLimit);
            }
            lbl_expire.Text = member.ExpireTime.ToString();
            // Compares calendar years only, so an expiry three or more years past the server's
            // current year shows the at-limit note whatever the month.
            lbl_upper.Visible = member.ExpireTime.Year - Global.ServerDateTime.Year >= 3;

            Global.mainForm.RefreshMemberInfo();

            SetQueryCount();
            // Repaints so the custom text re-reads the freshly loaded counts.
            pbc_querycount.Refresh();
        }

        private void SetQueryCount()
        {
            if (member == null)
                return;

            pbc_querycount.Properties.Maximum = member.QueryLimit;
            pbc_querycount.Position = member.QueryCount;
        }

        private void pbc_querycount_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (member == null)
                return;

            // Shows used/limit, e.g. 250/1000, instead of a percentage.
            e.DisplayText = string.Format("{0}/{1}", member.QueryCount, member.QueryLimit);
        }

        private void btn_renew_Click(object sender, EventArgs e)
        {
            // Uses the same three-year rule as the at-limit label.
            if (member.ExpireTime.Year - Global.ServerDateTime.Year >= 3)
            {
                XtraMessageBox.Show("你当前会员有限期已达上限，无需续费！");

                return;
            }

            Form form = new frmRenew();

            form.Owner = FindForm();
            form.StartPosition = FormStartPosition.CenterParent;

            if (form.ShowDialog() == DialogResult.OK)
                RefreshData();
            form.Dispose();
        }

        private void btn_upgrade_Click(object sender, EventArgs e)
        {
            // Fetches the member afresh instead of using the cached field, then offers the next
            // level, e.g. level 2 becomes 3.
            MemberInfo member = MemberApis.GetMemberByUserId(Global.CurrentMember.UserId);

            if (member == null)
                return;

            frmOrderRise form = new frmOrderRise()
            {
                Owner = FindForm(),
                StartPosition = FormStartPosition.CenterParent
            };

            form.SetLevel(member.Level + 1);

            if (form.ShowDialog() == DialogResult.OK)
                RefreshData();
            form.Dispose();
        }

        private void btn_edit_password_Click(object sender, EventArgs e)
        {
            frmChangePassword form = new frmChangePassword();

            form.ShowDialog();
            form.Dispose();
        }

        private void btn_buy_Click(object sender, EventArgs e)
        {
            frmOrderBuy form = new frmOrderBuy()
            {
                Owner = FindForm(),
                StartPosition = FormStartPosition.CenterParent
            };

            // Offers the level after the cached one; a confirmed dialog reloads the view.
            form.SetLevel(member.Level + 1);

            if (form.ShowDialog() == DialogResult.OK)
                RefreshData();
            form.Dispose();
        }
    }
}
