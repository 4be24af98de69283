using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Main;
using Dratelor.AutoSearch.Winform.Main.Modules.Other;

namespace Dratelor.AutoSearch.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: reads their controls, answers the modal windows they open.
    /// </summary>
    public static class Ui
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks a button or link, also one on a page that is not showing.
        /// </summary>
        public static void Click(object owner, string button)
        {
            try
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<Control>(owner, button), new object[] { EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>
        /// Runs the action while a timer answers each modal window it opens: message boxes are read and closed,
        /// anything else goes to the handler. Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Answer(Action action, Action<Form> onDialog = null)
        {
            var texts = new List<string>();
            var handled = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && handled.Add(f)).ToList())
                    {
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            texts.Add((string)text.GetValue(form));
                            form.Close();
                        }
                        else
                        {
                            onDialog?.Invoke(form);
                        }
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>
        /// Types the picture code into a verification window, as read through the server stand-in's test-only call.
        /// </summary>
        public static void TypePictureCode(frmVerificationCode form)
        {
            var control = Field<VerificationCode>(form, "verificationCode1");
            var code = HttpHelper.Get<string>("test/VerifyCode/Peek?Key=" + Field<string>(control, "md5Key"));
            Field<Control>(control, "txt_code").Text = code;
        }

        public static string LastSmsCode(ServerFixture server, string mobile)
        {
            return File.ReadAllLines(Path.Combine(server.State, "sms.txt")).Last(x => x.StartsWith(mobile + " ")).Split(' ')[1];
        }
    }
}
