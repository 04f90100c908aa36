// Stand-in for the game servers' database: users (account, money in the bag and the bank, avatar,
// level...), sessions, mail and records, in memory. The web and socket servers share it; whoever
// reads or changes it holds Store.Lock. Reset() puts back the seeded data.
using System;
using System.Collections.Generic;

namespace Servers
{
    public class User
    {
        public int Uid;
        public string Username = "";
        public string Password = "";
        public string Nickname = "";
        public string Phone = "";
        public long BagMoney;
        public long BankMoney;
        /// <summary>Gold coins (bought, not won).</summary>
        public long GoldMoney;
        /// <summary>The bank password (asked before a withdrawal); empty: the login password.</summary>
        public string BankPassword = "";
        public int AvatarNo = 1;
        public int Level = 1;
        public int Exp;
        public int VipLevel;
        public string AgentId = "";
        public bool IsGuest;
        /// <summary>Devices this account has logged in from (a new one must be verified).</summary>
        public HashSet<string> Devices = new HashSet<string>();
        /// <summary>The code sent to verify a new device (empty: none pending).</summary>
        public string VerifyCode = "";
        /// <summary>The safe's check: 1 the bank password, 2 a code sent to the phone.</summary>
        public int SafeType = 1;
        /// <summary>The code last sent for the safe's phone check (empty: none pending).</summary>
        public string SafeCode = "";
        /// <summary>
        /// The key the client logs in to the game's socket servers with (the login reply's
        /// "password"); a new one at each login.
        /// </summary>
        public string Token = "";
        /// <summary>False: the account is not activated (the game's rooms refuse it).</summary>
        public bool Active = true;
    }

    /// <summary>A room of a game: the room list's entry, and the socket server that runs it.</summary>
    public class Room
    {
        public int RoomId;
        public string GameId = "";
        public int RoomType;
        public string Title = "";
        public string RoomName = "";
        public long MinMoney;
        public long MaxMoney;
        public long UnitMoney;
        public int OnlineNum;
        public int MaxOnline = 200;
        /// <summary>True: players pick their desk and seat (the desk hall).</summary>
        public bool Fixseat = true;
    }

    /// <summary>A text message sent to a phone (device and safe codes, a phone account's password).</summary>
    public class Sms
    {
        public string Phone = "";
        public string Text = "";
        public string Code = "";
    }

    public class Notice
    {
        public string Title = "";
        public DateTime Time;
        public string Url = "";
    }

    public class Mail
    {
        public int Id;
        public int FromUid;
        public int ToUid;
        public string FromNickname = "";
        public string Title = "";
        public string Content = "";
        public DateTime Time;
        public bool Read;
    }

    /// <summary>A money movement: bank (Kind "bank"), gift ("gift") or a played game ("game").</summary>
    public class Record
    {
        public string Kind = "";
        public int Uid;
        public DateTime Time;
        /// <summary>bank: 1 deposit, 2 withdrawal; game: the game type.</summary>
        public int ActionType;
        public long Money;
        public long StartMoney;
        public long EndMoney;
        /// <summary>gift: the receiver; game: the room type.</summary>
        public int OtherUid;
    }

    public static class Store
    {
        public static readonly object Lock = new object();

        public static Dictionary<int, User> Users = new Dictionary<int, User>();
        /// <summary>Session id (the cookie's value) -> uid.</summary>
        public static Dictionary<string, int> Sessions = new Dictionary<string, int>();
        public static List<Mail> Mails = new List<Mail>();
        public static List<Record> Records = new List<Record>();
        /// <summary>Devices that have taken the install award.</summary>
        public static HashSet<string> AwardedDevices = new HashSet<string>();
        /// <summary>Money the install award gives.</summary>
        public static long InstallAward = 2000;
        public static List<Room> Rooms = new List<Room>();
        /// <summary>Captcha key (the hidden text the client sends back) -> the text in its image.</summary>
        public static Dictionary<string, string> Captchas = new Dictionary<string, string>();
        /// <summary>Sessions whose safe check passed (bank password or phone code).</summary>
        public static HashSet<string> SafeSessions = new HashSet<string>();
        /// <summary>Texts sent to phones, oldest first.</summary>
        public static List<Sms> SentSms = new List<Sms>();
        public static List<Notice> Notices = new List<Notice>();
        /// <summary>The portal's settings the configuration file gives ("yan": login asks a captcha...).</summary>
        public static Dictionary<string, string> Settings = new Dictionary<string, string>();
        static readonly Random s_Random = new Random();
        public static int NextUid;
        public static int NextMailId;

        static Store()
        {
            Reset();
        }

        /// <summary>Forgets everything and seeds two players.</summary>
        public static void Reset()
        {
            lock (Lock)
            {
                Users = new Dictionary<int, User>();
                Sessions = new Dictionary<string, int>();
                Mails = new List<Mail>();
                Records = new List<Record>();
                AwardedDevices = new HashSet<string>();
                Captchas = new Dictionary<string, string>();
                SafeSessions = new HashSet<string>();
                SentSms = new List<Sms>();
                Settings = new Dictionary<string, string> { { "yan", "0" }, { "socket_lobby", "0" } };
                NextUid = 10001;
                NextMailId = 1;
                User one = Add(new User { Username = "player1", Password = "123456", Nickname = "Player One", Phone = "13800000001", BagMoney = 50000, BankMoney = 100000, BankPassword = "888888", AvatarNo = 2, Level = 3, Exp = 120 });
                // player2 has played on another phone: a login from a new device asks for a code.
                User two = Add(new User { Username = "player2", Password = "123456", Nickname = "Player Two", Phone = "13800000002", BagMoney = 30000, BankMoney = 20000, BankPassword = "888888", AvatarNo = 1, Level = 1 });
                two.Devices.Add("unity_player2-old-phone");
                SeedRooms();
                SeedRecords(one);
                WebMail.Seed();
                WebShop.Seed();
                WebRecharge.Seed();
                Notices = new List<Notice>
                {
                    new Notice { Title = "新版本上线", Time = new DateTime(2026, 1, 2, 10, 0, 0), Url = "/unity/news/1/" },
                    new Notice { Title = "周末双倍金币", Time = new DateTime(2026, 1, 9, 18, 30, 0), Url = "/unity/news/2/" },
                };
            }
        }

        /// <summary>The fishing game (1067): the practice rooms (type 13), match rooms (6, 7, 14), the
        /// island rooms (15 to 19) at six stakes each and the Da-Sheng game's room (type 20); its fish
        /// farm (1068): the pond (type 1); the mahjong games.</summary>
        static void SeedRooms()
        {
            Rooms = new List<Room>();
            string[] islands = { "火焰风暴", "幻象法球", "幽冥剧毒", "苍穹轰击", "闪电之链" };
            long[] units = { 100000, 10000, 1000, 100, 10, 1 };
            AddRoom("1067", 13, "高手练习场", "练习场", 0, 100000, 10000000, 31, true);
            AddRoom("1067", 13, "练习场", "练习场", 0, 0, 10000000, 12, true);
            for (int i = 0; i < islands.Length; i++)
            {
                for (int level = 0; level < units.Length; level++)
                {
                    AddRoom("1067", 15 + i, "1:" + units[level], islands[i], units[level], units[level] * 10, units[level] * 10000, 5 + level * 17, true);
                }
            }
            AddRoom("1067", 6, "每日赛", "比赛场", 10, 1000, 100000000, 8, false);
            AddRoom("1067", 7, "周赛", "比赛场", 100, 10000, 100000000, 3, false);
            AddRoom("1067", 14, "冠军赛", "比赛场", 1000, 20000, 100000000, 0, false);
            AddRoom("1068", 1, "养鱼池", "养鱼池", 0, 0, 100000000, 20, false);
            // The four-seat mahjong games (1081, 1082): a desk room each, of the lobby's practice type.
            AddRoom("1081", 13, "血流成河", "麻将", 100, 1000, 1000000, 9, true);
            AddRoom("1082", 13, "血战到底", "麻将", 100, 1000, 1000000, 9, true);
            // The Da-Sheng game's room (the fishing game's type 20).
            AddRoom("1067", 20, "1:10", "大圣", 10, 100, 100000, 6, true);
        }

        /// <summary>player1's past safe movements and gifts (to player2), oldest first.</summary>
        static void SeedRecords(User one)
        {
            DateTime time = new DateTime(2026, 1, 3, 12, 0, 0);
            long bank = one.BankMoney - 6 * 900;
            for (int i = 0; i < 6; i++)
            {
                Records.Add(new Record { Kind = "bank", Uid = one.Uid, Time = time.AddDays(i), ActionType = 1, Money = 1000, StartMoney = bank, EndMoney = bank + 1000 });
                bank += 1000;
                Records.Add(new Record { Kind = "gift", Uid = one.Uid, Time = time.AddDays(i).AddHours(1), Money = 100, StartMoney = bank, EndMoney = bank - 100, OtherUid = one.Uid + 1 });
                bank -= 100;
            }
        }

        static void AddRoom(string gameId, int type, string title, string name, long unit, long min, long max, int online, bool fixseat)
        {
            Rooms.Add(new Room { RoomId = type * 1000 + Rooms.Count + 1, GameId = gameId, RoomType = type, Title = title, RoomName = name, UnitMoney = unit, MinMoney = min, MaxMoney = max, OnlineNum = online, Fixseat = fixseat });
        }

        /// <summary>A text sent to a phone; code is what it carries.</summary>
        public static void SendSms(string phone, string text, string code)
        {
            lock (Lock) SentSms.Add(new Sms { Phone = phone, Text = text, Code = code });
        }

        /// <summary>Digits to type back (captchas, phone codes).</summary>
        public static string NewCode(int digits)
        {
            lock (Lock)
            {
                string code = "";
                for (int i = 0; i < digits; i++) code += s_Random.Next(10);
                return code;
            }
        }

        /// <summary>Gives the user the next uid and keeps it.</summary>
        public static User Add(User user)
        {
            lock (Lock)
            {
                user.Uid = NextUid++;
                Users[user.Uid] = user;
                return user;
            }
        }

        public static User ByUid(int uid)
        {
            lock (Lock)
            {
                User user;
                return Users.TryGetValue(uid, out user) ? user : null;
            }
        }

        public static User ByUid(string uid)
        {
            int id;
            return int.TryParse(uid, out id) ? ByUid(id) : null;
        }

        public static User ByUsername(string username)
        {
            lock (Lock)
            {
                foreach (User user in Users.Values)
                {
                    if (string.Equals(user.Username, username, StringComparison.OrdinalIgnoreCase)) return user;
                }
                return null;
            }
        }

        public static User ByNickname(string nickname)
        {
            lock (Lock)
            {
                foreach (User user in Users.Values)
                {
                    if (user.Nickname == nickname) return user;
                }
                return null;
            }
        }

        /// <summary>A new session for the user: its id, the cookie's value.</summary>
        public static string NewSession(User user)
        {
            lock (Lock)
            {
                string id = Guid.NewGuid().ToString("N");
                Sessions[id] = user.Uid;
                return id;
            }
        }

        public static User BySession(string id)
        {
            lock (Lock)
            {
                int uid;
                return id != null && Sessions.TryGetValue(id, out uid) ? ByUid(uid) : null;
            }
        }
    }
}
