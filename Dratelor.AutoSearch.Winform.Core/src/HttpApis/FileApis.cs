/*
 * Downloads files from the server and queries file metadata. The metadata and listing calls go
 * through HttpHelper. Download builds its own URL from Global.ApiHost and uses a WebClient,
 * passing progress and completion events to callbacks stored on the instance. An instance built
 * with the parameterless constructor downloads without reporting anything, and DownloadFile is a
 * factory that sets both callbacks.
 */
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using RestSharp;
using RestSharp.Contrib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    /// <summary>
    /// 文件接口
    /// </summary>
    public class FileApis
    {
        /// <summary>
        /// Both callbacks are optional, and the handlers in Download skip null ones. They are
        /// shared by every download started on this instance.
        /// </summary>
        private Action<DownloadProgressChangedEventArgs> downProgress;
        private Action<AsyncCompletedEventArgs> downComplete;

        public FileApis()
        {
        }

        public FileApis(Action<DownloadProgressChangedEventArgs> progress, Action<AsyncCompletedEventArgs> complete)
        {
            this.downProgress = progress;
            this.downComplete = complete;
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="type">文件类型</param>
        /// <param name="serverPath">服务器文件路径</param>
        /// <param name="toPath">下载到本地文件路径</param>
        /// <returns></returns>
        public async Task Download(FileTypes type, string serverPath, string toPath)
        {

            var dir = Path.GetDirectoryName(toPath);

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // The server path travels as a query value, so it is encoded to keep characters such
            // as '&' or spaces from breaking the query string.
            serverPath = HttpUtility.UrlEncode(serverPath);

            var url = Global.ApiHost + $"/File/DownloadFile?FileType={(int)type}&Path={serverPath}";

            // One completion source per call, so overlapping calls on the same instance each complete
            // their own.
            var tcs = new TaskCompletionSource<int>();

            try
            {
                var web = new WebClient();
                web.DownloadProgressChanged += (sender, e) =>
                {
                    downProgress?.Invoke(e);
                };

                // The completion callback runs before the awaited task is released, so code after
                // the caller's await sees its effects. The client is disposed here, once the
                // transfer has ended.
                web.DownloadFileCompleted += (sender, e) =>
                {
                    downComplete?.Invoke(e);

                    tcs.SetResult(100);
                    web.Dispose();
                };


                // DownloadFileAsync returns at once, and the transfer ends on the event above,
                // which is what lets the await below resume.
                web.DownloadFileAsync(new Uri(url), toPath);


            }
            catch (Exception ex)
            {
                // Setup failures, such as an invalid URL thrown by new Uri, are moved onto the
                // task so they surface at the await.
                tcs.TrySetException(ex);
            }


            await tcs.Task;
        }

        public static FileApis DownloadFile(Action<DownloadProgressChangedEventArgs> progress, Action<AsyncCompletedEventArgs> complete)
        {
            return new FileApis(progress, complete);
        }

        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="serverPath">服务器的路径及文件名</param>
        /// <returns></returns>
        public static FileInfoModel GetFileInfo(FileTypes type, string serverPath)
        {
            serverPath = HttpUtility.UrlEncode(serverPath);

            return HttpHelper.Get<FileInfoModel>($"/File/GetFileInfo?FileType={(int)type}&Path={serverPath}");
        }

        /// <summary>
        /// 获取对应类型的文件列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<FilesInfoModel> GetFilesInfo(FileTypes type)
        {
            return HttpHelper.Get<List<FilesInfoModel>>($"/File/GetFilesInfo?FileType={(int)type}");
        }
    }
}
