// Stand-in for DevExpress WinForms XtraTab (DevExpress.XtraTab): a TabControl whose pages are
// XtraTabPage, raising SelectedPageChanged with the newly selected page.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public class PageAppearance { public AppearanceObject Header { get; } = new AppearanceObject(); }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabControl() { AppearancePage.Header.Changed += (s, e) => AppearancePage.Header.ApplyTo(this); }

        public PageAppearance AppearancePage { get; } = new PageAppearance();
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public event TabPageChangedEventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Only the newly selected page is passed here, whereas DevExpress's
            // TabPageChangedEventArgs also carries PrevPage, the page that was selected before.
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(SelectedTabPage));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
