/*
 * Lets the logged-in member set a new password by typing it twice and, when the host has bound an
 * SMS check, entering a text-message code. The host calls BindClose and BindVerificationCode
 * before Init, because Init decides from the bound check whether the SMS row is shown. On confirm
 * the two entries are compared, then the code is required if a check is bound, and the change is
 * sent through the forget-password API keyed by the current member's mobile. The close callback
 * runs only after the server reports success.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    /// <summary>
    /// 修改当前会员的密码；绑定了验证码检查时需短信验证码
    /// </summary>
    public class ChangePasswordModule : BaseUserControl
    {
        private Action closeAct;
        /// <summary>
        /// Optional; when null the SMS row stays hidden and confirm does not ask for a code.
        /// </summary>
        private Func<DialogResult> verificationCodeAct;

        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private TextEdit txt_password;
        private TextEdit txt_password2;
        private TextEdit txt_smscode;
        private SimpleButton btn_code;
        private SimpleButton btn_ok;

        public ChangePasswordModule()
        {
            InitializeComponent();
        }

        public void BindClose(Action action)
        {
            closeAct = action;
        }

        public void BindVerificationCode(Func<DialogResult> func)
        {
            verificationCodeAct = func;
        }

        public override void Init()
        {
            base.Init();
            // Without a bound check no SMS code is asked.
            labelControl3.Visible = txt_smscode.Visible = btn_code.Visible = verificationCodeAct != null;
        }

        private void btn_code_Click(object sender, EventArgs e)
        {
            // The button is visible only when Init found a bound check, so the delegate is
            // expected to be set here.
            if (verificationCodeAct() == DialogResult.OK)
            {
                XtraMessageBox.Show("短信验证码已发送！");
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // An empty first entry is rejected with the same mismatch message.
            if (txt_password.Text.Length == 0 || txt_password.Text != txt_password2.Text)
            {
                XtraMessageBox.Show("两次输入的新密码不一致！");
                return;
            }
            if (verificationCodeAct != null && txt_smscode.Text.Trim().Length == 0)
            {
                XtraMessageBox.Show("请输入短信验证码！");
                return;
            }
            // The code is sent trimmed; with no check bound it is whatever the hidden box holds.
            if (MemberApis.ForgetPassword(new ForgetPasswordInput { Mobile = Global.CurrentMember.Mobile, Password = txt_password.Text, SmsCode = txt_smscode.Text.Trim() }))
            {
                XtraMessageBox.Show("密码修改成功！");
                closeAct?.Invoke();
            }
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txt_password = new DevExpress.XtraEditors.TextEdit();
            this.txt_password2 = new DevExpress.XtraEditors.TextEdit();
            this.txt_smscode = new DevExpress.XtraEditors.TextEdit();
            this.btn_code = new DevExpress.XtraEditors.SimpleButton();
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(40, 43);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "新密码：";
            // 
            // txt_password
            // 
            this.txt_password.Location = new System.Drawing.Point(130, 40);
            this.txt_password.Name = "txt_password";
            this.txt_password.Properties.PasswordChar = '*';
            this.txt_password.Size = new System.Drawing.Size(180, 22);
            this.txt_password.TabIndex = 0;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(40, 88);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "确认新密码：";
            // 
            // txt_password2
            // 
            this.txt_password2.Location = new System.Drawing.Point(130, 85);
            this.txt_password2.Name = "txt_password2";
            this.txt_password2.Properties.PasswordChar = '*';
            this.txt_password2.Size = new System.Drawing.Size(180, 22);
            this.txt_password2.TabIndex = 1;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(40, 133);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Text = "短信验证码：";
            // 
            // txt_smscode
            // 
            this.txt_smscode.Location = new System.Drawing.Point(130, 130);
            this.txt_smscode.Name = "txt_smscode";
            this.txt_smscode.Size = new System.Drawing.Size(180, 22);
            this.txt_smscode.TabIndex = 2;
            // 
            // btn_code
            // 
            this.btn_code.Location = new System.Drawing.Point(320, 128);
            this.btn_code.Name = "btn_code";
            this.btn_code.Size = new System.Drawing.Size(100, 26);
            this.btn_code.Text = "获取验证码";
            this.btn_code.Click += new System.EventHandler(this.btn_code_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(130, 180);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(180, 36);
            this.btn_ok.TabIndex = 3;
            this.btn_ok.Text = "确定";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // ChangePasswordModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txt_password);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txt_password2);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txt_smscode);
            this.Controls.Add(this.btn_code);
            this.Controls.Add(this.btn_ok);
            this.Name = "ChangePasswordModule";
            this.Size = new System.Drawing.Size(438, 284);
            this.ResumeLayout(false);
        }
    }
}
