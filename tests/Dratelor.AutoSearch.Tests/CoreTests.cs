/*
 * Checks how plug-ins are composed and looked up, and tests several helpers of the core library. A
 * singleton provider is registered lazily, once, and supplies the net-data plug-in to this class
 * and to MainWindowTests. Two tests build their own providers through the non-public constructor.
 * Because those providers add to the same static plug-in list, each of those tests strips what it
 * added, so the shared registration stays as the lazy one left it. The cache test writes a fake
 * search page at the path where the plug-in keeps page copies and expects the page to be parsed
 * from that file. The image and enum tests call the helpers directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Dratelor.AutoSearch.Common;
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Plugin;
using Xunit;

namespace Dratelor.AutoSearch.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Value runs Register on the singleton on first use and keeps the result, so every later
        /// read of NetDataPlugin reuses that one registration; a null result from Register makes
        /// NetDataPlugin null.
        /// </summary>
        private static readonly Lazy<PluginProvider> registered = new Lazy<PluginProvider>(() => PluginProvider.Instance.Register());

        /// <summary>
        /// The net-data plug-in, composed once from the plugins folder beside the tests.
        /// </summary>
        public static INetDataDownload NetDataPlugin => registered.Value != null ? PluginProvider.GetPlugin<INetDataDownload>() : null;

        [Fact]
        public void PluginFolderIsComposedAndCalled()
        {
            var plugin = NetDataPlugin;
            // Assert.Single requires exactly one INetDataDownload, and every lookup below must
            // return that same instance, including the lookup by the lowercase type name, so type
            // names are expected to match regardless of case.
            Assert.Same(plugin, Assert.Single(PluginProvider.GetPlugins<INetDataDownload>()));
            Assert.Equal("NetDataDownload", plugin.GetType().Name);
            Assert.Same(plugin, PluginProvider.GetPlugin<IPlugin>());
            Assert.Same(plugin, PluginProvider.GetPluginByTypeName("netdatadownload"));
            Assert.Empty(PluginProvider.GetPlugins<IPluginInitializable>());

            var keys = new List<string>();
            // Invoke and LoopInvoke each run their callback once for every registered IPlugin, so
            // with a single plug-in the list ends with its key twice; a second plug-in would make
            // the list longer and fail the next assertion.
            PluginProvider.Invoke<IPlugin>(p => keys.Add(p.PluginKey));
            PluginProvider.LoopInvoke<IPlugin>(p => { keys.Add(p.PluginKey); return true; });
            Assert.Equal(new[] { plugin.PluginKey, plugin.PluginKey }, keys);
            Assert.Equal(plugin.PluginKey, PluginProvider.Invoke<IPlugin, string>(p => p.PluginKey));
            // A too-short number is refused by the plug-in before any request.
            Assert.Null(PluginProvider.InvokeByReflect("NetDataDownload", "Search", "123"));
            // A method name the plug-in lacks is also expected to give null rather than throw.
            Assert.Null(PluginProvider.InvokeByReflect("NetDataDownload", "NoSuchMethod"));
        }

        /// <summary>
        /// Registered only by the second test: its code abc matches SetAuthCode("abc"), and because
        /// it also implements IPluginInitializable, Register must call Initialize, which the test
        /// checks through the Initialized field.
        /// </summary>
        public class AuthorizedPlugin : IPlugin, IPluginAuthorizable, IPluginInitializable
        {
            public string PluginKey => "authorized";
            public string[] AuthorizeCodes => new[] { "abc" };
            public bool Initialized;
            public void Initialize() => Initialized = true;
        }

        /// <summary>
        /// The code all is expected to admit this plug-in whatever authorization code the provider
        /// was given.
        /// </summary>
        public class OpenPlugin : IPlugin, IPluginAuthorizable
        {
            public string PluginKey => "open";
            public string[] AuthorizeCodes => new[] { "all" };
        }

        /// <summary>
        /// Its only code, xyz, differs from abc, so it must be left out, yet its full name must
        /// still reach the progress callback.
        /// </summary>
        public class RefusedPlugin : IPlugin, IPluginAuthorizable
        {
            public string PluginKey => "refused";
            public string[] AuthorizeCodes => new[] { "xyz" };
        }

        // Neither can be created; both are passed over without stopping the registration.
        public abstract class AbstractPlugin : IPlugin
        {
            public string PluginKey => "abstract";
        }

        public class NoDefaultConstructorPlugin : IPlugin
        {
            public NoDefaultConstructorPlugin(string key) => PluginKey = key;
            public string PluginKey { get; }
        }

        /// <summary>
        /// Reads the provider's private static apiplugins list through reflection; being static, it
        /// is shared by the singleton and by every provider the tests create, which is why the
        /// tests below remove what they add.
        /// </summary>
        private static List<IPlugin> Registered => (List<IPlugin>)typeof(PluginProvider).GetField("apiplugins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        [Fact]
        public void PrefixedAssembliesAreRegisteredByFilterAndAuthorizationCode()
        {
            var seen = new List<string>();
            var files = new List<string>();
            // The constructor is not public, so Activator is told to accept a non-public one; the
            // prefix narrows the scan to this test assembly, and the plugins folder is set to
            // no-plugins.
            var provider = (PluginProvider)Activator.CreateInstance(typeof(PluginProvider), true);
            provider.SetDLLPrefix("Dratelor.AutoSearch.Tests").SetAuthCode("abc").SetPluginFolder("no-plugins")
                .SetFilter(name => { files.Add(name); return true; }).SetProgress(seen.Add).Register();
            try
            {
                Assert.True(((AuthorizedPlugin)PluginProvider.GetPluginByTypeName("AuthorizedPlugin")).Initialized);
                Assert.NotNull(PluginProvider.GetPluginByTypeName("OpenPlugin"));
                Assert.Null(PluginProvider.GetPluginByTypeName("RefusedPlugin"));
                Assert.Contains(typeof(RefusedPlugin).FullName, seen);
                // The filter must have been offered exactly one file name, the test assembly's.
                Assert.Equal(new[] { "Dratelor.AutoSearch.Tests.dll" }, files);
            }
            finally
            {
                // Removes every plug-in class nested in CoreTests, so later tests that search or
                // count the shared list don't find them.
                Registered.RemoveAll(p => p.GetType().DeclaringType == typeof(CoreTests));
            }
        }

        [Fact]
        public void PrefixedPluginInThePluginsFolderIsRegisteredOnce()
        {
            var before = Registered.ToList();
            var provider = (PluginProvider)Activator.CreateInstance(typeof(PluginProvider), true);
            provider.SetDLLPrefix("Dratelor.AutoSearch.DataEngine").Register();
            try
            {
                // Except compares references, so only instances this Register added are counted,
                // and the DataEngine prefix must add exactly one.
                Assert.Single(Registered.Except(before));
            }
            finally
            {
                // Anything that was not in the list before the call is taken out again, which
                // returns the shared list to its earlier state.
                Registered.RemoveAll(p => !before.Contains(p));
            }
        }

        [Fact]
        public void SearchPageFromTheCacheIsParsed()
        {
            var number = "CACHE-12345";
            var download = NetDataPlugin;
            // The URL template is a private field of the eBay download class, so it is read from
            // the class's static instance and filled with the formatted number.
            var type = download.GetType().Assembly.GetType("Dratelor.AutoSearch.DataEngine.EbayNetDataDownload");
            var instance = type.GetProperty("instance").GetValue(null);
            var format = (string)type.GetField("url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(instance);
            var url = string.Format(format, CommonMethods.FormatNumber(number));
            var md5 = CommonMethods.ToMd5(url);
            // The cache file goes under html in the base directory, in a subfolder named after the
            // first two characters of the URL's MD5; for a hash starting 3f, the path is
            // html/3f/<hash>.html.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "html", md5.Substring(0, 2), md5 + ".html");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var items = string.Concat(Enumerable.Range(1, 7).Select(i =>
                $"<li><img class=\"s-item__image-img\" alt=\"Pad {i}\" src=\"http://img/thumbs/{i}/s-l225.webp\"><span class=\"s-item__price\">${i}.00</span></li>"));
            File.WriteAllText(path, $"<html><h1 class=\"srp-controls__count-heading\">7 results</h1><ul class=\"srp-results srp-list clearfix\">{items}<li>no picture</li></ul></html>");

            var result = download.Search(number);

            Assert.Equal(5, result.Count);
            Assert.Equal("Pad 1", result[0].PartName);
            Assert.Equal("$1.00", result[0].Price);
            Assert.Equal("http://img/1/s-l500.jpg", result[0].BigPic);
            // From 0 marks a row found by this plug-in; in MainWindowTests, rows from the server
            // carry From 1.
            Assert.Equal(0, result[0].From);
        }

        [Fact]
        public void ImagesConvertToAndFromBytes()
        {
            var png = new Bitmap(8, 4);
            using (var ms = new MemoryStream())
            {
                png.Save(ms, ImageFormat.Png);
                // The 8 x 4 PNG goes to Base64 text and back, and its RawFormat must still map to
                // ImageFormat.Png.
                var image = ImageHelper.Base64ToImage(Convert.ToBase64String(ms.ToArray()));
                Assert.Equal(8, image.Width);
                Assert.Equal(ImageFormat.Png, ImageHelper.GetImageFormat(image.RawFormat));
                var bytes = ImageHelper.ImageToByteArray(image);
                Assert.Equal(4, Image.FromStream(new MemoryStream(bytes)).Height);
                // The array ends with the PNG's closing chunk, with no unused buffer behind it.
                Assert.Equal(new byte[] { 0xAE, 0x42, 0x60, 0x82 }, bytes.Skip(bytes.Length - 4));
            }
            // Text that isn't Base64 and a null image both give null instead of an exception, and
            // a format that GetImageFormat doesn't map, such as MemoryBmp, falls back to Jpeg.
            Assert.Null(ImageHelper.Base64ToImage("not base64"));
            Assert.Null(ImageHelper.ImageToByteArray(null));
            Assert.Equal(ImageFormat.Jpeg, ImageHelper.GetImageFormat(ImageFormat.MemoryBmp));
        }

        [Fact]
        public void EnumValuesCarryTheirDescriptions()
        {
            // The result is indexed by each member's integer value and holds its description;
            // OrderStatus has three entries, while FileTypes is expected to give none.
            var values = EnumHelper.GetEnumValues(typeof(OrderStatus));
            Assert.Equal("未支付", values[(int)OrderStatus.Unpaid]);
            Assert.Equal(3, values.Count);
            Assert.Empty(EnumHelper.GetEnumValues(typeof(FileTypes)));
        }
    }
}
