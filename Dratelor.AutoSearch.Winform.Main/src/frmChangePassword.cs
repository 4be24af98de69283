/*
 * Hosts a change-password panel in a BaseForm. The designer-wired Load handler calls
 * ShowChangePassword, which builds a ChangePasswordModule, binds its close callback to closing
 * this form and, when Global.EnableVerifyCode is set, binds a callback that shows
 * frmVerificationCode modally for the current member's mobile and returns its dialog result. After
 * that it initializes the module and adds it at the form's origin.
 */
using System;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Main.Modules;
using Dratelor.AutoSearch.Winform.Core.Forms;

namespace Dratelor.AutoSearch.Winform.Main
{
    public partial class frmChangePassword : BaseForm
    {
        private ChangePasswordModule changePasswordModule;

        public frmChangePassword()
        {
            InitializeComponent();
        }

        private void frmChangePassword_Load(object sender, EventArgs e)
        {
            ShowChangePassword();
        }

        /// <summary>
        /// 显示修改密码模块
        /// </summary>
        private void ShowChangePassword()
        {
            // Invoke re-enters this method on the thread that owns the form, because controls may
            // only be added from that thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ShowChangePassword));
            }
            else
            {
                // The null check means a repeated call adds no second module and binds no
                // callbacks again.
                if (changePasswordModule == null)
                {
                    changePasswordModule = new ChangePasswordModule();
                    changePasswordModule.BindClose(() =>
                    {
                        this.Close();
                    });
                    if (Global.EnableVerifyCode)
                    {
                        changePasswordModule.BindVerificationCode(() =>
                        {
                            using (frmVerificationCode frm = new frmVerificationCode(Global.CurrentMember.Mobile, false))
                            {
                                return frm.ShowDialog();
                            }
                        });
                    }
                    changePasswordModule.Init();
                    changePasswordModule.Location = new Point(0, 0);
                    this.Controls.Add(changePasswordModule);
                }
            }
        }
    }
}
