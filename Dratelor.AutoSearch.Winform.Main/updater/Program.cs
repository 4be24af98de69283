using System;
using System.Diagnostics;
using System.IO;
using Dratelor.AutoSearch.Common;

namespace Dratelor.AutoSearch.Updater
{
    /// <summary>
    /// 更新程序：等主程序退出，复制 upgrade/files 中下载的文件，删除 del.ini 列出的文件，再启动主程序
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upgrade", "config.ini");
            // Without the config there is nothing to update, and the main program is not started
            // either.
            if (!File.Exists(configPath))
            {
                return;
            }
            var ini = new IniFile(configPath);
            var setup = ini.GetSectionValues("setup");
            WaitForExit(setup["program_name"]);
            foreach (var item in ini.GetSectionValues("copy_files"))
            {
                CopyFolder(item.Key, item.Value);
            }
            foreach (var item in ini.GetSectionValues("delete_files"))
            {
                if (File.Exists(item.Value))
                {
                    File.Delete(item.Value);
                }
            }
            // Removed only after every copy and delete went through; an exception before here
            // leaves it, so the next run repeats the update.
            File.Delete(configPath);
            var mainProgram = setup["main_program"];
            Process.Start(new ProcessStartInfo(mainProgram) { WorkingDirectory = Path.GetDirectoryName(mainProgram), UseShellExecute = false });
        }

        private static void WaitForExit(string programName)
        {
            foreach (var process in Process.GetProcessesByName(programName))
            {
                // Skips itself in case the updater runs under the same process name.
                if (process.Id != Process.GetCurrentProcess().Id)
                {
                    // Waits at most 30 seconds per process, then carries on whether it has exited
                    // or not.
                    process.WaitForExit(30000);
                }
            }
        }

        private static void CopyFolder(string from, string to)
        {
            if (!Directory.Exists(from))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, file.Substring(from.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
