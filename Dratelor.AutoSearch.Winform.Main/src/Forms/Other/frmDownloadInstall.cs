using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Forms;
using Dratelor.AutoSearch.Winform.Core.HttpApis;

namespace Dratelor.AutoSearch.Winform.Main.Forms.Other
{
    /// <summary>
    /// 自动更新失败时提示下载安装最新版本
    /// </summary>
    public class frmDownloadInstall : BaseForm
    {
        private LabelControl lbl_message;
        private SimpleButton btn_download;
        private SimpleButton btn_close;

        public frmDownloadInstall()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 在界面线程上模态显示，关闭后才返回
        /// </summary>
        public static new void Show()
        {
            // May be called off the UI thread, for example after an await; the call is then re-run
            // on the first open form's thread. With no open form, the dialog has no owner.
            var owner = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (owner != null && owner.InvokeRequired)
            {
                owner.Invoke(new MethodInvoker(Show));
                return;
            }
            using (var form = new frmDownloadInstall())
            {
                form.ShowDialog(owner);
            }
        }

        private void btn_download_Click(object sender, EventArgs e)
        {
            Global.ProcessStart(CommonApis.GetUpgradeUrl(), null);
            Close();
        }

        private void InitializeComponent()
        {
            this.lbl_message = new DevExpress.XtraEditors.LabelControl();
            this.btn_download = new DevExpress.XtraEditors.SimpleButton();
            this.btn_close = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lbl_message
            // 
            this.lbl_message.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_message.Appearance.Options.UseFont = true;
            this.lbl_message.Location = new System.Drawing.Point(30, 30);
            this.lbl_message.Name = "lbl_message";
            this.lbl_message.Text = "自动更新失败，请下载安装最新版本。";
            // 
            // btn_download
            // 
            this.btn_download.Location = new System.Drawing.Point(60, 80);
            this.btn_download.Name = "btn_download";
            this.btn_download.Size = new System.Drawing.Size(120, 32);
            this.btn_download.Text = "下载最新版本";
            this.btn_download.Click += new System.EventHandler(this.btn_download_Click);
            // 
            // btn_close
            // 
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Location = new System.Drawing.Point(200, 80);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(120, 32);
            this.btn_close.Text = "关闭";
            // 
            // frmDownloadInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(380, 140);
            this.Controls.Add(this.lbl_message);
            this.Controls.Add(this.btn_download);
            this.Controls.Add(this.btn_close);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDownloadInstall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "更新失败";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
