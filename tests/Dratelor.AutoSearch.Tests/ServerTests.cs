// Tests of the client's HTTP calls (HttpApis, HttpHelper) and the net-data plug-in against the back-end server stand-in, run in-process.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dratelor.AutoSearch.Common;
using Dratelor.AutoSearch.DataEngine;
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Xunit;

namespace Dratelor.AutoSearch.Tests
{
    /// <summary>
    /// One instance is shared by every test in a class that takes it through IClassFixture: it
    /// starts the server on a free loopback port with a fresh state folder and removes both when
    /// the class finishes.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly BackendServer.Server Server;
        /// <summary>
        /// Data sits under the test output folder and persists between runs, while State is a new
        /// temporary folder for each fixture, so tests that add files to Data remove them
        /// themselves.
        /// </summary>
        public readonly string Host, State, Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        public ServerFixture()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // server can bind that port number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            State = Path.Combine(Path.GetTempPath(), "server-test-" + Guid.NewGuid().ToString("N"));
            // The tests call paths under test/ (peeking a picture code, marking an order paid),
            // and testCalls: true is passed along with the port and the two folders.
            Server = BackendServer.Server.Start(port, Data, State, testCalls: true);
            // Host ends with a slash because the helpers join it with relative paths such as
            // "Common/GetHelpUrl", and the help URL check expects Host + "page/help".
            Host = $"http://127.0.0.1:{port}/";
        }

        public void Dispose()
        {
            Server.Stop();
            // Recursive delete also removes sms.txt and the "down" folder the download test writes
            // into State.
            Directory.Delete(State, true);
        }
    }

    public class ServerTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit builds a new ServerTests per test, but this fixture and its server are the same
        /// for the whole class.
        /// </summary>
        readonly ServerFixture f;
        static readonly Random rnd = new Random();

        public ServerTests(ServerFixture f)
        {
            this.f = f;
            // Global.ApiHost and Global.token are static; clearing the token keeps a sign-in from
            // an earlier test from carrying over.
            Global.ApiHost = f.Host;
            Global.token = null;
        }

        /// <summary>
        /// rnd.Next(100000000) gives 0 to 99,999,999 and "D8" pads it to eight digits, so 42
        /// becomes "13900000042"; a fresh number per test keeps the shared server from answering
        /// "already registered".
        /// </summary>
        static string NewMobile() => "139" + rnd.Next(100000000).ToString("D8");

        // Picture code (read through the test-only call), then the SMS code from the state folder's sms.txt.
        string SmsCode(string mobile, bool register)
        {
            var v = CommonApis.GetVerifyCode();
            // The test-only call returns the picture code stored for this key, standing in for a
            // person reading the image.
            var code = HttpHelper.Get<string>("test/VerifyCode/Peek?Key=" + v.Md5Key);
            // The register route sends the code lowercased, the other route sends it as read.
            var res = register ? CommonApis.GetSmsCodeForRegister(mobile, v.Md5Key, code.ToLower()) : CommonApis.GetSmsCode(mobile, v.Md5Key, code);
            Assert.Equal("ok", res.State);
            // sms.txt holds lines of "mobile code"; the last line for this mobile is the newest
            // code, and the trailing space in the match keeps a longer number from matching.
            return File.ReadAllLines(Path.Combine(f.State, "sms.txt")).Last(x => x.StartsWith(mobile + " ")).Split(' ')[1];
        }

        MemberInfo SignUp(string mobile, string password = "secret1")
        {
            // SmsCode runs inside the initializer, so the SMS request is made before Register is
            // called.
            var m = MemberApis.Register(new RegisterDto { Mobile = mobile, Password = password, SmsCode = SmsCode(mobile, true) });
            // Signing in stores the token in Global so later calls in the test are authenticated;
            // the member returned comes from Register.
            Global.token = MemberApis.Login(new LoginInput { Mobile = mobile, Password = password }).AccessToken;
            return m;
        }

        [Fact]
        public void HttpHelper_ReadsEnvelopeAndRaisesErrors()
        {
            // Get<T> unwraps the server's envelope into the result type, here a URL built from
            // Host.
            Assert.Equal(f.Host + "page/help", HttpHelper.Get<string>("Common/GetHelpUrl"));
            Assert.True(HttpHelper.Get<bool>("services/app/Setting/GetVerifyCodeSettingAsync"));
            // A mobile that was never registered makes the server return an error in the envelope,
            // surfaced as HttpErrorException with the server's message.
            var e = Assert.Throws<HttpErrorException>(() => MemberApis.Login(new LoginInput { Mobile = NewMobile(), Password = "x" }));
            Assert.Equal("手机号或密码错误", e.Message);
            // Without a token the server answers 401, and an unknown path 404: both non-200.
            Assert.Throws<WebException>(() => NumberApis.Search("04152-YZZA1", 1));
            Assert.Throws<WebException>(() => HttpHelper.Get<string>("/services/app/Nothing/Here"));
        }

        [Fact]
        public void CommonApis_VerifyCodeAndSms()
        {
            var v = CommonApis.GetVerifyCode();
            // Substring(23) drops the first 23 characters of Image, leaving the base64 part, which
            // decodes to a picture 100 pixels wide.
            using (var img = ImageHelper.Base64ToImage(v.Image.Substring(23)))
                Assert.Equal(100, img.Width);
            var mobile = NewMobile();
            // "????" is a wrong picture code, refused before any SMS is sent.
            Assert.Equal("图片验证码错误，请重新输入", Assert.Throws<HttpErrorException>(() => CommonApis.GetSmsCodeForRegister(mobile, v.Md5Key, "????")).Message);
            Assert.Throws<HttpErrorException>(() => SmsCode(mobile, false)); // not registered
            // A fresh mobile passes the register route, and the code written to sms.txt has six
            // digits.
            Assert.Matches(@"^\d{6}$", SmsCode(mobile, true));
        }

        [Fact]
        public void MemberApis_RegisterLoginGetMemberAndForgetPassword()
        {
            var mobile = NewMobile();
            // "000000x" cannot match the SMS code, so the refusal message names the SMS code.
            Assert.Contains("短信验证码", Assert.Throws<HttpErrorException>(() =>
                MemberApis.Register(new RegisterDto { Mobile = mobile, Password = "secret1", SmsCode = "000000x" })).Message);
            var m = SignUp(mobile);
            // A new member starts at level 1 with a daily query limit of 5, and level 1 is priced
            // 0.
            Assert.Equal(1, m.Level);
            // Once the mobile is registered, the register route for an SMS code is refused.
            Assert.Contains("已注册", Assert.Throws<HttpErrorException>(() => SmsCode(mobile, true)).Message);
            var got = MemberApis.GetMemberByUserId(m.UserId);
            Assert.Equal(mobile, got.Mobile);
            Assert.Equal(5, got.QueryLimit);
            Assert.Equal(0, MemberApis.GetLevels().Single(l => l.Id == 1).Price);

            // The password reset uses the non-register SMS route, which works now that the mobile
            // exists.
            Assert.True(MemberApis.ForgetPassword(new ForgetPasswordInput { Mobile = mobile, Password = "newpass", SmsCode = SmsCode(mobile, false) }));
            // After the reset the old password is refused and the new one signs in the same
            // UserId.
            Assert.Throws<HttpErrorException>(() => MemberApis.Login(new LoginInput { Mobile = mobile, Password = "secret1" }));
            Assert.Equal(m.UserId, MemberApis.Login(new LoginInput { Mobile = mobile, Password = "newpass" }).UserId);
        }

        [Fact]
        public void SettingAndCommonApis_AnswerFromSettings()
        {
            Assert.True(SettingApi.GetVerifyCodeSetting());
            Assert.False(string.IsNullOrEmpty(SettingApi.GetAdText()));
            // WebClient is set to UTF-8 so the downloaded page text is decoded as UTF-8; each
            // settings URL must serve a page holding an h1 heading.
            using (var web = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                foreach (var url in new[] { SettingApi.GetAdUrlSetting(), CommonApis.GetHelpUrl(), CommonApis.GetAboutUrl(), CommonApis.GetUpgradeUrl() })
                    Assert.Contains("<h1>", web.DownloadString(url));
            // Server time must be within five seconds of local time either way.
            Assert.InRange((DateTimeApis.GetDateTime() - DateTime.Now).TotalSeconds, -5, 5);
        }

        [Fact]
        public async Task FileApis_InfoListAndDownload()
        {
            // Files are placed in the server's shared data folder and removed in the finally
            // block, since Data outlives the fixture.
            var common = Path.Combine(f.Data, "files", "Common");
            var till = Path.Combine(f.Data, "files", "Till");
            Directory.CreateDirectory(Path.Combine(common, "files"));
            File.WriteAllText(Path.Combine(common, "files", "app.txt"), "update " + Guid.NewGuid());
            File.WriteAllText(Path.Combine(till, "plugin.txt"), "plug-in");
            try
            {
                // The path uses a backslash separator, with the folder below Common.
                var info = FileApis.GetFileInfo(FileTypes.Common, "files\\app.txt");
                Assert.True(info.IsExist);
                Assert.Equal(Crc32Helper.GetCrc(Path.Combine(common, "files", "app.txt")), info.Crc32);
                Assert.False(FileApis.GetFileInfo(FileTypes.Common, "files.ini").IsExist);
                // A path climbing out of the Common folder with ..\.. is reported as not existing.
                Assert.False(FileApis.GetFileInfo(FileTypes.Common, "..\\..\\settings.json").IsExist);
                var list = FileApis.GetFilesInfo(FileTypes.Till);
                // List entries carry paths relative to the Till folder, and their CRC must match
                // the file on disk.
                Assert.Equal(Crc32Helper.GetCrc(Path.Combine(till, "plugin.txt")), list.Single(x => x.Path == "plugin.txt").Crc);

                var to = Path.Combine(f.State, "down", "app.txt");
                Exception error = null;
                // DownloadFile takes a progress callback and a completion callback; the completion
                // one stores any error, and awaiting Download leaves the file at the target under
                // State.
                await FileApis.DownloadFile(p => { }, c => error = c.Error).Download(FileTypes.Common, "files\\app.txt", to);
                Assert.Null(error);
                Assert.Equal(File.ReadAllText(Path.Combine(common, "files", "app.txt")), File.ReadAllText(to));
            }
            finally
            {
                Directory.Delete(Path.Combine(common, "files"), true);
                File.Delete(Path.Combine(till, "plugin.txt"));
            }
        }

        [Fact]
        public void NumberApis_SearchAndDailyLimit()
        {
            var m = SignUp(NewMobile());
            // Lower case and a space in place of the dash still find "04152-YZZA1" plus a related
            // number, both from source 1.
            var res = NumberApis.Search("04152 yzza1", 1);
            Assert.Equal(new[] { "04152-YZZA1", "0 986 452 041" }, res.Select(x => x.Number));
            Assert.All(res, x => Assert.Equal(1, x.From));
            // The second argument picks the source; source 2 answers with the single record P2001.
            Assert.Equal("P2001", NumberApis.Search("04152-YZZA1", 2).Single().DataId);
            // "8k0698151g" is answered with the number "8K0 698 151 A", whose last letter differs
            // from the query.
            Assert.Equal("8K0 698 151 A", NumberApis.Search("8k0698151g", 1).Single().Number);
            Assert.Empty(NumberApis.Search("NOPE12345", 1));
            // Four searches were made (including the empty one), so QueryCount is 4 out of the
            // limit of 5.
            Assert.Equal(4, MemberApis.GetMemberByUserId(m.UserId).QueryCount);
            NumberApis.Search("58101-2SA70", 1);
            // The fifth search reaches the limit, the sixth is refused with the limit message, and
            // the refusal is not counted, leaving 5.
            Assert.Contains("上限", Assert.Throws<HttpErrorException>(() => NumberApis.Search("58101-2SA70", 1)).Message);
            Assert.Equal(5, MemberApis.GetMemberByUserId(m.UserId).QueryCount);
        }

        [Fact]
        public void PicSearchApis_ReturnsDrawnPictures()
        {
            SignUp(NewMobile());
            // One picture matches, and its BigPic URL serves an image 500 pixels wide.
            var pics = PicSearchApis.Search("17220-R6A-J00");
            Assert.Single(pics);
            using (var web = new WebClient())
            using (var img = System.Drawing.Image.FromStream(new MemoryStream(web.DownloadData(pics[0].BigPic))))
                Assert.Equal(500, img.Width);
            Assert.Empty(PicSearchApis.Search("NOPE 1234"));
        }

        [Fact]
        public void OrderApis_BuyPayRenewRise()
        {
            var m = SignUp(NewMobile());
            // A fresh level-1 member has nothing the renew call accepts.
            Assert.Throws<HttpErrorException>(() => OrderApis.Renew(new ReNewInput { Month = 1 }));
            // Level 2 costs 39.8 a month, so 10 months is 398, and the order starts unpaid.
            var o = OrderApis.Buy(new OrderBuyInput { LevelId = 2, Month = 10 });
            Assert.Equal(398m, o.Money);
            Assert.Equal(OrderStatus.Unpaid, o.Status);
            Assert.Equal(OrderStatus.Unpaid, OrderApis.CheckPay(new OrderCheckInput { Id = o.Id }).Status);

            // The test-only call marks the order paid as a payment service would.
            HttpHelper.Post<string>("/test/Order/MarkPaid?Id=" + o.Id, new { });
            Assert.Equal(OrderStatus.Paid, OrderApis.CheckPay(new OrderCheckInput { Id = o.Id }).Status);
            var paid = MemberApis.GetMemberByUserId(m.UserId);
            Assert.Equal(2, paid.Level);
            // Expiry is checked against about twelve months from now, between five minutes before
            // and one minute after.
            Assert.InRange((paid.ExpireTime - DateTime.Now.AddMonths(12)).TotalMinutes, -5, 1);
            // RemainingPrice is 39.8 per 30 days of what is left, rounded to cents; with 365 days
            // left, 39.8 × 365 / 30 = 484.2333 becomes 484.23.
            Assert.Equal(Math.Round(39.8m * paid.RemainingDay / 30, 2), paid.RemainingPrice);

            // A member at level 2 cannot buy level 1.
            Assert.Contains("不能购买", Assert.Throws<HttpErrorException>(() => OrderApis.Buy(new OrderBuyInput { LevelId = 1, Month = 1 })).Message);
            // Renewing 3 months at 39.8 gives 119.4.
            Assert.Equal(119.4m, OrderApis.Renew(new ReNewInput { Month = 3 }).Money);
            // Rising to the level already held is refused.
            Assert.Throws<HttpErrorException>(() => OrderApis.Rise(new RiseLevelInput { LevelId = 2, Month = 1 }));
            var rise = OrderApis.Rise(new RiseLevelInput { LevelId = 4, Month = 30 });
            // Rising to level 4 for 30 months costs 99.8 × 30 = 2994 less the value left on level
            // 2.
            Assert.Equal(99.8m * 30 - paid.RemainingPrice, rise.Money);

            var all = OrderApis.GetOrderList(new GetOrderInput());
            // Orders come newest first: the rise, the renewal just before it (rise.Id - 1), then
            // the paid purchase; the refused calls added no orders.
            Assert.Equal(new[] { rise.Id, rise.Id - 1, o.Id }, all.Select(x => x.Id));
            Assert.Equal(o.Id, OrderApis.GetOrderList(new GetOrderInput { Status = OrderStatus.Paid }).Single().Id);
            Assert.Single(OrderApis.GetOrderList(new GetOrderInput { BeginTime = DateTime.Today, Limit = 1 }));
        }

        [Fact]
        public void NetDataDownload_SearchesMarketplacePage()
        {
            var url = f.Host + "sch/i.html?_nkw={0}&_sacat=6000";
            // Reflection sets the private url field of the shared EbayNetDataDownload.instance to
            // the local server, with {0} taking the searched number.
            typeof(EbayNetDataDownload).GetField("url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(EbayNetDataDownload.instance, url);
            var cache = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "html");
            var plugin = new NetDataDownload();

            var res = plugin.Search("lr-011279");
            Assert.Equal(5, res.Count);
            Assert.Equal("Land Rover Oil Filter LR011279", res[0].PartName);
            Assert.Equal("$12.99", res[0].Price);
            Assert.EndsWith("/s-l500.jpg", res[0].BigPic);
            // The page is fetched for the number with its dash removed and letters in upper case,
            // and the cache file lives at html/<first two characters of the MD5>/<MD5>.html.
            var md5 = CommonMethods.ToMd5(string.Format(url, "LR011279"));
            Assert.Contains("srp-results", File.ReadAllText(Path.Combine(cache, md5.Substring(0, 2), md5 + ".html")));
            // Searching the already normalised number gives the same five results.
            Assert.Equal(5, plugin.Search("LR011279").Count);

            Assert.Single(plugin.Search("1K0 698 151"));
            // With no match the plug-in returns null rather than an empty list, and "12345" also
            // gives null.
            Assert.Null(plugin.Search("ZZ99999"));
            Assert.Null(plugin.Search("12345"));
        }
    }
}
