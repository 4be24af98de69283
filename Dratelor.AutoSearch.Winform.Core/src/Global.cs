using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dratelor.AutoSearch.Common;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Log;
using Dratelor.AutoSearch.Winform.Core.Plugin;

namespace Dratelor.AutoSearch.Winform.Core
{
    /// <summary>
    /// 全局信息
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// 服务器地址，取自程序配置的 ApiHost
        /// </summary>
        public static string ApiHost = ConfigurationManager.AppSettings["ApiHost"];

        public static string token;

        public static string DbConnString => SqliteDapper.CreateConnectionString();

        public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 程序目录下的 config.ini
        /// </summary>
        public static IniFile ConfigIni => new IniFile(Path.Combine(BaseDirectory, "config.ini"));

        public static string AppName => Application.ProductName;

        /// <summary>
        /// 空白占位图标
        /// </summary>
        public static Icon GetIcon => Icon.FromHandle(new Bitmap(32, 32).GetHicon());

        public static ILoginForm loginForm;

        public static IMainForm mainForm;

        public static MemberInfo CurrentMember;

        public static DateTime ServerDateTime;

        public static bool EnableVerifyCode;

        public static void ProcessStart(string file, string args)
        {
            try
            {
                Process.Start(file, args);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
