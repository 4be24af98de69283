/*
 * Drives the sign-in window's startup pieces (the guide, quick register, sign in, forgot password,
 * frmLogin) against the in-process server, with the Ui helpers clicking private controls and
 * answering the windows they open. SMS codes come from the server state's sms.txt and picture
 * codes from the server's test-only peek call. Global is static, so each test constructor points
 * it at the fixture's host and clears the token. The last two tests copy the built program to a
 * temporary folder, put update files into the server's data folder, run the program under mono,
 * wait for the result on disk, then end every process started from that folder and remove the
 * files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dratelor.AutoSearch.Common;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Main;
using Dratelor.AutoSearch.Winform.Main.Modules.Member;
using Xunit;

namespace Dratelor.AutoSearch.Tests
{
    /// <summary>
    /// The update check, the guide, sign in, register and forgot password.
    /// </summary>
    public class StartupTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The fixture supplies the server's host, and its state folder where sms.txt is read.
        /// </summary>
        private readonly ServerFixture server;

        public StartupTests(ServerFixture server)
        {
            this.server = server;
            Global.ApiHost = server.Host;
            Global.token = null;
        }

        /// <summary>
        /// "137" plus eight zero-padded digits gives an eleven-digit mobile that differs from the
        /// ServerTests numbers.
        /// </summary>
        private static string NewMobile() => "137" + new Random().Next(100000000).ToString("D8");

        /// <summary>
        /// Registers through the quick-register module, with the picture code typed into frmVerificationCode.
        /// </summary>
        private string Register(string mobile, string password)
        {
            // Set only by the success callback; if registration fails it stays null and the check
            // at the end throws.
            MemberInfo member = null;
            var module = new QuickRegisterModule();
            module.Init();
            // The module calls this when it needs the picture code; the form is built but not
            // shown, the code is typed in, and its DialogResult goes back to the module.
            module.BindVerificationCode(m =>
            {
                var form = new frmVerificationCode(m, true);
                Ui.TypePictureCode(form);
                return form.DialogResult;
            });
            module.BindSuccess((m, p) => member = m);
            Ui.Field<Control>(module, "txt_mobile").Text = mobile;
            // The SMS button first asks for the picture code through the callback above, then
            // shows exactly one message box; a server refusal throws out of Click, which the
            // refusal test relies on.
            Assert.Equal(new[] { "短信验证码已发送！" }, Ui.Answer(() => Ui.Click(module, "btn_code")));
            // The SMS code is read only after the button sent it, from the newest sms.txt line for
            // this mobile.
            Ui.Field<Control>(module, "txt_smscode").Text = Ui.LastSmsCode(server, mobile);
            Ui.Field<Control>(module, "txt_password").Text = password;
            Ui.Answer(() => Ui.Click(module, "btn_register"));
            Assert.Equal(mobile, member.Mobile);
            return mobile;
        }

        private bool SignIn(string mobile, string password)
        {
            var success = false;
            var module = new LoginModule();
            module.Init();
            // The flag is set only through the success callback, so a refused sign-in returns
            // false.
            module.SetSuccess(() => success = true);
            module.SetMobile(mobile);
            module.SetPassword(password);
            ((Button)module.GetLoginBtn()).PerformClick();
            return success;
        }

        /// <summary>
        /// Shows frmLogin past the update check with its sign-in page filled.
        /// </summary>
        private static frmLogin ShowLogin(string mobile, out LoginModule loginModule)
        {
            // start/init = 1 is the value the guide writes after the first run, and the wait below
            // checks that frmLogin reaches its sign-in page.
            Global.ConfigIni.WriteValue("start", "init", "1");
            var login = new frmLogin();
            login.Show();
            // DoEvents pumps the window's messages between checks so it can finish its startup and
            // show loginModule within the 60 s that WaitFor allows.
            Assert.True(WaitFor(() =>
            {
                Application.DoEvents();
                return Ui.Field<LoginModule>(login, "loginModule")?.Visible == true;
            }));
            loginModule = Ui.Field<LoginModule>(login, "loginModule");
            loginModule.SetMobile(mobile);
            return login;
        }

        [Fact]
        public void RegisterThenSignInKeepsTheMemberInGlobal()
        {
            var mobile = Register(NewMobile(), "secret1");

            Assert.True(SignIn(mobile, "secret1"));

            // A sign-in leaves the token, the current member and the server time in Global for the
            // rest of the program.
            Assert.False(string.IsNullOrEmpty(Global.token));
            Assert.Equal(mobile, Global.CurrentMember.Mobile);
            Assert.Equal(1, Global.CurrentMember.Level);
            Assert.InRange(Global.ServerDateTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void RefusalsCarryTheServersMessage()
        {
            var mobile = Register(NewMobile(), "secret1");

            var signedIn = true;
            // The wrong password produces one message box carrying the server's text, and SignIn
            // returns false.
            Assert.Equal(new[] { "手机号或密码错误" }, Ui.Answer(() => signedIn = SignIn(mobile, "wrong")));
            Assert.False(signedIn);
            // A used mobile is refused when the picture code asks for the SMS code.
            var used = Assert.ThrowsAny<Exception>(() => Register(mobile, "secret1"));
            Assert.Contains("已注册", used.Message);
        }

        [Fact]
        public void ForgottenPasswordIsReplaced()
        {
            var mobile = Register(NewMobile(), "secret1");
            string filled = null;
            var module = new ForgetPasswordModule();
            module.Init();
            module.SetMobile(mobile);
            module.BindVerificationCode(m =>
            {
                var form = new frmVerificationCode(m, false);
                Ui.TypePictureCode(form);
                return form.DialogResult;
            });
            module.BindSuccess((m, p) => filled = m + " " + p);
            // The picture-code step is switched on in Global before the SMS button is clicked.
            Global.EnableVerifyCode = true;
            Ui.Answer(() => Ui.Click(module, "btn_code"));
            Ui.Field<Control>(module, "txt_smscode").Text = Ui.LastSmsCode(server, mobile);
            Ui.Field<Control>(module, "txt_password").Text = "newpass2";

            Ui.Answer(() => Ui.Click(module, "btn_ok"));

            // The success callback gets the mobile and the new password, which the sign-in page
            // uses to fill itself.
            Assert.Equal(mobile + " newpass2", filled);
            Assert.True(SignIn(mobile, "newpass2"));
        }

        /// <summary>
        /// Enter presses the sign-in button outside Program's error handler: a refusal is still shown and logged.
        /// </summary>
        [Fact]
        public void EnterWithAWrongPasswordShowsTheRefusalAndKeepsTheSignInPage()
        {
            var mobile = Register(NewMobile(), "secret1");
            // The log is deleted first so the check below sees only this test's refusal.
            var log = Path.Combine(Global.BaseDirectory, "log", "error.log");
            File.Delete(log);
            using (var login = ShowLogin(mobile, out var loginModule))
            {
                // ProcessDialogKey is protected on Form, so reflection calls it to deliver Enter
                // without keyboard focus or a real key press.
                var enter = typeof(Form).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                loginModule.SetPassword("wrong");

                Assert.Equal(new[] { "手机号或密码错误" }, Ui.Answer(() => enter.Invoke(login, new object[] { Keys.Enter })));

                Assert.Contains("手机号或密码错误", File.ReadAllText(log));
                Assert.True(loginModule.Visible);
                // After a refusal the window stays open on the sign-in page with no result; the
                // right password then sets DialogResult.OK.
                Assert.Equal(DialogResult.None, login.DialogResult);
                loginModule.SetPassword("secret1");
                enter.Invoke(login, new object[] { Keys.Enter });
                Assert.Equal(DialogResult.OK, login.DialogResult);
            }
        }

        /// <summary>
        /// On the sign-in window: forgot password, back to sign-in filled, then the register link shows the register page alone.
        /// </summary>
        [Fact]
        public void RegisterLinkAfterAPasswordResetShowsTheRegisterPage()
        {
            var mobile = Register(NewMobile(), "secret1");
            using (var login = ShowLogin(mobile, out var loginModule))
            {
                Ui.Click(loginModule, "lbl_forget");
                var forget = Ui.Field<ForgetPasswordModule>(login, "forgetPasswordModule");
                Global.EnableVerifyCode = true;
                // The verification window is not a message box, so the second handler types the
                // picture code into it.
                Ui.Answer(() => Ui.Click(forget, "btn_code"), form => Ui.TypePictureCode((frmVerificationCode)form));
                Ui.Field<Control>(forget, "txt_smscode").Text = Ui.LastSmsCode(server, mobile);
                Ui.Field<Control>(forget, "txt_password").Text = "newpass2";
                Assert.Equal(new[] { "密码已修改，请登录！" }, Ui.Answer(() => Ui.Click(forget, "btn_ok")));
                // Only loginModule is visible among the window's direct child controls, and its
                // password box holds the new password.
                Assert.Equal(new Control[] { loginModule }, login.Controls.Cast<Control>().Where(c => c.Visible));
                Assert.Equal("newpass2", Ui.Field<Control>(loginModule, "txt_password").Text);

                Ui.Click(loginModule, "lbl_register");

                Assert.Equal(new Control[] { Ui.Field<QuickRegisterModule>(login, "registerModule") }, login.Controls.Cast<Control>().Where(c => c.Visible));
            }
        }

        [Fact]
        public void GuideRecordsTheFirstRun()
        {
            var config = Path.Combine(Global.BaseDirectory, "config.ini");
            // Without config.ini the first-run flag reads as the default 0, so the 1 checked below
            // must come from the guide.
            File.Delete(config);
            var registered = false;
            var guide = new GuideModule();
            guide.Init();
            guide.BindRegister(() => registered = true);

            Ui.Click(guide, "btn_register");

            Assert.True(registered);
            Assert.Equal(1, Global.ConfigIni.GetInt32("start", "init", 0));
            Assert.Equal("配件号码批量查询，会员每天可查更多次数", Ui.Field<Control>(guide, "lbl_link").Text);
        }

        /// <summary>
        /// The program, copied to a folder of its own and pointed at a server whose update folder holds a newer
        /// file and a plug-in file, updates itself through updater.exe and starts again.
        /// </summary>
        [Fact]
        public void ProgramUpdatesItselfAndItsPlugins()
        {
            // Listed and served contents match, so the served readme.txt passes its CRC check.
            var app = StartProgram(out var data, out var program, "updated content v2", "updated content v2");
            try
            {
                // The plug-in check runs after the update, on the program's second start.
                var plugin = Path.Combine(app, "plugins", "extra.txt");
                // Waits up to 60 s for the plug-in file, which appears only after the update and
                // restart.
                Assert.True(WaitFor(() => File.Exists(plugin) && File.ReadAllText(plugin) == "plug-in file"));
                Assert.Equal("updated content v2", File.ReadAllText(Path.Combine(app, "readme.txt")));
                // After the update the files and config.ini in the upgrade folder are gone, and
                // files.ini there has the same CRC as the server's copy.
                Assert.False(Directory.Exists(Path.Combine(app, "upgrade", "files")));
                Assert.False(File.Exists(Path.Combine(app, "upgrade", "config.ini")));
                Assert.Equal(Crc32Helper.GetCrc(Path.Combine(data, "Common", "files.ini")), Crc32Helper.GetCrc(Path.Combine(app, "upgrade", "files.ini")));
            }
            finally
            {
                Stop(app, program);
            }
        }

        [Fact]
        public void FileFailingItsCrcStopsTheUpdate()
        {
            // files.ini lists the CRC of "listed content" while the server serves "served
            // content", so the check fails.
            var app = StartProgram(out var data, out var program, "listed content", "served content");
            try
            {
                var log = Path.Combine(app, "log", "error.log");
                // The program logs "crc32 invalid" and installs neither readme.txt nor
                // upgrade/config.ini.
                Assert.True(WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("crc32 invalid")));
                Assert.False(File.Exists(Path.Combine(app, "readme.txt")));
                Assert.False(File.Exists(Path.Combine(app, "upgrade", "config.ini")));
            }
            finally
            {
                Stop(app, program);
            }
        }

        private string StartProgram(out string data, out Process program, string listed, string served)
        {
            // Five levels up from the test output folder, then the main project's bin, the name of
            // the folder above the test output folder, and net48.
            var output = Path.GetFullPath(Path.Combine(Global.BaseDirectory, "..", "..", "..", "..", "..", "Dratelor.AutoSearch.Winform.Main", "bin", new DirectoryInfo(Global.BaseDirectory).Parent.Name, "net48"));
            var app = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(output, "*", SearchOption.AllDirectories))
            {
                // Removing the output prefix and its separator keeps each file's subfolder under
                // the copy.
                var target = Path.Combine(app, file.Substring(output.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var config = Path.Combine(app, "Dratelor.AutoSearch.Winform.Main.exe.config");
            // The copy's config is pointed from the default local host at the fixture's host.
            File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:5080/", server.Host));

            data = Path.Combine(server.Data, "files");
            Directory.CreateDirectory(Path.Combine(data, "Common", "files"));
            Directory.CreateDirectory(Path.Combine(data, "Till"));
            var listedFile = Path.Combine(app, "listed.tmp");
            File.WriteAllText(listedFile, listed);
            File.WriteAllText(Path.Combine(data, "Common", "files", "readme.txt"), served);
            // files.ini lists readme.txt with the CRC of the listed text as eight lowercase hex
            // digits, computed from a temporary file deleted right after.
            File.WriteAllText(Path.Combine(data, "Common", "files.ini"), "[files]\nreadme.txt=" + Crc32Helper.GetCrc(listedFile).ToString("x8") + "\n");
            File.WriteAllText(Path.Combine(data, "Till", "extra.txt"), "plug-in file");
            File.Delete(listedFile);

            // The program runs under mono, and MONO_IOMAP=all has mono accept backslash paths and
            // ignore file-name case.
            var start = new ProcessStartInfo("mono", "Dratelor.AutoSearch.Winform.Main.exe") { WorkingDirectory = app, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            program = Process.Start(start);
            return app;
        }

        /// <summary>
        /// Runs a command, waits for it and returns its exit code; pgrep uses this below.
        /// </summary>
        private static int Run(string command, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Polls up to 600 times at 100 ms, about 60 s, and returns one last evaluation so a
        /// condition met at the end still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 600 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        /// <summary>
        /// Ends the program as started (it may still show frmDownloadInstall) and what updater.exe started from
        /// the folder, and waits for them to exit.
        /// </summary>
        private void Stop(string app, Process program)
        {
            using (program)
            {
                if (!program.HasExited)
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
            // pkill -f matches full command lines that contain the copy's folder, which also
            // catches what updater.exe started; pgrep exits with 1 once nothing matches.
            Run("pkill", "-f " + app);
            Assert.True(WaitFor(() => Run("pgrep", "-f " + app) == 1));
            // The folder is deleted only after every process started from it has exited.
            Directory.Delete(app, true);
            var data = Path.Combine(server.Data, "files");
            // The update files are removed from the server's shared data folder, which outlives
            // the fixture.
            Directory.Delete(Path.Combine(data, "Common", "files"), true);
            File.Delete(Path.Combine(data, "Common", "files.ini"));
            File.Delete(Path.Combine(data, "Till", "extra.txt"));
        }
    }
}
