// Stand-in for the vendor web service (not the real service). An HttpListener on 127.0.0.1 that
// answers the endpoints the client calls, by the path of their URL (the client's ServiceUrl setting
// sends every request here). Each reply is computed from the request and the data files in data/
// beside the program: users.txt (phone;MD5 of the password;uuid;points), history.txt (points
// history), notices.txt, ads.txt and banners.txt (an address starting with "/" is on the stand-in
// itself; it serves the .png pictures in data/), web.html, devices.txt, firmware.txt (the firmware
// and package files in files/). A code request makes a verification code for an account that is not
// registered and prints it on the console ("code for <account>: <code>"); register needs that code.
// Membership answers unpaid, a download marked as bought answers unpaid until a test calls
// /test/paid, and device activation and licence requests always refuse.
// Start: mono ServiceStub.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceStub
{
    class Request
    {
        public string Path, Body, Token, BaseUrl;
        public JObject Json;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public string this[string key] => Json?[key]?.ToString() ?? (Query.ContainsKey(key) ? Query[key] : null);
    }

    class Firmware
    {
        public string Kind, Lang, Version, File;
        public bool Bought;
        public byte[] Data => System.IO.File.ReadAllBytes(Program.DataPath("files", File));
        public string Md5 => Program.Md5(Data);
    }

    static class Program
    {
        static readonly string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        static readonly HashSet<string> paid = new HashSet<string>();
        static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        static readonly Random random = new Random();
        static List<string[]> users;

        public static string DataPath(params string[] parts) => Path.Combine(new[] { dataDir }.Concat(parts).ToArray());

        static List<string[]> Rows(string file) => File.ReadAllLines(DataPath(file), Encoding.UTF8)
            .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split(';')).ToList();

        static IEnumerable<Firmware> AllFirmwares() => Rows("firmware.txt")
            .Select(r => new Firmware { Kind = r[0], Lang = r[1], Version = r[2], File = r[3], Bought = r[4] == "1" });

        static List<Firmware> Firmwares(string kind, string lang = null) => AllFirmwares()
            .Where(f => f.Kind == kind && (lang == null || f.Lang == "*" || f.Lang == lang))
            .OrderBy(f => double.Parse(f.Version, System.Globalization.CultureInfo.InvariantCulture)).ToList();

        static bool Newer(Firmware f, string version) =>
            !double.TryParse(version, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v)
            || double.Parse(f.Version, System.Globalization.CultureInfo.InvariantCulture) > v;

        public static string Md5(byte[] data) => string.Concat(MD5.Create().ComputeHash(data).Select(b => b.ToString("X2")));

        static string Reply(int status, int code, object content, string msg = "") =>
            JsonConvert.SerializeObject(new { status, error_code = code, error_msg = msg, contentData = content });

        static string[] UserByToken(Request r)
        {
            string phone;
            return r.Token != null && tokens.TryGetValue(r.Token, out phone) ? users.FirstOrDefault(u => u[0] == phone) : null;
        }

        static string[] Notice(string lang) => Rows("notices.txt").FirstOrDefault(n => n[0] == lang) ?? Rows("notices.txt").FirstOrDefault(n => n[0] == "*");

        static string NoticeReply(string lang)
        {
            string[] n = Notice(lang);
            return n == null ? Reply(1, 0, null) : Reply(1, 0, new { PCNotice = n[1], PCNoticex = n[2] });
        }

        static string Login(Request r)
        {
            string[] u = users.FirstOrDefault(x => x[0] == r["jmdphone"]);
            if (u == null)
                return Reply(1, 1211, null, "no such user");
            if (!string.Equals(u[1], r["jmdpass"], StringComparison.OrdinalIgnoreCase))
                return Reply(1, 1212, null, "wrong password");
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = u[0];
            return Reply(1, 1201, new { uuid = u[2], jmdtoken = token, isRegistration = 0, rTiem = "", isLocksmithRegistration = 0, contentData = "" });
        }

        static string Code(Request r)
        {
            // The register form sends the phone or mail under 7262 (HandyIIRegisterEn.GetCode).
            string account = r["7262"];
            if (string.IsNullOrEmpty(account))
                return Reply(1, 110, null, "missing field");
            if (users.Any(u => u[0] == account))
                return Reply(1, 4424, null, "already registered");
            codes[account] = random.Next(100000, 1000000).ToString();
            Console.WriteLine("code for " + account + ": " + codes[account]);
            return Reply(1, 4420, null);
        }

        static string Register(Request r)
        {
            // The register form sends its fields under the keys of the hidden-string stand-in:
            // 5750 is the phone, 5770 the MD5 of the password and 7358 the code
            // (HandyIIRegisterEn.Register).
            if (string.IsNullOrEmpty(r["5750"]) || string.IsNullOrEmpty(r["5770"]))
                return Reply(1, 110, null, "missing field");
            string code;
            if (!codes.TryGetValue(r["5750"], out code) || code != r["7358"])
                return Reply(1, 1110, null, "wrong code");
            if (users.Any(u => u[0] == r["5750"]))
                return Reply(1, 1102, null, "user exists");
            users.Add(new[] { r["5750"], r["5770"], Guid.NewGuid().ToString("N"), "0" });
            return Reply(1, 1101, null);
        }

        static string ChangePassword(Request r)
        {
            string[] u = users.FirstOrDefault(x => x[0] == r["userCode"]);
            if (u == null)
                return Reply(1, 1211, null, "no such user");
            if (!string.Equals(u[1], r["oldPassword"], StringComparison.OrdinalIgnoreCase))
                return Reply(1, 1212, null, "wrong password");
            u[1] = r["newPassword"];
            return Reply(1, 1214, null);
        }

        static string Points(Request r)
        {
            string[] u = UserByToken(r);
            return u == null ? Reply(1, 1112, null, "token error") : Reply(1, 9099, u[3]);
        }

        static string PointsHistory(Request r)
        {
            string[] u = users.FirstOrDefault(x => x[2] == r["id"]);
            var rows = u == null ? null : Rows("history.txt").Where(h => h[0] == u[2]).Select(h => new { time = h[1], score = h[2], remark = h[3] }).ToList();
            return u == null ? Reply(1, 1211, null, "no such user") : Reply(1, 0, new { data = rows });
        }

        static string DeviceLookup(Request r)
        {
            // The client sends AES(hex of the device id) with the key named on devices.txt's first line.
            List<string[]> rows = Rows("devices.txt");
            string hex;
            try
            {
                hex = AesDecrypt(r["deviceInfo"] ?? r["DevMsg"], rows[0][0]);
            }
            catch (Exception)
            {
                return Reply(0, 110, null, "bad device info");
            }
            string[] d = rows.Skip(1).FirstOrDefault(x => hex != null && hex.StartsWith(x[0], StringComparison.OrdinalIgnoreCase));
            if (d != null && d[3] == "1")
                return Reply(1, 8540, null, "device disabled");
            return d == null ? Reply(1, 8534, null, "device not found") : Reply(1, 8533, new { dState = d[1], isassistant = int.Parse(d[2]) });
        }

        static string Latest(string kind, string lang)
        {
            Firmware f = Firmwares(kind, lang).LastOrDefault();
            if (f == null)
                return JsonConvert.SerializeObject(new { status = 0, error_code = 0, error_msg = "no version" });
            int num = (int)double.Parse(f.Version, System.Globalization.CultureInfo.InvariantCulture);
            return JsonConvert.SerializeObject(new { status = 1, error_code = 0, error_msg = "", devVersion = f.Version, fileName = f.File, filePath = f.File, devUpdaNum = num, langType = lang, binLang = lang });
        }

        static string Download(Request r)
        {
            string name = r["fileName"] ?? Regex.Replace(r["filePath"] ?? "", "DOWNLOAD_SUFFIX.*$", "");
            Firmware f = AllFirmwares().FirstOrDefault(x => x.File == name);
            if (f == null)
                return JsonConvert.SerializeObject(new { errorCode = 401 });
            if (f.Bought && !paid.Contains(r["uuid"] ?? ""))
                return JsonConvert.SerializeObject(new { errorCode = 403 });
            byte[] data = f.Data;
            return JsonConvert.SerializeObject(new { errorCode = 0, fileData = data, fileLeng = data.Length, fileMD5 = Md5(data) });
        }

        static object FileInfo(Firmware f, Request r) => new { fileName = f.File, md5 = f.Md5, crc16 = "", fileUrl = r.BaseUrl + "/files/" + f.File };

        static string UpgradeCheck(string kind, string version, Request r)
        {
            Firmware f = Firmwares(kind).LastOrDefault();
            return f != null && Newer(f, version)
                ? Reply(1, 610, new { url = r.BaseUrl + "/files/" + f.File, md5 = f.Md5, startAddress = "0", version = f.Version })
                : Reply(1, 612, null);
        }

        static string UpdateInfo(Request r)
        {
            List<Firmware> list = Firmwares("hb2", r["langType"]).Where(f => Newer(f, r["AppV"])).ToList();
            var files = list.Select((f, i) => new { version = f.Version, isReboot = 0, type = 1, sort = i, fileUrls = new[] { new { url = r.BaseUrl + "/files/" + f.File, md5 = f.Md5, startAddress = "0" } } });
            return Reply(1, 0, new { isSkip = 0, isReboot = 0, contentData = files });
        }

        static string PackageList(Request r)
        {
            Firmware f = Firmwares("obdpkg").LastOrDefault();
            if (f == null || f.Version == r["appVersion"])
                return Reply(1, 9001, new { versionCode = f?.Version });
            byte[] data = f.Data;
            var file = new { path = f.File, crc = "", startAddress = 0, length = (long)data.Length, url = r.BaseUrl + "/files/" + f.File };
            return Reply(1, 9002, new { isSkip = 0, des = "", needEspVersion = "", time = "", versionCode = f.Version, stm32 = new[] { file }, data = new object[0], fpga = new object[0] });
        }

        static string UpdateResult(Request r)
        {
            File.AppendAllText(DataPath("results.txt"), r["devid"] + ";" + r["devVersion"] + ";" + r["result"] + Environment.NewLine);
            return Reply(1, 0, null);
        }

        static string Local(Request r, string url) => url.StartsWith("/") ? r.BaseUrl + url : url;

        static string Send(HttpListenerResponse resp, byte[] data, string type)
        {
            resp.ContentType = type;
            resp.ContentLength64 = data.Length;
            resp.OutputStream.Write(data, 0, data.Length);
            return null;
        }

        static string Banners(Request r) => Reply(1, 8541, Rows("banners.txt").Select(b => new { url = Local(r, b[0]), link = Local(r, b[1]), title = b[2], isLogin = b[3] == "1", winW = int.Parse(b[4]), winH = int.Parse(b[5]) }));

        static string Ads(Request r) => Reply(1, 0, Rows("ads.txt").Select(a => new { version = a[0], title = a[1], linkUrl = Local(r, a[2]), bannerUrl = Local(r, a[3]), isLink = int.Parse(a[4]) }));

        static string Route(Request r, HttpListenerResponse resp)
        {
            string p = r.Path;
            Match m;
            switch (p)
            {
                case "/api/user/login": return Login(r);
                case "/api/user/code":
                case "/120": return Code(r);
                case "/3654": return Register(r);
                case "/148": return ChangePassword(r);
                case "/api/points/simplete":
                case "/customer_score": return Points(r);
                case "/customer_score_history": return PointsHistory(r);
                case "/api/device/info": return DeviceLookup(r);
                case "/api/ad/info": return Ads(r);
                case "/api/banner/list": return Banners(r);
                case "/other/web":
                case "/zaldano/web":
                    resp.ContentType = "text/html; charset=utf-8";
                    return File.ReadAllText(DataPath("web.html"), Encoding.UTF8);
                case "/api/notice/point":
                    string[] n = Notice(r["lang"]);
                    return n == null ? Reply(1, 0, null) : Reply(1, 501, null, n[1]);
                case "/api/708": return JsonConvert.SerializeObject(new { status = 1, error_code = 0, error_msg = Notice(r["lantype"])?[1] });
                case "/API/OBD30/getAppInfoNotify":
                    string[] h = Notice(r["lang"]);
                    return h == null ? Reply(1, 0, null) : Reply(1, 501, new { hint1 = h[1] });
                case "/api_v2/notice/update_notice.action": return NoticeReply(r["language"]);
                case "/app/setting":
                    return Reply(1, 0, Firmwares("hb", r["langType"]).Select(f => f.Lang == "*" ? r["langType"] : f.Lang).Distinct().Select(l => new { langName = l, hint = "", hint1 = "" }));
                case "/download":
                case "/api/firmware/download":
                case "/ThirdUpgradePackageService/download": return Download(r);
                case "/ThirdUpgradePackageService/getFileUpgradePackageInfo": return Latest("patch", r["languageType"]);
                case "/interface/cf.ashx": return UpdateInfo(r);
                case "/api/check/softwareversion":
                    Firmware s = Firmwares("hb2", r["language"]).LastOrDefault();
                    return Reply(1, s != null && Newer(s, r["version"]) ? 8535 : 0, null);
                case "/api/3330": return UpgradeCheck("wg", r["FirmWare"], r);
                case "/upgrate/ecu/bmw/obdwg/intf/version.do": return UpgradeCheck("hcs", r["version"], r);
                case "/package/getPackageList": return PackageList(r);
                case "/API/OBD30/getProgrameFiles":
                case "/ecusoft/files/list":
                    return Reply(1, 0, new { baseUrl = r.BaseUrl + "/files/", fileEntityList = Firmwares("fem").Select(f => FileInfo(f, r)) });
                case "/api/firmware/update/result": return UpdateResult(r);
                case "/API/MG/requestForActivation":
                case "/api/device/activity": return Reply(1, 803, null, "not licensed");
                case "/api_v2/software/ac.action": return Reply(1, 6118, null, "not licensed");
                case "/test/paid":
                    paid.Add(r["uuid"] ?? "");
                    return Reply(1, 0, null);
            }
            if ((m = Regex.Match(p, "^/version/([^/]+)/latest$")).Success) return Latest("hb", m.Groups[1].Value);
            if ((m = Regex.Match(p, "^/api/obdFirmware/([^/]+)/latest$")).Success) return Latest("obd", m.Groups[1].Value);
            if ((m = Regex.Match(p, "^/(app|api/notify/getDetail)/([^/]+)$")).Success) return NoticeReply(m.Groups[2].Value);
            if ((m = Regex.Match(p, "^/files/([^/]+)$")).Success)
            {
                Firmware f = AllFirmwares().FirstOrDefault(x => x.File == m.Groups[1].Value);
                if (f != null && !f.Bought)
                    return Send(resp, f.Data, "application/octet-stream");
            }
            if ((m = Regex.Match(p, "^/([a-z]+\\.png)$")).Success && File.Exists(DataPath(m.Groups[1].Value)))
                return Send(resp, File.ReadAllBytes(DataPath(m.Groups[1].Value)), "image/png");
            resp.StatusCode = 404;
            return "";
        }

        public static string AesDecrypt(string cipher, string key)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] k = new byte[32];
                byte[] kb = Encoding.UTF8.GetBytes(key);
                Array.Copy(kb, k, Math.Min(32, kb.Length));
                aes.Key = k;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                byte[] c = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(c, 0, c.Length));
            }
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            users = Rows("users.txt");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("ServiceStub listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            try
            {
                Request r = new Request { Path = ctx.Request.Url.AbsolutePath, Token = ctx.Request.Headers["token"], BaseUrl = "http://" + ctx.Request.Url.Authority };
                foreach (string k in ctx.Request.QueryString.AllKeys.Where(k => k != null))
                    r.Query[k] = ctx.Request.QueryString[k];
                using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    r.Body = sr.ReadToEnd();
                try { r.Json = JObject.Parse(r.Body); } catch (Exception) { }
                string reply;
                lock (users) reply = Route(r, ctx.Response);
                Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + r.Body + " -> " + ctx.Response.StatusCode + " " + (reply != null && reply.Length > 300 ? reply.Substring(0, 300) + "..." : reply));
                if (reply != null)
                {
                    byte[] b = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.ContentType = ctx.Response.ContentType ?? "application/json; charset=utf-8";
                    ctx.Response.ContentLength64 = b.Length;
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            try
            {
                if (ctx.Response.StatusCode == 200 && ctx.Response.ContentLength64 == 0)
                    ctx.Response.StatusCode = 500;
                ctx.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
