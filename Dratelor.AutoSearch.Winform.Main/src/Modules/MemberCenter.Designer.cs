namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    partial class MemberCenter
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabcontrol1 = new DevExpress.XtraTab.XtraTabControl();
            this.tab_member = new DevExpress.XtraTab.XtraTabPage();
            this.memberInfoView1 = new Dratelor.AutoSearch.Winform.Main.Modules.MemberInfoView();
            this.tab_orderlist = new DevExpress.XtraTab.XtraTabPage();
            this.orderListModule1 = new Dratelor.AutoSearch.Winform.Main.Modules.OrderListModule();
            ((System.ComponentModel.ISupportInitialize)(this.tabcontrol1)).BeginInit();
            this.tabcontrol1.SuspendLayout();
            this.tab_member.SuspendLayout();
            this.tab_orderlist.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabcontrol1
            // 
            this.tabcontrol1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabcontrol1.AppearancePage.Header.Font = new System.Drawing.Font("Tahoma", 12F);
            this.tabcontrol1.AppearancePage.Header.Options.UseFont = true;
            this.tabcontrol1.Location = new System.Drawing.Point(13, 12);
            this.tabcontrol1.Name = "tabcontrol1";
            this.tabcontrol1.SelectedTabPage = this.tab_member;
            this.tabcontrol1.Size = new System.Drawing.Size(818, 628);
            this.tabcontrol1.TabIndex = 1;
            this.tabcontrol1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tab_member,
            this.tab_orderlist});
            this.tabcontrol1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl1_SelectedPageChanged);
            // 
            // tab_member
            // 
            this.tab_member.Controls.Add(this.memberInfoView1);
            this.tab_member.Name = "tab_member";
            this.tab_member.Size = new System.Drawing.Size(812, 594);
            this.tab_member.Text = "我的会员";
            // 
            // memberInfoView1
            // 
            this.memberInfoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memberInfoView1.Location = new System.Drawing.Point(0, 0);
            this.memberInfoView1.Name = "memberInfoView1";
            this.memberInfoView1.Size = new System.Drawing.Size(812, 594);
            this.memberInfoView1.TabIndex = 0;
            // 
            // tab_orderlist
            // 
            this.tab_orderlist.Controls.Add(this.orderListModule1);
            this.tab_orderlist.Name = "tab_orderlist";
            this.tab_orderlist.Size = new System.Drawing.Size(812, 594);
            this.tab_orderlist.Text = "购买记录";
            // 
            // orderListModule1
            // 
            this.orderListModule1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orderListModule1.Location = new System.Drawing.Point(0, 0);
            this.orderListModule1.Name = "orderListModule1";
            this.orderListModule1.Size = new System.Drawing.Size(812, 594);
            this.orderListModule1.TabIndex = 0;
            // 
            // MemberCenter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabcontrol1);
            this.Name = "MemberCenter";
            this.Size = new System.Drawing.Size(846, 646);
            ((System.ComponentModel.ISupportInitialize)(this.tabcontrol1)).EndInit();
            this.tabcontrol1.ResumeLayout(false);
            this.tab_member.ResumeLayout(false);
            this.tab_orderlist.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tabcontrol1;
        private DevExpress.XtraTab.XtraTabPage tab_orderlist;
        private DevExpress.XtraTab.XtraTabPage tab_member;
        private MemberInfoView memberInfoView1;
        private OrderListModule orderListModule1;
    }
}
