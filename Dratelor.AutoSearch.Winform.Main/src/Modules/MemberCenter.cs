/*
 * Hosts the member-info view and the order-list view on two tabs. Init initializes both child
 * views before the base Init runs, and switching tabs reloads the data of the tab being shown.
 */
using Dratelor.AutoSearch.Winform.Core.Controls;
using DevExpress.XtraTab;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    public partial class MemberCenter : BaseUserControl
    {
        public MemberCenter()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            memberInfoView1.Init();
            orderListModule1.Init();
            base.Init();
        }

        /// <summary>
        /// Reloads only the member tab; the order list is reloaded only when its tab is selected.
        /// </summary>
        public void RefreshData()
        {
            memberInfoView1.RefreshData();
        }

        private void xtraTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == tab_orderlist)
            {
                orderListModule1.RefreshData();
            }
            else if (e.Page == tab_member)
            {
                memberInfoView1.RefreshData();
            }
        }
    }
}
