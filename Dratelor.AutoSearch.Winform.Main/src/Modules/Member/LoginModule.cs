/*
 * Signs a member in with mobile and password and fills the shared session in Global: the access
 * token, the member record and the server time, in that order, before the success callback runs.
 * The host supplies callbacks for success, for switching to registration and for the
 * forgotten-password flow, which receives the mobile already typed. GetLoginBtn exposes the login
 * button to the host form, and SetMobile and SetPassword prefill the fields, for example after
 * registering or resetting a password.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Log;

namespace Dratelor.AutoSearch.Winform.Main.Modules.Member
{
    /// <summary>
    /// 登录模块
    /// </summary>
    public class LoginModule : BaseUserControl
    {
        private Action successAct;
        private Action registerAct;
        /// <summary>
        /// Gets the trimmed mobile from the field at the moment the link is clicked.
        /// </summary>
        private Action<string> forgetPasswordAct;

        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private TextEdit txt_mobile;
        private TextEdit txt_password;
        private SimpleButton btn_login;
        private HyperlinkLabelControl lbl_register;
        private HyperlinkLabelControl lbl_forget;

        public LoginModule()
        {
            InitializeComponent();
        }

        public void SetSuccess(Action action)
        {
            successAct = action;
        }

        public void BindRegister(Action action)
        {
            registerAct = action;
        }

        /// <summary>
        /// 忘记密码回调，传入已填写的手机号
        /// </summary>
        public void BindForgetPassword(Action<string> action)
        {
            forgetPasswordAct = action;
        }

        public IButtonControl GetLoginBtn()
        {
            return btn_login;
        }

        public void SetMobile(string mobile)
        {
            txt_mobile.Text = mobile;
        }

        public void SetPassword(string password)
        {
            txt_password.Text = password;
        }

        private void btn_login_Click(object sender, EventArgs e)
        {
            var mobile = txt_mobile.Text.Trim();
            // The password is not trimmed, so leading or trailing spaces are part of it.
            if (mobile.Length == 0 || txt_password.Text.Length == 0)
            {
                XtraMessageBox.Show("请输入手机号和密码！");
                return;
            }
            AuthenticateResult auth;
            try
            {
                auth = MemberApis.Login(new LoginInput { Mobile = mobile, Password = txt_password.Text });
            }
            catch (HttpErrorException ex)
            {
                // Enter runs this click outside Program's ThreadException handler, so the refusal is shown here.
                LogHelper.Error(ex);
                XtraMessageBox.Show(ex.Message);
                return;
            }
            // Set before the two follow-up calls; an error in either is not caught here, so the
            // token stays set while successAct is not invoked.
            Global.token = auth.AccessToken;
            Global.CurrentMember = MemberApis.GetMemberByUserId(auth.UserId);
            // Server time is fetched after the member so the session holds both before the host
            // continues.
            Global.ServerDateTime = DateTimeApis.GetDateTime();
            successAct?.Invoke();
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txt_mobile = new DevExpress.XtraEditors.TextEdit();
            this.txt_password = new DevExpress.XtraEditors.TextEdit();
            this.btn_login = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_register = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.lbl_forget = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 18F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(175, 25);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "会员登录";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(70, 93);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "手机号：";
            // 
            // txt_mobile
            // 
            this.txt_mobile.Location = new System.Drawing.Point(140, 90);
            this.txt_mobile.Name = "txt_mobile";
            this.txt_mobile.Size = new System.Drawing.Size(220, 22);
            this.txt_mobile.TabIndex = 0;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(70, 138);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Text = "密码：";
            // 
            // txt_password
            // 
            this.txt_password.Location = new System.Drawing.Point(140, 135);
            this.txt_password.Name = "txt_password";
            this.txt_password.Properties.PasswordChar = '*';
            this.txt_password.Size = new System.Drawing.Size(220, 22);
            this.txt_password.TabIndex = 1;
            // 
            // btn_login
            // 
            this.btn_login.Location = new System.Drawing.Point(140, 180);
            this.btn_login.Name = "btn_login";
            this.btn_login.Size = new System.Drawing.Size(220, 36);
            this.btn_login.TabIndex = 2;
            this.btn_login.Text = "登录";
            this.btn_login.Click += new System.EventHandler(this.btn_login_Click);
            // 
            // lbl_register
            // 
            this.lbl_register.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_register.Location = new System.Drawing.Point(140, 235);
            this.lbl_register.Name = "lbl_register";
            this.lbl_register.Text = "快速注册";
            this.lbl_register.Click += (sender, e) => registerAct?.Invoke();
            // 
            // lbl_forget
            // 
            this.lbl_forget.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_forget.Location = new System.Drawing.Point(300, 235);
            this.lbl_forget.Name = "lbl_forget";
            this.lbl_forget.Text = "忘记密码";
            this.lbl_forget.Click += (sender, e) => forgetPasswordAct?.Invoke(txt_mobile.Text.Trim());
            // 
            // LoginModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txt_mobile);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txt_password);
            this.Controls.Add(this.btn_login);
            this.Controls.Add(this.lbl_register);
            this.Controls.Add(this.lbl_forget);
            this.Name = "LoginModule";
            this.Size = new System.Drawing.Size(450, 295);
            this.ResumeLayout(false);
        }
    }
}
