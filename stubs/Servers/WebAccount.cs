// Web server stand-in: accounts — login (with the captcha when the portal asks one, and a code sent
// to the phone for a device the account has not used), guest login, registration by username or by
// phone, the user's info, and the install award. A refused registration names its fields' errors
// ({"field": ["text"]}).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Servers
{
    public static class WebAccount
    {
        /// <summary>The user as the client's user info reads it (ZentezaUser.InitUserWithDict).</summary>
        public static Dictionary<string, object> UserBody(User user)
        {
            return new Dictionary<string, object>
            {
                { "id", user.Uid }, { "username", user.Username }, { "password", user.Token },
                { "nickname", user.Nickname }, { "bag_money", user.BagMoney }, { "bank_money", user.BankMoney },
                { "gold_money", user.GoldMoney }, { "level", user.Level }, { "exp", user.Exp },
                { "next_exp", user.Level * 100 }, { "vip_level", user.VipLevel }, { "avatar_no", user.AvatarNo },
                { "agent", user.AgentId }, { "mserver", "127.0.0.1" }, { "mport", Program.SocketPort },
            };
        }

        /// <summary>Logs the user in: a new socket key, a session cookie, the user as the body.</summary>
        static string LoggedIn(WebRequest request, User user)
        {
            user.Token = Guid.NewGuid().ToString("N");
            request.Login(user);
            return WebServer.Ok(UserBody(user));
        }

        [WebRoute("/unity/login/")]
        static object Login(WebRequest request)
        {
            if (!request.Has("username") || !request.Has("password")) return WebServer.Fail("请输入用户名和密码");
            if (Store.Settings.ContainsKey("yan") && Store.Settings["yan"] == "1")
            {
                string answer;
                bool passed = Store.Captchas.TryGetValue(request["captcha_hiddentext"], out answer)
                    && string.Equals(answer, request["captcha_text"].Trim(), StringComparison.OrdinalIgnoreCase);
                Store.Captchas.Remove(request["captcha_hiddentext"]);
                if (!passed) return WebServer.Fail("验证码错误");
            }
            User user = Store.ByUsername(request["username"]);
            if (user == null || user.IsGuest || user.Password != request["password"]) return WebServer.Fail("用户名或密码错误");
            string device = request["device_id"];
            if (user.Devices.Count > 0 && !user.Devices.Contains(device))
            {
                user.VerifyCode = Store.NewCode(6);
                Store.SendSms(user.Phone, "您的账号在新设备登录，验证码：" + user.VerifyCode, user.VerifyCode);
                return WebServer.Fail("device_verify");
            }
            if (device.Length > 0) user.Devices.Add(device);
            return LoggedIn(request, user);
        }

        /// <summary>The code sent to the phone lets this device in from now on.</summary>
        [WebRoute("/unity/verify_device/")]
        static object VerifyDevice(WebRequest request)
        {
            User user = Store.ByUsername(request["username"]);
            if (user == null || user.VerifyCode.Length == 0 || user.VerifyCode != request["verify_code"].Trim()) return WebServer.Fail("验证码错误");
            user.VerifyCode = "";
            user.Devices.Add(request["device_id"]);
            return LoggedIn(request, user);
        }

        /// <summary>The guest with this uid, or a new guest.</summary>
        [WebRoute("/unity/guest_login/")]
        static object GuestLogin(WebRequest request)
        {
            User user = Store.ByUid(request["uid"]);
            if (user == null || !user.IsGuest)
            {
                user = Store.Add(new User { IsGuest = true, BagMoney = 10000, Password = Guid.NewGuid().ToString("N") });
                user.Username = "guest" + user.Uid;
                user.Nickname = "游客" + user.Uid;
            }
            return LoggedIn(request, user);
        }

        /// <summary>A new captcha: its image's address and the key to send back with the answer.</summary>
        [WebRoute("/unity/captcha/")]
        static object Captcha(WebRequest request)
        {
            string key = Guid.NewGuid().ToString("N");
            Store.Captchas[key] = Store.NewCode(4);
            return WebServer.Ok(new Dictionary<string, object> { { "imageurl", "/captcha/image/" + key + ".png" }, { "hiddentext", key } });
        }

        [WebRoute("/captcha/image/")]
        static object CaptchaImage(WebRequest request)
        {
            string text;
            if (!Store.Captchas.TryGetValue(request.Rest.Replace(".png", ""), out text))
            {
                request.Reply("text/plain", 404);
                return "no such captcha";
            }
            request.Reply("image/png");
            return DigitsPng(text);
        }

        [WebRoute("/unity/register/")]
        static object Register(WebRequest request)
        {
            Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
            string username = request["username"];
            if (username.Length < 4 || username.Length > 16 || !IsLettersOrDigits(username)) Error(errors, "username", "用户名须为4-16位字母或数字");
            else if (Store.ByUsername(username) != null) Error(errors, "username", "用户名已存在");
            CheckNickname(errors, request["nickname"]);
            if (request["password"].Length < 6) Error(errors, "password", "密码至少6位");
            if (request.Has("agent_id") && Store.ByUid(request["agent_id"]) == null) Error(errors, "agent_id", "推荐人不存在");
            if (errors.Count > 0) return WebServer.Fail("注册失败", errors);

            // A guest who registers keeps the guest's uid and money.
            User user = Store.ByUid(request["uid"]);
            if (user == null || !user.IsGuest) user = Store.Add(new User { BagMoney = 10000 });
            user.IsGuest = false;
            user.Username = username;
            user.Password = request["password"];
            user.Nickname = request["nickname"];
            user.AgentId = request["agent_id"];
            return WebServer.Ok(new Dictionary<string, object> { { "id", user.Uid } });
        }

        /// <summary>The phone number is the username; the password goes to the phone.</summary>
        [WebRoute("/unity/register_phone/")]
        static object RegisterPhone(WebRequest request)
        {
            Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
            string phone = request["phone"];
            if (phone.Length != 11 || phone[0] != '1' || phone.Any(c => c < '0' || c > '9')) Error(errors, "phone", "手机号码格式错误");
            else if (Store.ByUsername(phone) != null || FindPhone(phone) != null) Error(errors, "phone", "手机号码已注册");
            CheckNickname(errors, request["nickname"]);
            if (errors.Count > 0) return WebServer.Fail("注册失败", errors);

            User user = Store.Add(new User { Username = phone, Phone = phone, Nickname = request["nickname"], Password = Store.NewCode(6), BagMoney = 10000 });
            Store.SendSms(phone, "注册成功，您的密码：" + user.Password, user.Password);
            return WebServer.Ok(new Dictionary<string, object> { { "id", user.Uid } });
        }

        [WebRoute("/unity/userinfo/")]
        static object UserInfo(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            return WebServer.Ok(UserBody(request.User));
        }

        /// <summary>The award this device can take once (its amount), or why not.</summary>
        [WebRoute("/unity/award/check/")]
        static object AwardCheck(WebRequest request)
        {
            string refused = AwardRefused(request);
            return refused != null ? WebServer.Fail(refused) : WebServer.Ok(Store.InstallAward);
        }

        [WebRoute("/unity/award/get/")]
        static object AwardGet(WebRequest request)
        {
            string refused = AwardRefused(request);
            if (refused != null) return WebServer.Fail(refused);
            Store.AwardedDevices.Add(request["dsn"]);
            request.User.BagMoney += Store.InstallAward;
            return WebServer.Ok(Store.InstallAward);
        }

        static string AwardRefused(WebRequest request)
        {
            if (request.User == null || request["uid"] != request.User.Uid.ToString()) return "请先登录";
            if (!request.Has("dsn")) return "设备号无效";
            if (Store.AwardedDevices.Contains(request["dsn"])) return "设备已领取过奖励";
            return null;
        }

        static void CheckNickname(Dictionary<string, List<string>> errors, string nickname)
        {
            if (nickname.Trim().Length == 0) Error(errors, "nickname", "昵称不能为空");
            else if (nickname.Length > 12) Error(errors, "nickname", "昵称最多12个字");
            else if (Store.ByNickname(nickname) != null) Error(errors, "nickname", "昵称已存在");
        }

        static void Error(Dictionary<string, List<string>> errors, string field, string text)
        {
            if (!errors.ContainsKey(field)) errors[field] = new List<string>();
            errors[field].Add(text);
        }

        static bool IsLettersOrDigits(string text)
        {
            foreach (char c in text)
            {
                if (c > 0x7f || !char.IsLetterOrDigit(c)) return false;
            }
            return true;
        }

        static User FindPhone(string phone)
        {
            foreach (User user in Store.Users.Values)
            {
                if (user.Phone == phone) return user;
            }
            return null;
        }

        // Digits 0-9 in a 3x5 dot font, rows top down.
        static readonly string[] s_Font =
        {
            "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
            "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111",
        };

        /// <summary>The digits drawn dark on light, as a grey PNG image (each dot 4x4 pixels).</summary>
        static byte[] DigitsPng(string digits)
        {
            const int dot = 4;
            int width = (digits.Length * 4 + 1) * dot, height = 7 * dot;
            byte[] raw = new byte[(width + 1) * height];
            for (int y = 0; y < height; y++)
            {
                raw[y * (width + 1)] = 0;
                for (int x = 0; x < width; x++)
                {
                    int cell = x / dot - 1, row = y / dot - 1, glyph = cell / 4, column = cell % 4;
                    bool ink = cell >= 0 && glyph < digits.Length && column < 3 && row >= 0 && row < 5
                        && s_Font[digits[glyph] - '0'][row * 3 + column] == '1';
                    raw[y * (width + 1) + 1 + x] = (byte)(ink ? 40 : 230);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            MemoryStream header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            MemoryStream packed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true)) zlib.Write(raw, 0, raw.Length);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteInt(png, data.Length);
            png.Write(typeBytes, 0, 4);
            png.Write(data, 0, data.Length);
            uint crc = 0xffffffff;
            foreach (byte[] part in new[] { typeBytes, data })
            {
                foreach (byte b in part)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(png, (int)~crc);
        }

        static void WriteInt(Stream stream, int value)
        {
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }
    }
}
