using System.Collections.Generic;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;

namespace Dratelor.AutoSearch.Winform.Core.Plugin
{
    public interface IPlugin
    {
        /// <summary>
        /// PluginProvider never reads PluginKey; its lookups go by type or by short type name.
        /// </summary>
        string PluginKey { get; }
    }

    /// <summary>
    /// 网络数据下载插件
    /// </summary>
    public interface INetDataDownload : IPlugin
    {
        List<SearchNumberResult> Search(string number);
    }

    public interface IPluginAuthorizable
    {
        /// <summary>
        /// A null or empty array keeps the plugin out, and an entry "all" admits it under any auth
        /// code.
        /// </summary>
        string[] AuthorizeCodes { get; }
    }

    public interface IPluginInitializable
    {
        void Initialize();
    }
}
