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
                NextUid = 10001;
                NextMailId = 1;
                Add(new User { Username = "player1", Password = "123456", Nickname = "Player One", Phone = "13800000001", BagMoney = 50000, BankMoney = 100000, BankPassword = "888888", AvatarNo = 2, Level = 3, Exp = 120 });
                Add(new User { Username = "player2", Password = "123456", Nickname = "Player Two", Phone = "13800000002", BagMoney = 30000, BankMoney = 20000, BankPassword = "888888", AvatarNo = 1, Level = 1 });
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
