using System;
using System.IO;

namespace Dratelor.AutoSearch.Winform.Core.Log
{
    /// <summary>
    /// 错误日志，写入程序目录下的 log/error.log
    /// </summary>
    public class LogHelper
    {
        private static readonly object locker = new object();

        public static void Error(string message)
        {
            // The lock orders writers inside this process only; other processes appending to the
            // same file are outside it.
            lock (locker)
            {
                var dir = Path.Combine(Global.BaseDirectory, "log");
                // CreateDirectory does nothing when the folder already exists, so calling it on
                // every write changes nothing.
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, "error.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
            }
        }

        public static void Error(Exception ex)
        {
            Error(ex.ToString());
        }
    }
}
