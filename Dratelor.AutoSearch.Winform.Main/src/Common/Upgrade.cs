/*
 * Checks at login whether the server's files.ini manifest differs from the local copy. If it does,
 * the changed program files are downloaded into an "upgrade" staging folder, a config.ini is
 * written for updater.exe, and the process exits so the updater can copy the files in. The new
 * manifest is kept as "@files.ini" until every staged file passes its CRC check, and only then is
 * it copied over files.ini. CheckPluginUpgrade keeps the plugins folder in sync by CRC on its own.
 * Progress is shown on the login form.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dratelor.AutoSearch.Common;
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Log;
using Dratelor.AutoSearch.Winform.Main.Forms.Other;

namespace Dratelor.AutoSearch.Winform.Main.Common
{
    public class Upgrade
    {
        private const string upgradeFolder = "upgrade";
        private const string filesIni = "files.ini";
        private const string delIni = "del.ini";
        private const string configIni = "config.ini";
        private const string updater = "updater.exe";
        /// <summary>
        /// Returns true when login may continue, including when the server is unreachable
        /// (WebException). Returns false after any other failure, once the download-install form is
        /// shown.
        /// </summary>
        public async static Task<bool> CheckUpgrade()
        {
            Global.loginForm.Status = "检测更新...";
            var result = true;
            try
            {
                var fileInfo = FileApis.GetFileInfo(FileTypes.Common, filesIni);
                if (fileInfo == null || !fileInfo.IsExist)
                {
                    return result;
                }
                var iniPath = GetLocalIniFilePath();
                // A matching CRC means the manifest is current, so nothing is downloaded. A
                // leftover config.ini still launches the updater, and the staged "files" folder is
                // cleared.
                if (Crc32Helper.GetCrc(iniPath) == fileInfo.Crc32)
                {
                    CheckCopyFiles();
                    var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, upgradeFolder, "files");
                    if (Directory.Exists(dir))
                    {
                        Directory.Delete(dir, true);
                    }
                    return result;
                }
                // Downloading to "@files.ini" leaves files.ini untouched until Rename. If
                // CheckUpdateFiles throws, the next run compares against the old manifest again.
                var downPath = GetLocalIniFilePath("@");
                await DownFile(filesIni, downPath);
                var delInfo = FileApis.GetFileInfo(FileTypes.Common, delIni);
                if (delInfo != null && delInfo.IsExist)
                {
                    await DownFile(delIni, GetLocalDelIniFilePath());
                }
                await CheckUpdateFiles();
                BuildConfigIni();
                Rename();
                // StartUpdater ends the process, so on this path CheckUpgrade never returns.
                StartUpdater();
            }
            catch (WebException ex)
            {
                result = true;
            }
            catch (Exception ex)
            {
                Global.loginForm.HideForm();
                LogHelper.Error(ex);
                frmDownloadInstall.Show();
                result = false;
            }

            return result;
        }
        public async static Task CheckPluginUpgrade()
        {
            Global.loginForm.Status = "检测插件更新...";
            try
            {
                var dir = Path.Combine(Global.BaseDirectory, "plugins");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                var pluginInfos = FileApis.GetFilesInfo(FileTypes.Till);
                if (pluginInfos == null || pluginInfos.Count == 0)
                {
                    return;
                }
                var files = Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories);
                foreach (var item in pluginInfos)
                {
                    // Entries whose path leaves the plugins folder, such as "..\x.dll", are logged
                    // and skipped.
                    if (!IsInsideFolder(dir, Path.Combine(dir, item.Path)))
                    {
                        LogHelper.Error(new InvalidProgramException("plugin " + item.Path + " path invalid"));
                        continue;
                    }
                    // The first local file whose path ends with the entry's path counts as its
                    // copy. Missing files are downloaded, and present ones are downloaded again
                    // when the CRC differs.
                    var file = files.FirstOrDefault(path => path.EndsWith(item.Path));
                    if (file == null)
                    {
                        await DownFile(item.Path, Path.Combine(dir, item.Path), FileTypes.Till);
                    }
                    else
                    {
                        var crc = Crc32Helper.GetCrc(file);
                        if (item.Crc != crc)
                        {
                            await DownFile(item.Path, Path.Combine(dir, item.Path), FileTypes.Till);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
        private static void Rename()
        {
            var from = GetLocalIniFilePath("@");
            var to = GetLocalIniFilePath();
            File.Copy(from, to, true);
        }
        private async static Task CheckUpdateFiles()
        {
            var iniPath = GetLocalIniFilePath("@");
            if (!File.Exists(iniPath))
            {
                return;
            }
            var ini = new IniFile(iniPath);
            var fileList = ini.GetSectionValues("files");
            if (fileList == null || fileList.Count == 0)
            {
                return;
            }
            foreach (var item in fileList)
            {
                // A null value expects CRC 0. Otherwise the value is read as hex, e.g. "1A2B"
                // gives 6699.
                long crc32 = 0;
                if (item.Value != null)
                {
                    crc32 = Convert.ToInt64(item.Value, 16);
                }
                var crc = Crc32Helper.GetCrc(Path.Combine(Global.BaseDirectory, item.Key));
                if (crc32 != crc)
                {
                    var serverPath = "files\\" + item.Key;
                    var targetPath = Path.Combine(Global.BaseDirectory, upgradeFolder, serverPath);
                    // An entry escaping the staging folder throws instead of being skipped. This
                    // aborts the whole upgrade into CheckUpgrade's general catch.
                    if (!IsInsideFolder(Path.Combine(Global.BaseDirectory, upgradeFolder, "files"), targetPath))
                    {
                        throw new InvalidProgramException("file " + item.Key + " path invalid");
                    }
                    await DownFile(serverPath, targetPath);
                    crc = Crc32Helper.GetCrc(targetPath);
                    // The downloaded copy must match the manifest CRC, or the upgrade stops before
                    // files.ini is replaced.
                    if (crc32 != crc)
                    {
                        throw new InvalidProgramException("file " + item.Key + " crc32 invalid");
                    }
                }
            }
        }

        /// <summary>
        /// config.ini only exists once BuildConfigIni has staged an update, so its presence means
        /// that update was never applied.
        /// </summary>
        private static void CheckCopyFiles()
        {
            if (File.Exists(Path.Combine(Global.BaseDirectory, upgradeFolder, configIni)))
            {
                StartUpdater();
            }
        }

        /// <summary>
        /// Writes the updater's instructions: program name and path, one copy_files entry mapping
        /// the staging folder onto the base directory, and delete_files entries taken from del.ini.
        /// </summary>
        private static void BuildConfigIni()
        {
            var dir = Global.BaseDirectory;
            var mainProgram = Application.ExecutablePath;
            var configIniPath = Path.Combine(dir, upgradeFolder, configIni);
            // Removing the old file first keeps keys from an earlier run out of the new config.
            if (File.Exists(configIniPath))
            {
                File.Delete(configIniPath);
            }
            var ini = new IniFile(configIniPath);
            ini.WriteValue("setup", "program_name", Path.GetFileNameWithoutExtension(mainProgram));
            ini.WriteValue("setup", "main_program", mainProgram);
            ini.WriteValue("copy_files", Path.Combine(dir, upgradeFolder, "files"), dir);
            var delPath = GetLocalDelIniFilePath();
            if (File.Exists(delPath))
            {
                var delIni = new IniFile(delPath);
                var fileList = delIni.GetSectionValues("files");
                if (fileList != null)
                {
                    foreach (var item in fileList)
                    {
                        // del.ini values are relative to the base directory. Any that resolve
                        // outside it are left out of delete_files.
                        var deletePath = Path.Combine(dir, item.Value);
                        if (!IsInsideFolder(dir, deletePath))
                        {
                            continue;
                        }
                        ini.WriteValue("delete_files", item.Key, deletePath);
                    }
                }
            }
        }
        /// <summary>
        /// Launches updater.exe from the base directory, waits 100 ms, then ends this process with
        /// exit code 0.
        /// </summary>
        private static void StartUpdater()
        {
            Global.ProcessStart(Path.Combine(Global.BaseDirectory, updater), null);
            Thread.Sleep(100);
            Environment.Exit(0);
            Application.Exit();
        }
        /// <summary>
        /// Downloads one server file to localPath, showing its name as status and its percentage as
        /// progress on the login form. Files come from the Common store unless fileTypes says
        /// otherwise.
        /// </summary>
        private async static Task DownFile(string serverPath, string localPath, FileTypes fileTypes = FileTypes.Common)
        {
            Global.loginForm.Status = "下载更新文件 " + serverPath;
            await FileApis.DownloadFile(progress =>
                {
                    Global.loginForm.Progress = progress.ProgressPercentage;
                },
                complete =>
                {
                    Global.loginForm.Progress = 100;
                }).Download(fileTypes, serverPath, localPath);
        }
        private static bool IsInsideFolder(string baseDir, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            // Both paths are resolved with GetFullPath, so ".." segments are collapsed before the
            // case-insensitive prefix test. An empty path resolves to the current directory.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        private static string GetLocalDelIniFilePath()
        {
            return Path.Combine(Global.BaseDirectory, upgradeFolder, delIni);
        }
        private static string GetLocalIniFilePath(string prefix = "")
        {
            return Path.Combine(Global.BaseDirectory, upgradeFolder, prefix + filesIni);
        }
    }
}
