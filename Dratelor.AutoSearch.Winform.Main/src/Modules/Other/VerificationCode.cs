/*
 * Captcha step for requesting an SMS code. It shows a server-issued image, and once four
 * characters are typed it sends them with the stored mobile number and the image's key. The host
 * calls SetMobile before input starts and BindSuccess to learn when the request was accepted; Init
 * loads the first image.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;

namespace Dratelor.AutoSearch.Winform.Main.Modules.Other
{
    public class VerificationCode : BaseUserControl
    {
        private bool isRegister;

        private Action successAct;

        private Timer timer;

        private System.ComponentModel.IContainer components = null;

        private PictureEdit pic_code;
        private TextEdit txt_code;
        private string md5Key = string.Empty;

        private string mobile = string.Empty;

        public VerificationCode()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            RefreshVerifyCode();
            base.Init();
        }

        public void SetMobile(string mobile,bool isRegister)
        {
            this.mobile = mobile;
            this.isRegister = isRegister;
        }

        /// <summary>
        /// 设置成功回调方法
        ///  </summary>
        public void BindSuccess(Action action)
        {
            successAct = action;
        }
        private void RefreshVerifyCode()
        {
            var res = CommonApis.GetVerifyCode();
            // The key pairs the typed code with this image on the server; it becomes null when no
            // response arrives.
            md5Key = res?.Md5Key;

            if (res?.Image != null)
            {
                // Selecting the old input lets the next keystrokes replace it. The first 23
                // characters of the image string are skipped before Base64 decoding.
                txt_code.SelectAll();
                pic_code.EditValue = ImageHelper.Base64ToImage(res.Image.Substring(23));
            }

        }

        private void pic_code_Click(object sender, EventArgs e)
        {
            RefreshVerifyCode();
        }

        private void txt_code_EditValueChanged(object sender, EventArgs e)
        {
            // Runs on every edit, but sends only when the trimmed text is exactly four characters.
            if (txt_code.Text.Trim().Length == 4)
            {
                var verifyCode = txt_code.Text.Trim();
                try
                {
                    //发送验证码
                    var res = isRegister ? CommonApis.GetSmsCodeForRegister(mobile, md5Key, verifyCode) : CommonApis.GetSmsCode(mobile, md5Key, verifyCode);
                    // isRegister picks the register or the login SMS endpoint. The success
                    // callback runs only when State is "ok"; any other reply leaves the control as
                    // it is.
                    if (res?.State == "ok")
                    {
                        successAct?.Invoke();
                    }
                }
                catch (Exception ex)
                {
                    // A failed request loads a new image before the exception is rethrown.
                    RefreshVerifyCode();
                    throw ex;
                }
            }
        }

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

        private void InitializeComponent()
        {
            this.pic_code = new DevExpress.XtraEditors.PictureEdit();
            this.txt_code = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_code.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_code.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pic_code
            // 
            this.pic_code.Cursor = System.Windows.Forms.Cursors.Default;
            this.pic_code.Location = new System.Drawing.Point(8, 10);
            this.pic_code.Name = "pic_code";
            this.pic_code.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pic_code.Properties.NullText = " ";
            this.pic_code.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pic_code.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.pic_code.Properties.ZoomAccelerationFactor = 1D;
            this.pic_code.Size = new System.Drawing.Size(108, 46);
            this.pic_code.TabIndex = 21;
            this.pic_code.ToolTip = "点击刷新";
            this.pic_code.Click += new System.EventHandler(this.pic_code_Click);
            // 
            // txt_code
            // 
            this.txt_code.EditValue = "";
            this.txt_code.Location = new System.Drawing.Point(123, 11);
            this.txt_code.Name = "txt_code";
            this.txt_code.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_code.Properties.Appearance.Options.UseFont = true;
            this.txt_code.Size = new System.Drawing.Size(75, 46);
            this.txt_code.TabIndex = 1;
            this.txt_code.EditValueChanged += new System.EventHandler(this.txt_code_EditValueChanged);
            // 
            // VerificationCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pic_code);
            this.Controls.Add(this.txt_code);
            this.Name = "VerificationCode";
            this.Size = new System.Drawing.Size(209, 69);
            ((System.ComponentModel.ISupportInitialize)(this.pic_code.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_code.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
