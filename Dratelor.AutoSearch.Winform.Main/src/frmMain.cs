using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Forms;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Plugin;
using Dratelor.AutoSearch.Winform.Main.Modules;

namespace Dratelor.AutoSearch.Winform.Main
{
    /// <summary>
    /// 主窗体：会员状态、号码搜索、搜索记录、会员中心
    /// </summary>
    public class frmMain : BaseForm, IMainForm
    {
        private List<MemberLevel> levels;

        private System.Windows.Forms.Panel pnl_top;
        private LabelControl lbl_member;
        private SimpleButton btn_help;
        private SimpleButton btn_about;
        private DevExpress.XtraTab.XtraTabControl tabcontrol1;
        private DevExpress.XtraTab.XtraTabPage tab_search;
        private DevExpress.XtraTab.XtraTabPage tab_record;
        private DevExpress.XtraTab.XtraTabPage tab_member;
        private MemberCenter memberCenter1;
        private SearchModule searchModule1;
        private RecordModule recordModule1;

        public frmMain()
        {
            InitializeComponent();
            // Set before Load, so Global.mainForm already refers to this form when the modules'
            // Init calls run.
            Global.mainForm = this;
            Text = Global.AppName;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Reloads Global.CurrentMember and the top label first, before the three modules are
            // initialised.
            RefreshMemberInfo();
            memberCenter1.Init();
            searchModule1.Init();
            recordModule1.Init();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            // Run on Shown rather than Load, so the ad opens over a main window that is already on
            // screen.
            ShowAd();
        }

        /// <summary>
        /// 重新读取当前会员并显示等级、有效期和今日查询次数
        /// </summary>
        public void RefreshMemberInfo()
        {
            // Global.CurrentMember must already be set. A null lookup keeps the previous member,
            // so the label keeps showing the old values.
            Global.CurrentMember = MemberApis.GetMemberByUserId(Global.CurrentMember.UserId) ?? Global.CurrentMember;
            // Levels are fetched once and kept; a null result is asked for again on the next call.
            levels = levels ?? MemberApis.GetLevels();
            var member = Global.CurrentMember;
            // An unknown level id leaves level null, and string.Format prints the level name as
            // empty.
            var level = levels?.FirstOrDefault(t => t.Id == member.Level);
            lbl_member.Text = string.Format("会员：{0}    等级：{1}    有效期至：{2}    今日查询：{3}/{4} 次",
                member.Mobile, level?.NameCN, member.ExpireTime, member.QueryCount, member.QueryLimit);
        }

        /// <summary>
        /// 登录后显示一次广告窗口
        /// </summary>
        private void ShowAd()
        {
            var adUrl = SettingApi.GetAdUrlSetting();
            if (string.IsNullOrWhiteSpace(adUrl))
            {
                return;
            }
            var link = new HyperlinkLabelControl { Text = SettingApi.GetAdText(), Dock = DockStyle.Fill, Cursor = Cursors.Hand };
            link.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            link.Appearance.Options.UseFont = true;
            link.Click += (a, b) => Global.ProcessStart(adUrl, null);
            var ad = new frmAd { StartPosition = FormStartPosition.CenterParent };
            ad.Controls.Add(link);
            // Non-modal and owned by this form, so it stays above it and closes with it.
            ad.Show(this);
        }

        /// <summary>
        /// 切换到会员中心时刷新会员信息
        /// </summary>
        private void tabcontrol1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == tab_member)
            {
                memberCenter1.RefreshData();
            }
        }

        private void btn_help_Click(object sender, EventArgs e)
        {
            Global.ProcessStart(CommonApis.GetHelpUrl(), null);
        }

        private void btn_about_Click(object sender, EventArgs e)
        {
            Global.ProcessStart(CommonApis.GetAboutUrl(), null);
        }

        private void InitializeComponent()
        {
            this.pnl_top = new System.Windows.Forms.Panel();
            this.lbl_member = new DevExpress.XtraEditors.LabelControl();
            this.btn_help = new DevExpress.XtraEditors.SimpleButton();
            this.btn_about = new DevExpress.XtraEditors.SimpleButton();
            this.tabcontrol1 = new DevExpress.XtraTab.XtraTabControl();
            this.tab_search = new DevExpress.XtraTab.XtraTabPage();
            this.tab_record = new DevExpress.XtraTab.XtraTabPage();
            this.tab_member = new DevExpress.XtraTab.XtraTabPage();
            this.memberCenter1 = new Dratelor.AutoSearch.Winform.Main.Modules.MemberCenter();
            this.searchModule1 = new Dratelor.AutoSearch.Winform.Main.Modules.SearchModule();
            this.recordModule1 = new Dratelor.AutoSearch.Winform.Main.Modules.RecordModule();
            this.pnl_top.SuspendLayout();
            this.tabcontrol1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_top
            // 
            this.pnl_top.Controls.Add(this.lbl_member);
            this.pnl_top.Controls.Add(this.btn_help);
            this.pnl_top.Controls.Add(this.btn_about);
            this.pnl_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_top.Name = "pnl_top";
            this.pnl_top.Size = new System.Drawing.Size(1000, 40);
            // 
            // lbl_member
            // 
            this.lbl_member.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lbl_member.Appearance.Options.UseFont = true;
            this.lbl_member.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_member.Location = new System.Drawing.Point(12, 10);
            this.lbl_member.Name = "lbl_member";
            this.lbl_member.Size = new System.Drawing.Size(780, 20);
            // 
            // btn_help
            // 
            this.btn_help.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btn_help.Location = new System.Drawing.Point(810, 6);
            this.btn_help.Name = "btn_help";
            this.btn_help.Size = new System.Drawing.Size(85, 28);
            this.btn_help.Text = "帮助";
            this.btn_help.Click += new System.EventHandler(this.btn_help_Click);
            // 
            // btn_about
            // 
            this.btn_about.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btn_about.Location = new System.Drawing.Point(903, 6);
            this.btn_about.Name = "btn_about";
            this.btn_about.Size = new System.Drawing.Size(85, 28);
            this.btn_about.Text = "关于";
            this.btn_about.Click += new System.EventHandler(this.btn_about_Click);
            // 
            // tabcontrol1
            // 
            this.tabcontrol1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcontrol1.Name = "tabcontrol1";
            this.tabcontrol1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabcontrol1_SelectedPageChanged);
            this.tabcontrol1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tab_search,
            this.tab_record,
            this.tab_member});
            // 
            // tab_search
            // 
            this.tab_search.Controls.Add(this.searchModule1);
            this.tab_search.Name = "tab_search";
            this.tab_search.Text = "号码搜索";
            // 
            // tab_record
            // 
            this.tab_record.Controls.Add(this.recordModule1);
            this.tab_record.Name = "tab_record";
            this.tab_record.Text = "搜索记录";
            // 
            // tab_member
            // 
            this.tab_member.Controls.Add(this.memberCenter1);
            this.tab_member.Name = "tab_member";
            this.tab_member.Text = "会员中心";
            // 
            // memberCenter1
            // 
            this.memberCenter1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memberCenter1.Name = "memberCenter1";
            // 
            // searchModule1
            // 
            this.searchModule1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchModule1.Name = "searchModule1";
            // 
            // recordModule1
            // 
            this.recordModule1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recordModule1.Name = "recordModule1";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Controls.Add(this.tabcontrol1);
            this.Controls.Add(this.pnl_top);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.pnl_top.ResumeLayout(false);
            this.tabcontrol1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
