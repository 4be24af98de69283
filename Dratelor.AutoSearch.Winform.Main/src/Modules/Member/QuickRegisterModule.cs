/*
 * Registers a new member from a mobile number, an SMS code and a password. The code is requested
 * through a host-bound check that receives the trimmed mobile, and all three fields are required
 * before the register API is called. After registration the returned member and the password as
 * typed are passed to the success callback; the login link calls the bound login action.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Main.Modules.Member
{
    /// <summary>
    /// 快速注册：手机号、图片验证码发送短信验证码、密码
    /// </summary>
    public class QuickRegisterModule : BaseUserControl
    {
        private Action<MemberInfo, string> successAct;
        /// <summary>
        /// Receives the trimmed mobile; the sent message appears only when it returns OK.
        /// </summary>
        private Func<string, DialogResult> verificationCodeAct;
        private Action loginAct;

        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private LabelControl labelControl4;
        private TextEdit txt_mobile;
        private SimpleButton btn_code;
        private TextEdit txt_smscode;
        private TextEdit txt_password;
        private SimpleButton btn_register;
        private HyperlinkLabelControl lbl_login;

        public QuickRegisterModule()
        {
            InitializeComponent();
        }

        public void BindSuccess(Action<MemberInfo, string> action)
        {
            successAct = action;
        }

        /// <summary>
        /// 图片验证码检查，成功后服务器发送短信验证码
        /// </summary>
        public void BindVerificationCode(Func<string, DialogResult> func)
        {
            verificationCodeAct = func;
        }

        public void BindLogin(Action action)
        {
            loginAct = action;
        }

        private void btn_code_Click(object sender, EventArgs e)
        {
            if (txt_mobile.Text.Trim().Length == 0)
            {
                XtraMessageBox.Show("请输入手机号！");
                return;
            }
            if (verificationCodeAct?.Invoke(txt_mobile.Text.Trim()) == DialogResult.OK)
            {
                XtraMessageBox.Show("短信验证码已发送！");
            }
        }

        private void btn_register_Click(object sender, EventArgs e)
        {
            // Unlike the forget-password form, the SMS code is always required here.
            if (txt_mobile.Text.Trim().Length == 0 || txt_smscode.Text.Trim().Length == 0 || txt_password.Text.Length == 0)
            {
                XtraMessageBox.Show("请填写手机号、短信验证码和密码！");
                return;
            }
            // Errors from Register are not caught here, so the message and callback below run only
            // when it returns.
            var member = MemberApis.Register(new RegisterDto { Mobile = txt_mobile.Text.Trim(), SmsCode = txt_smscode.Text.Trim(), Password = txt_password.Text });
            XtraMessageBox.Show("注册成功，请登录！");
            // The password is passed untrimmed, matching what was sent to the server.
            successAct?.Invoke(member, txt_password.Text);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.txt_mobile = new DevExpress.XtraEditors.TextEdit();
            this.btn_code = new DevExpress.XtraEditors.SimpleButton();
            this.txt_smscode = new DevExpress.XtraEditors.TextEdit();
            this.txt_password = new DevExpress.XtraEditors.TextEdit();
            this.btn_register = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_login = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 18F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(175, 20);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "快速注册";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(50, 83);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "手机号：";
            // 
            // txt_mobile
            // 
            this.txt_mobile.Location = new System.Drawing.Point(130, 80);
            this.txt_mobile.Name = "txt_mobile";
            this.txt_mobile.Size = new System.Drawing.Size(160, 22);
            this.txt_mobile.TabIndex = 0;
            // 
            // btn_code
            // 
            this.btn_code.Location = new System.Drawing.Point(300, 78);
            this.btn_code.Name = "btn_code";
            this.btn_code.Size = new System.Drawing.Size(100, 26);
            this.btn_code.TabIndex = 1;
            this.btn_code.Text = "获取验证码";
            this.btn_code.Click += new System.EventHandler(this.btn_code_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(50, 123);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Text = "短信验证码：";
            // 
            // txt_smscode
            // 
            this.txt_smscode.Location = new System.Drawing.Point(130, 120);
            this.txt_smscode.Name = "txt_smscode";
            this.txt_smscode.Size = new System.Drawing.Size(160, 22);
            this.txt_smscode.TabIndex = 2;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(50, 163);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Text = "密码：";
            // 
            // txt_password
            // 
            this.txt_password.Location = new System.Drawing.Point(130, 160);
            this.txt_password.Name = "txt_password";
            this.txt_password.Properties.PasswordChar = '*';
            this.txt_password.Size = new System.Drawing.Size(160, 22);
            this.txt_password.TabIndex = 3;
            // 
            // btn_register
            // 
            this.btn_register.Location = new System.Drawing.Point(130, 200);
            this.btn_register.Name = "btn_register";
            this.btn_register.Size = new System.Drawing.Size(160, 36);
            this.btn_register.TabIndex = 4;
            this.btn_register.Text = "注册";
            this.btn_register.Click += new System.EventHandler(this.btn_register_Click);
            // 
            // lbl_login
            // 
            this.lbl_login.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_login.Location = new System.Drawing.Point(130, 250);
            this.lbl_login.Name = "lbl_login";
            this.lbl_login.Text = "已有帐号，去登录";
            this.lbl_login.Click += (sender, e) => loginAct?.Invoke();
            // 
            // QuickRegisterModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txt_mobile);
            this.Controls.Add(this.btn_code);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txt_smscode);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.txt_password);
            this.Controls.Add(this.btn_register);
            this.Controls.Add(this.lbl_login);
            this.Name = "QuickRegisterModule";
            this.Size = new System.Drawing.Size(450, 295);
            this.ResumeLayout(false);
        }
    }
}
