// Back-end server stand-in: HTTP host, routing and envelope, pages, drawn pictures, files and the marketplace page.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackendServer
{
    public class ApiError : Exception
    {
        public readonly int Status;
        public ApiError(string message, int status = 200) : base(message) { Status = status; }
    }

    public partial class Server
    {
        readonly HttpListener listener = new HttpListener();
        readonly ManualResetEvent stopping = new ManualResetEvent(false);
        Thread accepting;
        readonly string dataDir, stateDir, baseUrl;
        readonly JObject settings;
        readonly List<(string Id, string Number, string Title, string Price)> market;
        // Enables the test-only calls under /test/: marking an order paid, reading a picture code.
        public bool TestCalls;

        public static void Main(string[] args)
        {
            var a = args.Where(x => !x.StartsWith("--")).ToArray();
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var s = Start(a.Length > 0 ? int.Parse(a[0]) : 5080, a.Length > 1 ? a[1] : Path.Combine(dir, "data"),
                a.Length > 2 ? a[2] : Path.Combine(dir, "state"), args.Contains("--test"));
            Console.WriteLine("后台替代服务已启动: " + s.baseUrl + (s.TestCalls ? " (测试调用已开启)" : ""));
            Thread.Sleep(Timeout.Infinite);
        }

        public static Server Start(int port, string dataDir, string stateDir, bool testCalls = false)
        {
            var s = new Server(port, dataDir, stateDir) { TestCalls = testCalls };
            s.listener.Prefixes.Add(s.baseUrl);
            s.listener.Start();
            s.accepting = new Thread(() =>
            {
                // Mono's HttpListener.Close neither ends IsListening nor always wakes a waiting GetContext,
                // so the loop waits on the next request or on Stop, whichever comes first.
                while (true)
                {
                    try
                    {
                        var r = s.listener.BeginGetContext(null, null);
                        if (WaitHandle.WaitAny(new[] { r.AsyncWaitHandle, s.stopping }) == 1) return;
                        var c = s.listener.EndGetContext(r);
                        ThreadPool.QueueUserWorkItem(_ => s.Handle(c));
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true };
            s.accepting.Start();
            return s;
        }

        // Ends the accepting thread before closing, so that no thread of the server runs on after it.
        public void Stop()
        {
            stopping.Set();
            accepting.Join();
            listener.Close();
        }

        Server(int port, string dataDir, string stateDir)
        {
            this.dataDir = dataDir;
            this.stateDir = stateDir;
            baseUrl = $"http://127.0.0.1:{port}/";
            Directory.CreateDirectory(stateDir);
            foreach (var t in FileTypes) Directory.CreateDirectory(Path.Combine(dataDir, "files", t));
            settings = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "settings.json")));
            levels = Load<List<Level>>(Path.Combine(dataDir, "levels.json")).OrderBy(l => l.Num).ToList();
            parts = Load<List<Part>>(Path.Combine(dataDir, "parts.json"));
            foreach (var p in parts) { p.Pic = PicUrl(p.DataId, false); p.BigPic = PicUrl(p.DataId, true); }
            market = Load<Dictionary<string, string[]>>(Path.Combine(dataDir, "market.json"))
                .SelectMany(e => e.Value.Select((v, i) => (e.Key + "-" + (i + 1), e.Key, v.Split('|')[0], v.Split('|')[1]))).ToList();
            members = Load<List<Member>>(Path.Combine(stateDir, "members.json")) ?? new List<Member>();
            orders = Load<List<Order>>(Path.Combine(stateDir, "orders.json")) ?? new List<Order>();
        }

        static T Load<T>(string file) => File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file)) : default(T);

        void Handle(HttpListenerContext c)
        {
            var path = Regex.Replace(c.Request.Url.AbsolutePath, "/+", "/").Trim('/');
            var p = path.ToLowerInvariant();
            var q = c.Request.QueryString;
            try
            {
                if (p.StartsWith("page/"))
                    Send(c, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(Page(p.Substring(5))));
                else if (p.StartsWith("pic/"))
                    Send(c, 200, "image/jpeg", Picture(path));
                else if (p == "sch/i.html")
                    Send(c, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(MarketPage(q["_nkw"])));
                else if (p == "file/downloadfile")
                {
                    var f = FilePath(q);
                    if (f == null || !File.Exists(f)) throw new ApiError("文件不存在", 404);
                    Send(c, 200, "application/octet-stream", File.ReadAllBytes(f));
                }
                else
                {
                    var text = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    var body = text.Trim().StartsWith("{") ? JObject.Parse(text) : new JObject();
                    object result;
                    lock (this) result = Api(p, k => q[k] ?? body.GetValue(k, StringComparison.OrdinalIgnoreCase)?.ToString(), c.Request);
                    Reply(c, 200, result, null);
                }
            }
            catch (ApiError e) { Reply(c, e.Status, null, e.Message); }
            catch (Exception e) { Console.WriteLine(e); Reply(c, 500, null, "服务器内部错误：" + e.Message); }
        }

        void Reply(HttpListenerContext c, int status, object result, string error)
        {
            var json = JsonConvert.SerializeObject(new { result, success = error == null, error = error == null ? null : new { code = status == 200 ? 0 : status, message = error, details = (string)null } });
            Send(c, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json));
        }

        static void Send(HttpListenerContext c, int status, string type, byte[] bytes)
        {
            try
            {
                c.Response.StatusCode = status;
                c.Response.ContentType = type;
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception) { }
        }

        JToken Setting(string key)
        {
            var v = settings.GetValue(key, StringComparison.OrdinalIgnoreCase) ?? throw new ApiError("接口不存在", 404);
            return key.EndsWith("url") && !v.ToString().StartsWith("http") ? baseUrl + v : v;
        }

        string Page(string name)
        {
            var html = settings["Pages"][name] ?? throw new ApiError("页面不存在", 404);
            return $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{name}</title></head><body>{html}</body></html>";
        }

        string PicUrl(string id, bool big, bool thumbs = false) => $"{baseUrl}pic/{(thumbs ? "thumbs/" : "")}{id}/s-l{(big ? 500 : 225)}.jpg";

        // pic/[thumbs/]{id}/s-l{size}.jpg: the part or item name and number drawn on a colour of its own.
        byte[] Picture(string path)
        {
            var seg = path.Split('/').Skip(1).Where(s => s != "thumbs").ToArray();
            var id = seg[0];
            var part = parts.FirstOrDefault(x => x.DataId.Equals(id, StringComparison.OrdinalIgnoreCase));
            var item = market.FirstOrDefault(x => x.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            var text = part != null ? part.PartName + "\n" + part.Number : item.Id != null ? item.Title + "\n" + item.Number : throw new ApiError("图片不存在", 404);
            var w = seg.Last().Contains("500") ? 500 : 225;
            var h = (uint)id.ToUpperInvariant().GetHashCode();
            using (var bmp = new Bitmap(w, w * 3 / 4))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, w / 18f))
            {
                g.Clear(Color.FromArgb(60 + (int)(h % 140), 60 + (int)(h / 140 % 140), 60 + (int)(h / 19600 % 140)));
                g.DrawString(text, font, Brushes.White, new RectangleF(8, 8, w - 16, w * 3 / 4 - 16),
                    new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                return Jpeg(bmp);
            }
        }

        static byte[] Jpeg(Bitmap bmp)
        {
            using (var ms = new MemoryStream()) { bmp.Save(ms, ImageFormat.Jpeg); return ms.ToArray(); }
        }

        // The marketplace results page, in the markup EbayNetDataDownload parses.
        string MarketPage(string query)
        {
            var n = Fmt(query);
            var items = market.Where(x => x.Number == n).ToList();
            var sb = new StringBuilder($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(query)} | Auto Parts</title></head><body>\n");
            sb.Append($"<h1 class=\"srp-controls__count-heading\"><span class=\"BOLD\">{items.Count}</span> results for <span class=\"BOLD\">{WebUtility.HtmlEncode(query)}</span></h1>\n");
            sb.Append("<ul class=\"srp-results srp-list clearfix\">\n");
            foreach (var x in items)
                sb.Append($"<li class=\"s-item\"><div class=\"s-item__image\"><img class=\"s-item__image-img\" alt=\"{WebUtility.HtmlEncode(x.Title)}\" src=\"{PicUrl(x.Id, false, true)}\"></div>" +
                          $"<div class=\"s-item__info\"><span class=\"s-item__title\">{WebUtility.HtmlEncode(x.Title)}</span><span class=\"s-item__price\">{x.Price}</span></div></li>\n");
            return sb.Append("</ul></body></html>").ToString();
        }

        static readonly string[] FileTypes = { "Common", "Till" };

        string FileRoot(NameValueCollection q) => Path.GetFullPath(Path.Combine(dataDir, "files", FileTypes[int.Parse(q["FileType"])]));

        // A file of the type's folder; null for a path leading outside it.
        string FilePath(NameValueCollection q)
        {
            var root = FileRoot(q);
            var full = Path.GetFullPath(Path.Combine(root, (q["Path"] ?? "").Replace('\\', '/').TrimStart('/')));
            return full.StartsWith(root + Path.DirectorySeparatorChar) ? full : null;
        }

        static long Crc32(string file)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in File.ReadAllBytes(file))
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        object FilesInfo(NameValueCollection q)
        {
            var root = FileRoot(q);
            return Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(f => new { Path = f.Substring(root.Length + 1), Crc = Crc32(f) }).ToList();
        }

        static string Fmt(string number) => Regex.Replace(number ?? "", "[^0-9A-Za-z]", "").ToUpperInvariant();
    }
}
