using DevExpress.XtraEditors;

namespace Dratelor.AutoSearch.Winform.Main.Modules.Member
{
    partial class GuideModule
    {

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_link = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btn_login = new DevExpress.XtraEditors.SimpleButton();
            this.btn_register = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lbl_link
            // 
            this.lbl_link.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.lbl_link.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lbl_link.Appearance.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.lbl_link.Appearance.Options.UseFont = true;
            this.lbl_link.Appearance.Options.UseForeColor = true;
            this.lbl_link.Appearance.Options.UseTextOptions = true;
            this.lbl_link.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lbl_link.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_link.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_link.LineColor = System.Drawing.Color.White;
            this.lbl_link.Location = new System.Drawing.Point(0, 235);
            this.lbl_link.Name = "lbl_link";
            this.lbl_link.Size = new System.Drawing.Size(457, 33);
            this.lbl_link.TabIndex = 3;
            this.lbl_link.Text = "一款汽配必备工具，点击了解详情";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("微软雅黑", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(91, 24);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(274, 38);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "欢迎使用RCA-汽配搜";
            // 
            // btn_login
            // 
            this.btn_login.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.btn_login.Appearance.Options.UseFont = true;
            this.btn_login.Location = new System.Drawing.Point(140, 151);
            this.btn_login.Name = "btn_login";
            this.btn_login.Size = new System.Drawing.Size(177, 45);
            this.btn_login.TabIndex = 1;
            this.btn_login.Text = "有帐号，去登录";
            this.btn_login.Click += new System.EventHandler(this.btn_login_Click);
            // 
            // btn_register
            // 
            this.btn_register.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.btn_register.Appearance.Options.UseFont = true;
            this.btn_register.Location = new System.Drawing.Point(140, 88);
            this.btn_register.Name = "btn_register";
            this.btn_register.Size = new System.Drawing.Size(177, 45);
            this.btn_register.TabIndex = 0;
            this.btn_register.Text = "无帐号，去注册";
            this.btn_register.Click += new System.EventHandler(this.btn_register_Click);
            // 
            // GuideModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_link);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btn_login);
            this.Controls.Add(this.btn_register);
            this.Name = "GuideModule";
            this.Size = new System.Drawing.Size(457, 288);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private SimpleButton btn_register;
        private SimpleButton btn_login;
        private LabelControl labelControl1;
        private HyperlinkLabelControl lbl_link;
    }
}
