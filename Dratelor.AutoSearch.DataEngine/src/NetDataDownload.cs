/*
 * Exposes the eBay lookup as an MEF-exported IPlugin. Each search is forwarded to the shared
 * EbayNetDataDownload instance using its default five-second timeout.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Plugin;

namespace Dratelor.AutoSearch.DataEngine
{
    [Export(typeof(IPlugin))]
    public class NetDataDownload : INetDataDownload
    {
        public string PluginKey => "7049286c-41e9-4330-9496-b68e87bb919a";

        public List<SearchNumberResult> Search(string number)
        {
            // Null or empty results pass straight to the caller.
            return EbayNetDataDownload.instance.Search(number);
        }
    }
}
