/*
 * Welcome panel that lets a new user choose between registering and logging in, with the host
 * supplying each choice's callback through BindRegister and BindLogin. Construction also fetches
 * the label text and link address from the server. Built-in defaults are used when either is
 * blank.
 */
using System;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;

namespace Dratelor.AutoSearch.Winform.Main.Modules.Member
{
    /// <summary>
    /// 新用户登录 导引功能模块
    /// </summary>
    public partial class GuideModule : BaseUserControl
    {
        private Action loginAct;

        private Action registerAct;

        public GuideModule()
        {
            InitializeComponent();
            SetAdText();
        }

        /// <summary>
        /// 设置登录回调方法
        ///  </summary>
        public void BindLogin(Action action)
        {
            loginAct = action;
        }

        /// <summary>
        /// 设置广告文本
        /// </summary>
        private void SetAdText()
        {
            // Only the constructor calls this, so the click handler below is attached once.
            var adText = SettingApi.GetAdText();
            adText = string.IsNullOrWhiteSpace(adText) ? "一款汽配必备工具，点击了解一下" : adText;
            var aboutUrl = CommonApis.GetAboutUrl();
            aboutUrl = string.IsNullOrWhiteSpace(aboutUrl)? "http://soft.example":aboutUrl;
            lbl_link.Text = adText;
            // The lambda captures the resolved address, so later changes to aboutUrl do not apply.
            lbl_link.Click += (a,b)=> {
                Global.ProcessStart(aboutUrl, null);
            };
        }

        /// <summary>
        /// 设置注册回调方法
        ///  </summary>
        public void BindRegister(Action action)
        {
            registerAct = action;
        }

        private void btn_register_Click(object sender, EventArgs e)
        {
            // Both buttons first record start/init = 1 in the config file and then run their
            // callback if one is bound; an unbound button does nothing more.
            WriteConfigIni();
            registerAct?.Invoke();

        }
        private void btn_login_Click(object sender, EventArgs e)
        {
            WriteConfigIni();
            loginAct?.Invoke();
        }

        /// <summary>
        /// 写入是否是第一次启动程序 进入导引获取验证码界面 只需要设置一次
        /// </summary>
        private void WriteConfigIni()
        {
            Global.ConfigIni.WriteValue("start","init",1);
        }
    }
}
