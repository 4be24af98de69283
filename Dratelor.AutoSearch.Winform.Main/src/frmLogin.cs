/*
 * Login window that first shows a borderless upgrade panel while checks run in the background,
 * then moves between guide, login, registration and forgot-password panels. All of these panels
 * sit at the form's origin. The constructor publishes the form through Global.loginForm and reads
 * the start/init ini value. Load then runs the app upgrade check, exiting the process on a false
 * result, and the plugin upgrade check, and opens the guide or login panel. Each Show method
 * creates its panel on first use, wires callbacks that call the other Show methods, and switches
 * Visible flags; a successful login sets DialogResult to OK.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Plugin;
using Dratelor.AutoSearch.Winform.Main.Common;
using Dratelor.AutoSearch.Winform.Main.Modules;
using Dratelor.AutoSearch.Winform.Main.Modules.Member;

namespace Dratelor.AutoSearch.Winform.Main
{
    public partial class frmLogin : XtraForm, ILoginForm
    {
        /// <summary>
        /// 第一次打开
        /// </summary>
        private int first;
        /// <summary>
        /// 登录模块
        /// </summary>
        private LoginModule loginModule;
        /// <summary>
        /// 快速注册
        /// </summary>
        private QuickRegisterModule registerModule;
        /// <summary>
        /// 忘记密码
        /// </summary>
        private ForgetPasswordModule forgetPasswordModule;
        /// <summary>
        /// 欢迎页
        /// </summary>
        private GuideModule guideModule;
        /// <summary>
        /// Status and Progress read and write upgradeModule1 directly, so whatever sets them
        /// changes the upgrade panel's values.
        /// </summary>
        public string Status
        {
            get => upgradeModule1.Status;
            set => upgradeModule1.Status = value;
        }

        public int Progress
        {
            get => upgradeModule1.Progress;
            set => upgradeModule1.Progress = value;
        }

        public frmLogin()
        {
            InitializeComponent();
            Global.loginForm = this;
            Icon = Global.GetIcon;
            Text = string.Format("{0}-登录", Global.AppName);
            // Defaults to 0 when the key is absent; 0 makes Load show the guide panel, any other
            // value goes straight to login.
            first = Global.ConfigIni.GetInt32("start", "init", 0);
        }

        /// <summary>
        /// 登录成功
        /// </summary>
        private void LoginSuccess()
        {

            // When the form was opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
        }

        private void frmLogin_Load(object sender, EventArgs e)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            // The checks run off the UI thread, so every Show method called from here marshals
            // back with Invoke.
            Task.Factory.StartNew(async () =>
            {
                var r = await Upgrade.CheckUpgrade();
                if (!r)
                {
                    // A false upgrade result ends the whole process with exit code 0 before the
                    // plugin check or any panel is shown.
                    Environment.Exit(0);
                    Application.Exit();
                }
                await Upgrade.CheckPluginUpgrade();
                if (first == 0)
                {
                    ShowGuideModule();
                }
                else
                {
                    ShowLogin();
                }
            });
        }

        /// <summary>
        /// 显示登录模块
        /// </summary>
        private void ShowLogin()
        {
            // Re-invokes itself on the UI thread because the background task in Load may call it.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ShowLogin));
            }
            else
            {
                // Created once; later calls only re-show it. Its callbacks handle success, the
                // register link and forgot-password navigation.
                if (loginModule == null)
                {
                    loginModule = new LoginModule();
                    loginModule.Init();
                    loginModule.SetSuccess(LoginSuccess);
                    loginModule.BindRegister(ShowRegister);
                    loginModule.BindForgetPassword(ShowForgetPassword);
                    loginModule.Location = new Point(0, 0);
                    // Enter now presses the login button, and the TopMost set by the designer for
                    // the upgrade stage is turned off.
                    this.AcceptButton = loginModule.GetLoginBtn();
                    this.TopMost = false;
                    this.Controls.Add(loginModule);
                }
                // Replaces the borderless upgrade look with a fixed border. The guide and
                // forgot-password panels hide themselves in their callbacks before calling here.
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                upgradeModule1.Visible = false;
                loginModule.Visible = true;
                if (registerModule != null)
                {
                    registerModule.Visible = false;
                }
            }
        }

        private void ShowRegister()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ShowRegister));
            }
            else
            {
                if (registerModule == null)
                {
                    registerModule = new QuickRegisterModule();
                    registerModule.Init();
                    // ShowLogin runs first because it creates loginModule if needed, so the
                    // SetMobile and SetPassword calls never see null.
                    registerModule.BindSuccess((MemberInfo member, string password) =>
                    {
                        ShowLogin();
                        loginModule.SetMobile(member.Mobile);
                        loginModule.SetPassword(password);
                    });
                    // Returns the verification dialog's modal result; using disposes the dialog
                    // once ShowDialog returns.
                    registerModule.BindVerificationCode((mobile) =>
                    {
                        using (frmVerificationCode frm = new frmVerificationCode(mobile, true))
                        {
                            return frm.ShowDialog();
                        }
                    });
                    registerModule.BindLogin(ShowLogin);
                    registerModule.Location = new Point(0, 0);
                    this.Controls.Add(registerModule);
                }
                // loginModule is still null when registration is reached from the guide panel
                // before login was ever shown.
                if (loginModule != null)
                {
                    loginModule.Visible = false;
                }
                registerModule.Visible = true;
            }
        }

        private void ShowGuideModule()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ShowGuideModule));
            }
            else
            {
                if (guideModule == null)
                {
                    guideModule = new GuideModule();
                    guideModule.Init();
                    // Each guide callback hides the guide before switching, since neither
                    // ShowLogin nor ShowRegister hides it.
                    guideModule.BindLogin(() =>
                    {
                        guideModule.Visible = false;
                        ShowLogin();
                    });
                    guideModule.BindRegister(() =>
                    {
                        guideModule.Visible = false;
                        ShowRegister();
                    });
                    guideModule.Location = new Point(0, 0);
                    this.Controls.Add(guideModule);
                }
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                upgradeModule1.Visible = false;
                guideModule.Visible = true;
            }
        }

        /// <summary>
        /// mb only reaches the module when it is first created; later calls re-show it with the
        /// mobile it already holds.
        /// </summary>
        private void ShowForgetPassword(string mb)
        {
            if (this.InvokeRequired)
            {
                // A lambda is used because MethodInvoker cannot carry the mb argument.
                this.Invoke(new Action(() =>
                {
                    ShowForgetPassword(mb);
                }));
            }
            else
            {
                if (forgetPasswordModule == null)
                {
                    forgetPasswordModule = new ForgetPasswordModule();
                    forgetPasswordModule.Init();
                    forgetPasswordModule.SetMobile(mb);
                    forgetPasswordModule.BindSuccess((mobile, password) =>
                    {
                        forgetPasswordModule.Visible = false;
                        ShowLogin();
                        loginModule.SetMobile(mobile);
                        loginModule.SetPassword(password);
                    });
                    // Back only makes the login panel visible again; it does not call ShowLogin,
                    // so the border and other panels are left as they are.
                    forgetPasswordModule.BindBack(() =>
                    {
                        if (loginModule != null)
                        {
                            loginModule.Visible = true;
                        }
                        forgetPasswordModule.Visible = false;
                    });
                    forgetPasswordModule.BindVerificationCode((mobile) =>
                    {
                        using (frmVerificationCode frm = new frmVerificationCode(mobile, false))
                        {
                            return frm.ShowDialog();
                        }
                    });
                    forgetPasswordModule.Location = new Point(0, 0);
                    this.Controls.Add(forgetPasswordModule);
                }
                if (loginModule != null)
                {
                    loginModule.Visible = false;
                }
                forgetPasswordModule.Visible = true;
            }
        }

        /// <summary>
        /// Both public methods marshal through Invoke so they can be called from any thread.
        /// </summary>
        public void CloseForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(CloseForm));
            }
            else
            {
                this.Close();
            }
        }

        public void HideForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(HideForm));
            }
            else
            {
                // HideForm leaves the window visible and only clears TopMost.
                this.TopMost = false;
            }
        }
    }
}
