namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    partial class MemberInfoView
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
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.lbl_pic = new DevExpress.XtraEditors.LabelControl();
            this.btn_buy = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_upper = new DevExpress.XtraEditors.LabelControl();
            this.pbc_querycount = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_limit = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_expire = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btn_upgrade = new DevExpress.XtraEditors.SimpleButton();
            this.btn_edit_password = new DevExpress.XtraEditors.SimpleButton();
            this.btn_renew = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_level = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.memberLevelInfo1 = new Dratelor.AutoSearch.Winform.Main.Modules.MemberLevelInfo();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbc_querycount.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControl1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.memberLevelInfo1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(859, 519);
            this.splitContainerControl1.SplitterPosition = 334;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // groupControl1
            // 
            this.groupControl1.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 12F);
            this.groupControl1.AppearanceCaption.Options.UseFont = true;
            this.groupControl1.Controls.Add(this.lbl_pic);
            this.groupControl1.Controls.Add(this.btn_buy);
            this.groupControl1.Controls.Add(this.lbl_upper);
            this.groupControl1.Controls.Add(this.pbc_querycount);
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.lbl_limit);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.lbl_expire);
            this.groupControl1.Controls.Add(this.labelControl1);
            this.groupControl1.Controls.Add(this.btn_upgrade);
            this.groupControl1.Controls.Add(this.btn_edit_password);
            this.groupControl1.Controls.Add(this.btn_renew);
            this.groupControl1.Controls.Add(this.lbl_level);
            this.groupControl1.Controls.Add(this.labelControl12);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.ShowCaption = false;
            this.groupControl1.Size = new System.Drawing.Size(334, 519);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "我的会员";
            // 
            // btn_buy
            // 
            this.btn_buy.Location = new System.Drawing.Point(99, 36);
            this.btn_buy.Name = "btn_buy";
            this.btn_buy.Size = new System.Drawing.Size(67, 27);
            this.btn_buy.TabIndex = 48;
            this.btn_buy.Text = "购买";
            this.btn_buy.Click += new System.EventHandler(this.btn_buy_Click);
            // 
            // lbl_upper
            // 
            this.lbl_upper.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_upper.Appearance.ForeColor = System.Drawing.Color.DarkOrange;
            this.lbl_upper.Appearance.Options.UseFont = true;
            this.lbl_upper.Appearance.Options.UseForeColor = true;
            this.lbl_upper.Location = new System.Drawing.Point(236, 118);
            this.lbl_upper.Name = "lbl_upper";
            this.lbl_upper.Size = new System.Drawing.Size(90, 18);
            this.lbl_upper.TabIndex = 47;
            this.lbl_upper.Text = "（已达上限）";
            this.lbl_upper.Visible = false;
            // 
            // pbc_querycount
            // 
            this.pbc_querycount.Location = new System.Drawing.Point(93, 229);
            this.pbc_querycount.Name = "pbc_querycount";
            this.pbc_querycount.Properties.PercentView = false;
            this.pbc_querycount.Properties.ShowTitle = true;
            this.pbc_querycount.Size = new System.Drawing.Size(201, 21);
            this.pbc_querycount.TabIndex = 46;
            this.pbc_querycount.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.pbc_querycount_CustomDisplayText);
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new System.Drawing.Point(16, 229);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(75, 18);
            this.labelControl4.TabIndex = 45;
            this.labelControl4.Text = "使用情况：";
            // 
            // lbl_limit
            // 
            this.lbl_limit.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_limit.Appearance.Options.UseFont = true;
            this.lbl_limit.Location = new System.Drawing.Point(93, 161);
            this.lbl_limit.Name = "lbl_limit";
            this.lbl_limit.Size = new System.Drawing.Size(193, 18);
            this.lbl_limit.TabIndex = 44;
            this.lbl_limit.Text = "号码查询次数（1000次/天 ）";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new System.Drawing.Point(14, 161);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(75, 18);
            this.labelControl2.TabIndex = 43;
            this.labelControl2.Text = "会员权益：";
            // 
            // lbl_expire
            // 
            this.lbl_expire.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_expire.Appearance.Options.UseFont = true;
            this.lbl_expire.Location = new System.Drawing.Point(93, 118);
            this.lbl_expire.Name = "lbl_expire";
            this.lbl_expire.Size = new System.Drawing.Size(137, 18);
            this.lbl_expire.TabIndex = 42;
            this.lbl_expire.Text = "2019-10-10 00:00:00";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(14, 118);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(75, 18);
            this.labelControl1.TabIndex = 41;
            this.labelControl1.Text = "有限期至：";
            // 
            // btn_upgrade
            // 
            this.btn_upgrade.Location = new System.Drawing.Point(184, 36);
            this.btn_upgrade.Name = "btn_upgrade";
            this.btn_upgrade.Size = new System.Drawing.Size(67, 27);
            this.btn_upgrade.TabIndex = 40;
            this.btn_upgrade.Text = "升级";
            this.btn_upgrade.Click += new System.EventHandler(this.btn_upgrade_Click);
            // 
            // btn_edit_password
            // 
            this.btn_edit_password.Location = new System.Drawing.Point(14, 36);
            this.btn_edit_password.Name = "btn_edit_password";
            this.btn_edit_password.Size = new System.Drawing.Size(67, 27);
            this.btn_edit_password.TabIndex = 40;
            this.btn_edit_password.Text = "修改密码";
            this.btn_edit_password.Click += new System.EventHandler(this.btn_edit_password_Click);
            // 
            // btn_renew
            // 
            this.btn_renew.Location = new System.Drawing.Point(99, 36);
            this.btn_renew.Name = "btn_renew";
            this.btn_renew.Size = new System.Drawing.Size(67, 27);
            this.btn_renew.TabIndex = 40;
            this.btn_renew.Text = "续费";
            this.btn_renew.Click += new System.EventHandler(this.btn_renew_Click);
            // 
            // lbl_level
            // 
            this.lbl_level.Appearance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbl_level.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lbl_level.Appearance.Options.UseFont = true;
            this.lbl_level.Appearance.Options.UseForeColor = true;
            this.lbl_level.Location = new System.Drawing.Point(122, 82);
            this.lbl_level.Name = "lbl_level";
            this.lbl_level.Size = new System.Drawing.Size(68, 18);
            this.lbl_level.TabIndex = 39;
            this.lbl_level.Text = "黄金会员 ";
            // 
            // labelControl12
            // 
            this.labelControl12.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.labelControl12.Appearance.Options.UseFont = true;
            this.labelControl12.Location = new System.Drawing.Point(14, 82);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(105, 18);
            this.labelControl12.TabIndex = 38;
            this.labelControl12.Text = "当前会员级别：";
            // 
            // memberLevelInfo1
            // 
            this.memberLevelInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memberLevelInfo1.Location = new System.Drawing.Point(0, 0);
            this.memberLevelInfo1.Name = "memberLevelInfo1";
            this.memberLevelInfo1.Size = new System.Drawing.Size(520, 519);
            this.memberLevelInfo1.TabIndex = 1;
            // 
            // lbl_pic
            // 
            this.lbl_pic.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_pic.Appearance.Options.UseFont = true;
            this.lbl_pic.Location = new System.Drawing.Point(93, 185);
            this.lbl_pic.Name = "lbl_pic";
            this.lbl_pic.Size = new System.Drawing.Size(193, 18);
            this.lbl_pic.TabIndex = 49;
            this.lbl_pic.Text = "图片查询次数（1000次/天 ）";
            // 
            // MemberInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "MemberInfoView";
            this.Size = new System.Drawing.Size(859, 519);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbc_querycount.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl lbl_upper;
        private DevExpress.XtraEditors.ProgressBarControl pbc_querycount;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl lbl_limit;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl lbl_expire;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btn_renew;
        private DevExpress.XtraEditors.LabelControl lbl_level;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private MemberLevelInfo memberLevelInfo1;
        private DevExpress.XtraEditors.SimpleButton btn_upgrade;
        private DevExpress.XtraEditors.SimpleButton btn_edit_password;
        private DevExpress.XtraEditors.SimpleButton btn_buy;
        private DevExpress.XtraEditors.LabelControl lbl_pic;
    }
}
