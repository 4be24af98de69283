/*
 * Shows membership levels from MemberApis as tiles, formats their values for display, and sends
 * clicks on each tile's buy button to a renewal, new-order or upgrade dialog, chosen by comparing
 * the clicked level with the current member's level. Init must run first: it loads the list into
 * levels, which is both the grid's data source and what GetLevelById searches. When any purchase
 * dialog closes with OK, the callback registered through BindBuySuccess runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Main.Forms;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    public partial class MemberLevelInfo : BaseUserControl
    {
        /// <summary>
        /// Null until LoadData runs, and GetLevelById returns null while it is null or empty.
        /// </summary>
        private List<MemberLevel> levels;
        /// <summary>
        /// Set by BindBuySuccess and called after a purchase dialog returns OK; if null, nothing is
        /// called.
        /// </summary>
        private Action buyAct;


        public MemberLevelInfo()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            base.Init();
            LoadData();
        }

        private void LoadData()
        {
            // Each call replaces the list and rebinds the grid to the new one.
            levels = MemberApis.GetLevels();
            gridControl1.DataSource = levels;
        }

        public void BindBuySuccess(Action action)
        {
            buyAct = action;
        }

        public MemberLevel GetLevelById(int levelId)
        {
            MemberLevel result = null;
            if (levels == null || levels.Count == 0)
            {
                return result;
            }

            // Returns the first level with a matching Id, or null if none matches.
            result = levels.FirstOrDefault(t => t.Id == levelId);
            return result;
        }

        /// <summary>
        /// Rewrites each tile's text by field name. Example: Price 0 shows 免费 and Price 30 shows
        /// 30元/月; in the other limit fields a value of 0 shows an unlimited label.
        /// </summary>
        private void tileView1_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Price")
            {
                int price = Convert.ToInt32(e.Value);
                e.DisplayText = price == 0 ? "免费" : price + "元/月";
            }

            if (e.Column.FieldName == "Limit")
            {
                e.DisplayText = string.Format("号码每天可查次数：{0}次", e.Value);
            }

            if (e.Column.FieldName == "TotalLimit")
            {
                e.DisplayText = "号码总查询次数：" + ((int)e.Value == 0 ? "无上限" : e.Value + "次");
            }

            if (e.Column.FieldName == "PicLimit")
            {
                e.DisplayText = "图片每天可查次数：" + ((int)e.Value == 0 ? "无限制" : e.Value + "次");
            }

            if (e.Column.FieldName == "PicTotalLimit")
            {
                e.DisplayText = "图片总查询次数：" + ((int)e.Value == 0 ? "无上限" : e.Value + "次");
            }
        }

        private void tileView1_ContextButtonClick(object sender, DevExpress.Utils.ContextItemClickEventArgs e)
        {
            var dataItem = e.DataItem as DevExpress.XtraGrid.Views.Tile.TileViewItem;
            // Resolves the clicked tile back to its MemberLevel row.
            var level = tileView1.GetRow(dataItem.RowHandle) as MemberLevel;
            if (level == null)
            {
                return;
            }

            // The context button handler below also hides the button for this level.
            if (level.Id == 1) //普通会员不能购买
            {
                return;
            }

            //获取当前会员信息
            var memInfo = MemberApis.GetMemberByUserId(Global.CurrentMember.UserId);
            // Member data is fetched again on every click, not cached.
            if (memInfo == null)
            {
                return;
            }

            //购买低级别的会员
            if (level.Id < memInfo.Level)
            {
                // Ids are compared as ranks, so a higher Id is a higher level and a lower Id than
                // the member's own is refused.
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("你目前的会员级别比[{0}]高，不能购买！", level.NameCN));
                return;
            }

            //购买当前级别的会员
            if (level.Id == memInfo.Level)
            {
                // Compares calendar years only. An expiry in year Y+2 against server year Y gives
                // 2 and is refused, whatever the months.
                if (memInfo.ExpireTime.Year - Global.ServerDateTime.Year >= 2) //有效期两年
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("你当前会员有限期已达上限，无需续费！");
                    return;
                }

                //订单续费
                var frm = new frmRenew();
                frm.Owner = this.FindForm();
                frm.StartPosition = FormStartPosition.CenterParent;
                // The owner and CenterParent settings center the dialog over the containing form.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    buyAct?.Invoke();
                }
                // Forms shown with ShowDialog are not disposed when they close, so they are
                // disposed here.
                frm.Dispose();
                return;
            }

            //购买比当前级别高的会员
            //普通会员订单
            if (memInfo.Level == 1)
            {
                // A level-1 member buying a higher level places a new order; members at any other
                // level go to the upgrade dialog below.
                var frm = new frmOrderBuy();
                frm.Owner = this.FindForm();
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.SetLevel(level.Id);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    buyAct?.Invoke();
                }
                frm.Dispose();
                return;
            }
            
            //其他级别会员升级
            var frmRise = new frmOrderRise();
            frmRise.Owner = this.FindForm();
            frmRise.StartPosition = FormStartPosition.CenterParent;
            frmRise.SetLevel(level.Id);
            if (frmRise.ShowDialog() == DialogResult.OK)
            {
                buyAct?.Invoke();
            }
            frmRise.Dispose();
        }

        private void tileView1_ContextButtonCustomize(object sender, DevExpress.XtraGrid.Views.Tile.TileViewContextButtonCustomizeEventArgs e)
        {
            // Runs for each tile's context button before it is shown.
            var level = tileView1.GetRow(e.RowHandle) as MemberLevel;
            if (level == null)
            {
                return;
            }

            if (level.Id == 1) //注册会员不显示购买按钮
            {
                e.Item.Visibility = DevExpress.Utils.ContextItemVisibility.Hidden;
            }
        }
    }
}
