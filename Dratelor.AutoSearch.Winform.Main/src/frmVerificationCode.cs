using System.Windows.Forms;
using Dratelor.AutoSearch.Winform.Core.Forms;
using Dratelor.AutoSearch.Winform.Main.Modules.Other;

namespace Dratelor.AutoSearch.Winform.Main
{
    /// <summary>
    /// 图片验证码窗口，短信验证码发送成功后以 OK 关闭
    /// </summary>
    public class frmVerificationCode : BaseForm
    {
        private VerificationCode verificationCode1;

        public frmVerificationCode(string mobile, bool isRegister)
        {
            InitializeComponent();
            verificationCode1.SetMobile(mobile, isRegister);
            verificationCode1.BindSuccess(() =>
            {
                // Setting DialogResult closes a form shown with ShowDialog, which then returns OK.
                this.DialogResult = DialogResult.OK;
            });
            verificationCode1.Init();
        }

        private void InitializeComponent()
        {
            this.verificationCode1 = new Dratelor.AutoSearch.Winform.Main.Modules.Other.VerificationCode();
            this.SuspendLayout();
            // 
            // verificationCode1
            // 
            this.verificationCode1.Location = new System.Drawing.Point(12, 12);
            this.verificationCode1.Name = "verificationCode1";
            this.verificationCode1.Size = new System.Drawing.Size(209, 69);
            // 
            // frmVerificationCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(235, 92);
            this.Controls.Add(this.verificationCode1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVerificationCode";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "请输入图片验证码";
            this.ResumeLayout(false);
        }
    }
}
