// Back-end server stand-in: the API calls — picture and SMS codes, members, settings, searches and orders (billing takes no payment).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace BackendServer
{
    public class Level { public int Id, Num, Limit, TotalLimit, PicLimit, PicTotalLimit; public string NameCN; public decimal Price; }

    public class Part { public int From; public string DataId, Number, RefNumber, PartName, Factory, Price, Make, Vehicle, Param, Remark, Pic, BigPic; }

    public class Member
    {
        public long UserId; public string Mobile, Salt, Hash; public int Level; public DateTime ExpireTime, Day;
        public int QueryCount, PicCount, TotalCount, PicTotalCount;
    }

    public class Order
    {
        public long Id, UserId; public string OrderNo, LevelName, PayText; public int LevelId, Month, Status; public decimal Money; public DateTime CreationTime;
    }

    public partial class Server
    {
        readonly List<Level> levels;
        readonly List<Part> parts;
        readonly List<Member> members;
        readonly List<Order> orders;
        readonly Dictionary<string, string> picCodes = new Dictionary<string, string>();
        readonly Dictionary<string, (string Code, DateTime Time)> smsCodes = new Dictionary<string, (string, DateTime)>();
        readonly Dictionary<string, (long UserId, DateTime Expire)> tokens = new Dictionary<string, (long, DateTime)>();
        readonly Random rnd = new Random();

        object Api(string p, Func<string, string> arg, HttpListenerRequest r)
        {
            int Int(string k) => int.TryParse(arg(k), out var n) ? n : 0;
            if (p.StartsWith("common/get") && p.EndsWith("url")) return Setting(p.Substring(10));
            if (p.StartsWith("services/app/setting/get") && p.EndsWith("async")) return Setting(p.Substring(24, p.Length - 29));
            switch (p)
            {
                case "services/app/verifycode/get": return NewPicCode();
                case "services/app/sms/getregistercode": return SendSms(arg("Mobile"), arg("Key"), arg("VerifyCode"), true);
                case "services/app/sms/get": return SendSms(arg("Mobile"), arg("Key"), arg("VerifyCode"), false);
                case "services/app/member/addmember": return AddMember(arg("Mobile"), arg("Password"), arg("SmsCode"));
                case "tokenauth/memberauthenticate": return Login(arg("Mobile"), arg("Password"));
                case "services/app/member/getgetmemberlevels": return levels;
                case "services/app/member/forgetpassword": return ForgetPassword(arg("Mobile"), arg("Password"), arg("SmsCode"));
                case "services/app/member/getmemberbyuserid":
                    var m = Auth(r);
                    if (arg("UserId") != m.UserId.ToString()) throw new ApiError("只能查看自己的会员信息");
                    return Info(m);
                case "services/app/datetime/getnow": return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                case "file/getfileinfo":
                    var f = FilePath(r.QueryString);
                    return f != null && File.Exists(f) ? new { IsExist = true, Crc32 = Crc32(f) } : new { IsExist = false, Crc32 = 0L };
                case "file/getfilesinfo": return FilesInfo(r.QueryString);
                case "services/app/number/search": return SearchNumber(Auth(r), arg("Number"), Int("DataFrom"));
                case "services/app/picsearch/search": return SearchPic(Auth(r), WebUtility.UrlDecode(arg("Number")));
                case "services/app/order/buy": return Buy(Auth(r), Int("LevelId"), Int("Month"));
                case "services/app/order/renew": return Renew(Auth(r), Int("Month"));
                case "services/app/order/riselevel": return Rise(Auth(r), Int("LevelId"), Int("Month"));
                case "services/app/order/getlist": return OrderList(Auth(r), arg("BeginTime"), Int("Limit"), Int("Status"));
                case "services/app/order/checkpay": return FindOrder(Auth(r), Int("Id"));
                case "test/order/markpaid": if (TestCalls) return MarkPaid(Int("Id")); break;
                case "test/verifycode/peek": if (TestCalls) return picCodes.TryGetValue(arg("Key") ?? "", out var pc) ? pc : null; break;
            }
            throw new ApiError("接口不存在", 404);
        }

        void Save()
        {
            File.WriteAllText(Path.Combine(stateDir, "members.json"), JsonConvert.SerializeObject(members, Formatting.Indented));
            File.WriteAllText(Path.Combine(stateDir, "orders.json"), JsonConvert.SerializeObject(orders, Formatting.Indented));
        }

        object NewPicCode()
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var code = new string(Enumerable.Range(0, 4).Select(_ => chars[rnd.Next(chars.Length)]).ToArray());
            var key = Guid.NewGuid().ToString("N");
            picCodes[key] = code;
            using (var bmp = new Bitmap(100, 40))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 18, FontStyle.Bold))
            {
                g.Clear(Color.FromArgb(235, 240, 230));
                for (int i = 0; i < 8; i++)
                    g.DrawLine(Pens.Silver, rnd.Next(100), rnd.Next(40), rnd.Next(100), rnd.Next(40));
                for (int i = 0; i < 4; i++)
                    g.DrawString(code[i].ToString(), font, Brushes.DarkBlue, 4 + i * 23, rnd.Next(2, 10));
                return new { Image = "data:image/jpeg;base64," + Convert.ToBase64String(Jpeg(bmp)), Md5Key = key };
            }
        }

        static string CheckMobile(string mobile) =>
            mobile != null && mobile.Length == 11 && mobile.StartsWith("1") && mobile.All(char.IsDigit) ? mobile : throw new ApiError("手机号码格式不正确");

        Member ByMobile(string mobile) => members.FirstOrDefault(x => x.Mobile == mobile);

        object SendSms(string mobile, string key, string picCode, bool register)
        {
            CheckMobile(mobile);
            var ok = key != null && picCodes.TryGetValue(key, out var code) && string.Equals(code, picCode?.Trim(), StringComparison.OrdinalIgnoreCase);
            if (key != null) picCodes.Remove(key);
            if (!ok) throw new ApiError("图片验证码错误，请重新输入");
            if (register && ByMobile(mobile) != null) throw new ApiError("该手机号已注册");
            if (!register && ByMobile(mobile) == null) throw new ApiError("该手机号未注册");
            var sms = rnd.Next(1000000).ToString("D6");
            smsCodes[mobile] = (sms, DateTime.Now);
            // The SMS gateway stand-in: the code goes to the console and to sms.txt in the state folder.
            Console.WriteLine($"[短信] {mobile} 验证码 {sms}");
            File.AppendAllText(Path.Combine(stateDir, "sms.txt"), $"{mobile} {sms}\n");
            return new { State = "ok" };
        }

        void CheckSms(string mobile, string code)
        {
            if (!smsCodes.TryGetValue(mobile, out var s) || s.Code != code?.Trim() || s.Time < DateTime.Now.AddMinutes(-10))
                throw new ApiError("短信验证码错误或已过期");
            smsCodes.Remove(mobile);
        }

        static string Hash(string password, string salt) =>
            Convert.ToBase64String(new Rfc2898DeriveBytes(password ?? "", Convert.FromBase64String(salt), 10000).GetBytes(32));

        void SetPassword(Member m, string password)
        {
            if (string.IsNullOrEmpty(password) || password.Length < 6) throw new ApiError("密码至少6位");
            var salt = new byte[16];
            using (var g = RandomNumberGenerator.Create()) g.GetBytes(salt);
            m.Salt = Convert.ToBase64String(salt);
            m.Hash = Hash(password, m.Salt);
        }

        object AddMember(string mobile, string password, string smsCode)
        {
            if (ByMobile(CheckMobile(mobile)) != null) throw new ApiError("该手机号已注册");
            var m = new Member { UserId = members.Count == 0 ? 10001 : members.Max(x => x.UserId) + 1, Mobile = mobile, Level = 1, ExpireTime = DateTime.Now };
            SetPassword(m, password);
            CheckSms(mobile, smsCode);
            members.Add(m);
            Save();
            return Info(m);
        }

        object Login(string mobile, string password)
        {
            var m = ByMobile(mobile);
            if (m == null || Hash(password, m.Salt) != m.Hash) throw new ApiError("手机号或密码错误");
            var token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            tokens[token] = (m.UserId, DateTime.Now.AddDays(1));
            return new { AccessToken = token, EncryptedAccessToken = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token)), ExpireInSeconds = 86400, m.UserId };
        }

        object ForgetPassword(string mobile, string password, string smsCode)
        {
            var m = ByMobile(mobile) ?? throw new ApiError("该手机号未注册");
            var n = new Member();
            SetPassword(n, password);
            if ((bool)settings["VerifyCodeSetting"]) CheckSms(mobile, smsCode);
            m.Salt = n.Salt;
            m.Hash = n.Hash;
            Save();
            return true;
        }

        // The signed-in member, brought up to date: a lapsed paid level falls back to level 1, counts restart each day.
        Member Auth(HttpListenerRequest r)
        {
            var h = r.Headers["Authorization"] ?? "";
            var token = h.StartsWith("Bearer ") ? h.Substring(7).Trim() : "";
            if (!tokens.TryGetValue(token, out var t) || t.Expire < DateTime.Now) throw new ApiError("未登录或登录已过期", 401);
            var m = members.First(x => x.UserId == t.UserId);
            if (m.Level > 1 && m.ExpireTime < DateTime.Now) m.Level = 1;
            if (m.Day != DateTime.Today) { m.Day = DateTime.Today; m.QueryCount = m.PicCount = 0; }
            return m;
        }

        Level LevelOf(int id) => levels.FirstOrDefault(l => l.Id == id) ?? throw new ApiError("会员等级不存在");

        int RemainingDay(Member m) => m.Level > 1 ? Math.Max(0, (int)(m.ExpireTime - DateTime.Now).TotalDays) : 0;

        decimal RemainingPrice(Member m) => Math.Round(LevelOf(m.Level).Price * RemainingDay(m) / 30, 2);

        object Info(Member m)
        {
            var l = LevelOf(m.Level);
            return new
            {
                m.UserId, m.Mobile, m.Level, m.ExpireTime, m.QueryCount, QueryLimit = l.Limit,
                RemainingDay = RemainingDay(m), RemainingPrice = RemainingPrice(m), HasMaxLevel = l == levels.Last()
            };
        }

        object SearchNumber(Member m, string number, int dataFrom)
        {
            var n = Fmt(number);
            if (n == "") throw new ApiError("请输入配件编号");
            var l = LevelOf(m.Level);
            if (m.QueryCount >= l.Limit || (l.TotalLimit > 0 && m.TotalCount >= l.TotalLimit))
                throw new ApiError($"今日查询次数已达上限（{l.Limit}次/天），请明天再查或升级会员");
            m.QueryCount++;
            m.TotalCount++;
            Save();
            return Matching(n).Where(x => x.From == dataFrom).ToList();
        }

        IEnumerable<Part> Matching(string n) =>
            parts.Where(x => Fmt(x.Number) == n || (x.RefNumber ?? "").Split(',').Any(f => Fmt(f) == n));

        object SearchPic(Member m, string number)
        {
            var l = LevelOf(m.Level);
            if ((l.PicLimit > 0 && m.PicCount >= l.PicLimit) || (l.PicTotalLimit > 0 && m.PicTotalCount >= l.PicTotalLimit))
                throw new ApiError($"今日图片查询次数已达上限（{l.PicLimit}次/天），请明天再查或升级会员");
            m.PicCount++;
            m.PicTotalCount++;
            Save();
            return Matching(Fmt(number)).Select(x => new { x.Pic, x.BigPic }).ToList();
        }

        Order NewOrder(Member m, int levelId, int month, decimal credit)
        {
            var l = LevelOf(levelId);
            if (l.Price == 0) throw new ApiError("注册会员免费，无需购买");
            if (month < 1) throw new ApiError("请选择购买时长");
            var money = l.Price * month - credit;
            if (money <= 0) throw new ApiError("当前余额已够抵扣，请选择更长的时长");
            var id = orders.Count == 0 ? 1 : orders.Max(x => x.Id) + 1;
            var o = new Order
            {
                Id = id, UserId = m.UserId, OrderNo = DateTime.Now.ToString("yyyyMMddHHmmss") + id.ToString("D4"), LevelId = l.Id, LevelName = l.NameCN,
                Month = month, Money = money, Status = 1, CreationTime = DateTime.Now, PayText = (string)settings["PayText"]
            };
            orders.Add(o);
            Save();
            return o;
        }

        object Buy(Member m, int levelId, int month) =>
            levelId < m.Level ? throw new ApiError("你目前的会员级别更高，不能购买低级别会员") : NewOrder(m, levelId, month, 0);

        object Renew(Member m, int month) =>
            m.Level == 1 ? throw new ApiError("注册会员无需续费") : NewOrder(m, m.Level, month, 0);

        object Rise(Member m, int levelId, int month) =>
            levelId <= m.Level ? throw new ApiError("只能升级到更高的会员级别") : NewOrder(m, levelId, month, RemainingPrice(m));

        object OrderList(Member m, string beginTime, int limit, int status)
        {
            var begin = DateTime.TryParse(beginTime, out var b) ? b : DateTime.MinValue;
            var list = orders.Where(o => o.UserId == m.UserId && o.CreationTime >= begin && (status == 0 || o.Status == status)).OrderByDescending(o => o.Id);
            return (limit > 0 ? list.Take(limit) : list).ToList();
        }

        Order FindOrder(Member m, long id) => orders.FirstOrDefault(o => o.Id == id && o.UserId == m.UserId) ?? throw new ApiError("订单不存在");

        // Test-only: marks an order paid and applies its level and months (10 months count as 12).
        object MarkPaid(long id)
        {
            var o = orders.FirstOrDefault(x => x.Id == id) ?? throw new ApiError("订单不存在");
            if (o.Status == 1)
            {
                var m = members.First(x => x.UserId == o.UserId);
                var from = m.Level > 1 && m.ExpireTime > DateTime.Now ? m.ExpireTime : DateTime.Now;
                m.Level = o.LevelId;
                m.ExpireTime = from.AddMonths(o.Month == 10 ? 12 : o.Month);
                o.Status = 2;
                Save();
            }
            return o;
        }
    }
}
