// Socket server stand-in: the fishing table of a desk room (type "fish"; the match rooms' tables too).
// Entering gives game/enter (the desk and its players) and game/come to the others; the table sends
// fish along paths (fish/newfish [[ids], pathId, theme]): six at once, then a path every two seconds
// while fewer than thirty swim (a fish is gone when its path's twenty seconds are over); a shot
// (fish/shoot) costs its multiple from the bag and is echoed to the table with the bullet's id; a hit
// (fish/hit [bulletId, [fishIds]]) kills each fish with the chance 1 / its odds and pays odds x
// multiple (fish/explode {uid, score, fish: [[id, pay]] or [null]}); a hundred shots fill the
// cannon's energy for a frenzy (crazy, crazyhit); switch_cannon, effects and lockon go to the others
// at the table. Tasks and jackpot pools: SocketTasks.cs.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Servers
{
    public class FishOnTable
    {
        public int Id;
        public int Type;
        /// <summary>Odds: a kill pays odds x the bullet's multiple, and happens once in odds hits.</summary>
        public int Odds;
        public int PathId;
        public DateTime Born;
    }

    public class BulletOnTable
    {
        public int Id;
        public int Uid;
        public int Multiple;
    }

    /// <summary>What a fishing desk holds while a game runs at it.</summary>
    public class FishTable
    {
        public Random Random;
        public int NextFishId;
        public int NextBulletId;
        public Dictionary<int, FishOnTable> Fish = new Dictionary<int, FishOnTable>();
        public Dictionary<int, BulletOnTable> Bullets = new Dictionary<int, BulletOnTable>();
    }

    public static class SocketFish
    {
        /// <summary>The least shot of a desk room's table (the most is ten times it).</summary>
        public const int MinMultiple = 10;
        /// <summary>Shots that fill the cannon's energy (then the player may ask for a frenzy).</summary>
        public const int EnergyNeed = 100;
        public const int CrazySeconds = 10;
        const int FishAtStart = 6;
        const int FishMost = 30;
        const double FishLife = 20;
        const double PathEvery = 2;

        /// <summary>
        /// The paths the table sends fish on (they are the client's FishPathSolo tables' paths):
        /// path id, fish type, fish on it, the fish's odds.
        /// </summary>
        static readonly int[][] s_Paths =
        {
            new[] { 1, 1, 3, 3 }, new[] { 2, 1, 3, 3 }, new[] { 3, 1, 3, 3 }, new[] { 4, 1, 3, 3 },
        };

        public static int[][] Paths { get { return s_Paths; } }

        static bool s_Ticking;

        static FishTable TableOf(SocketDesk desk)
        {
            if (desk.Table == null) desk.Table = new FishTable { Random = new Random(desk.Id) };
            return (FishTable)desk.Table;
        }

        /// <summary>The player's points at the table: the bag, or the match points in a match.</summary>
        public static long Score(SocketSession session)
        {
            object score;
            return session.Data.TryGetValue("matchScore", out score) ? (long)score : session.User.BagMoney;
        }

        static void AddScore(SocketSession session, long amount)
        {
            if (session.Data.ContainsKey("matchScore")) session.Data["matchScore"] = (long)session.Data["matchScore"] + amount;
            else session.User.BagMoney += amount;
        }

        /// <summary>A player as the table's members are shown (memberinfos, come).</summary>
        static Dictionary<string, object> MemberInfo(SocketSession session)
        {
            User user = session.User;
            return new Dictionary<string, object>
            {
                { "uid", user.Uid }, { "position", session.Seat }, { "score", Score(session) }, { "money", user.BankMoney },
                { "cannon_level", Get(session, "cannonLevel", Get(session, "minMultiple", MinMultiple)) }, { "cannon_type", Get(session, "cannonType", 0) },
                { "is_dummy", false }, { "nickname", user.Nickname }, { "avatar_no", user.AvatarNo }, { "level", user.Level },
                { "exp", user.Exp }, { "vip_level", user.VipLevel },
            };
        }

        static int Get(SocketSession session, string name, int otherwise)
        {
            object value;
            return session.Data.TryGetValue(name, out value) ? (int)value : otherwise;
        }

        /// <summary>
        /// The seated player enters: game/enter to it (with the extra fields given), game/come to the
        /// others at the desk. minMultiple is the table's least shot (a match's unit).
        /// </summary>
        public static void Enter(SocketSession session, Dictionary<string, object> extra = null, int minMultiple = MinMultiple)
        {
            SocketDesk desk = session.Desk;
            TableOf(desk);
            session.Data["minMultiple"] = minMultiple;
            session.Data["cannonLevel"] = minMultiple;
            // The Da-Sheng game's cannons are 11-15 (11 at these bets); the fishing game's start at 0.
            session.Data["cannonType"] = desk.Room.Info.RoomType == SocketDasheng.RoomType ? 11 : 0;
            session.Data["energy"] = 0;
            session.Data.Remove("ready");
            List<object> members = new List<object>();
            foreach (SocketSession member in desk.InGame) members.Add(MemberInfo(member));
            Dictionary<string, object> deskInfo = new Dictionary<string, object>
            {
                { "exchange_count", 1 }, { "unit_money", Math.Max(1, desk.Room.Info.UnitMoney) },
                { "max_bullet_multiple", minMultiple * 10 }, { "min_bullet_multiple", minMultiple }, { "level_type", 0 },
            };
            Dictionary<string, object> body = new Dictionary<string, object> { { "deskinfo", deskInfo }, { "memberinfos", members }, { "myprops", new object[0] } };
            if (extra != null) foreach (KeyValuePair<string, object> field in extra) body[field.Key] = field.Value;
            session.Send("game", "enter", body);
            desk.SendAll("game", "come", new Dictionary<string, object> { { "memberinfo", MemberInfo(session) } }, session);
        }

        /// <summary>
        /// The player's scene is in: the fish swimming now, and new ones if there are few. A scene
        /// loaded again (a match's second stage) hears again who else is at the table (come).
        /// </summary>
        public static void Ready(SocketSession session)
        {
            FishTable table = TableOf(session.Desk);
            if (session.Data.ContainsKey("ready"))
            {
                foreach (SocketSession other in session.Desk.InGame)
                {
                    if (other != session) session.Send("game", "come", new Dictionary<string, object> { { "memberinfo", MemberInfo(other) } });
                }
            }
            session.Data["ready"] = true;
            // Each path as it was sent (its fish share their birth), unless one of its fish was
            // caught: the client puts a fish on each node of the path.
            Dictionary<DateTime, List<FishOnTable>> paths = new Dictionary<DateTime, List<FishOnTable>>();
            foreach (FishOnTable fish in table.Fish.Values)
            {
                if (!paths.ContainsKey(fish.Born)) paths[fish.Born] = new List<FishOnTable>();
                paths[fish.Born].Add(fish);
            }
            foreach (List<FishOnTable> path in paths.Values)
            {
                if (path.Count == Array.Find(s_Paths, p => p[0] == path[0].PathId)[2])
                    session.Send("fish", "newfish", NewFish(session.Desk, path.ConvertAll(f => f.Id), path[0].PathId));
            }
            while (table.Fish.Count < FishAtStart) NewPath(session.Desk);
            SocketTasks.Ready(session);
            if (!s_Ticking)
            {
                s_Ticking = true;
                SocketServer.After(PathEvery, Tick);
            }
        }

        static JsonArray NewFish(SocketDesk desk, List<int> ids, int pathId)
        {
            return SocketServer.Array(SocketServer.ToNode(ids), pathId, desk.Room.Info.RoomType);
        }

        /// <summary>Sends fish along a path the table picks.</summary>
        static void NewPath(SocketDesk desk)
        {
            FishTable table = TableOf(desk);
            int[] path = s_Paths[table.Random.Next(s_Paths.Length)];
            List<int> ids = new List<int>();
            DateTime born = DateTime.UtcNow;
            for (int i = 0; i < path[2]; i++)
            {
                FishOnTable fish = new FishOnTable { Id = ++table.NextFishId, Type = path[1], Odds = path[3], PathId = path[0], Born = born };
                table.Fish[fish.Id] = fish;
                ids.Add(fish.Id);
            }
            desk.SendAll("fish", "newfish", NewFish(desk, ids, path[0]));
        }

        /// <summary>Every two seconds, at each table where a game runs: the fish that swam away are forgotten, a new path comes.</summary>
        static void Tick()
        {
            foreach (SocketRoom room in SocketRooms.All)
            {
                foreach (SocketDesk desk in room.Desks)
                {
                    FishTable table = desk.Table as FishTable;
                    if (table == null || desk.InGame.Count == 0) continue;
                    foreach (FishOnTable fish in new List<FishOnTable>(table.Fish.Values))
                    {
                        if ((DateTime.UtcNow - fish.Born).TotalSeconds > FishLife) table.Fish.Remove(fish.Id);
                    }
                    if (table.Fish.Count < FishMost) NewPath(desk);
                }
            }
            SocketServer.After(PathEvery, Tick);
        }

        /// <summary>
        /// fish/shoot [uid, clientId, type, x, y, multiple, lockFishId, 0]: the multiple leaves the bag;
        /// the table hears [bulletId, ...the shot (the shooter's uid)..., energy, energy needed, -1, 0].
        /// A shot the points cannot pay is not made.
        /// </summary>
        [SocketRoute("fish", "shoot")]
        static void Shoot(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (!session.InGame || !(m.Body is JsonArray shot)) return;
            int least = Get(session, "minMultiple", MinMultiple);
            int multiple = Math.Min(Math.Max((int)m.Number(5), least), least * 10);
            if (Score(session) < multiple) return;
            AddScore(session, -multiple);
            SocketDebug.Shot(session, multiple);
            SocketTasks.Stake(session, multiple);
            if (session.Data.ContainsKey("matchShots")) session.Data["matchShots"] = (int)session.Data["matchShots"] + 1;
            FishTable table = TableOf(session.Desk);
            BulletOnTable bullet = new BulletOnTable { Id = ++table.NextBulletId, Uid = session.User.Uid, Multiple = multiple };
            table.Bullets[bullet.Id] = bullet;
            int energy = Math.Min(Get(session, "energy", 0) + 1, EnergyNeed);
            session.Data["energy"] = energy;
            JsonArray echo = SocketServer.Array(bullet.Id);
            foreach (JsonNode item in shot) echo.Add(item == null ? null : item.DeepClone());
            echo[1] = session.User.Uid;
            while (echo.Count < 9) echo.Add(0);
            echo.Add(energy);
            echo.Add(EnergyNeed);
            echo.Add(-1);
            echo.Add(0);
            session.Desk.SendAll("fish", "shoot", echo);
        }

        /// <summary>fish/hit [bulletId, [fishIds]]: each fish dies once in its odds; all at the table hear explode.</summary>
        [SocketRoute("fish", "hit")]
        static void Hit(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (!session.InGame) return;
            FishTable table = TableOf(session.Desk);
            BulletOnTable bullet;
            if (!table.Bullets.TryGetValue((int)m.Number(0), out bullet) || bullet.Uid != session.User.Uid) return;
            table.Bullets.Remove(bullet.Id);
            Kill(session, m.Body is JsonArray body && body.Count > 1 ? body[1] as JsonArray : null, bullet.Multiple);
        }

        /// <summary>
        /// The fish hit (ids): each dies once in its odds and pays odds x multiple; the table hears
        /// explode {uid, score, fish: [[id, pay]] or [null]}.
        /// </summary>
        static void Kill(SocketSession session, JsonArray ids, int multiple, bool crazy = false)
        {
            FishTable table = TableOf(session.Desk);
            JsonArray dead = new JsonArray();
            List<int> types = new List<int>();
            foreach (JsonNode id in ids ?? new JsonArray())
            {
                FishOnTable fish;
                if (!table.Fish.TryGetValue((int)SocketServer.Number(id), out fish)) continue;
                bool dies = table.Random.Next(fish.Odds) == 0;
                SocketDebug.Hit(session, fish, multiple, dies ? (long)fish.Odds * multiple : 0, crazy);
                if (!dies) continue;
                table.Fish.Remove(fish.Id);
                long pay = (long)fish.Odds * multiple;
                AddScore(session, pay);
                dead.Add(SocketServer.Array(fish.Id, pay));
                types.Add(fish.Type);
            }
            if (dead.Count == 0) dead.Add(null);
            JsonObject explode = new JsonObject();
            explode["uid"] = session.User.Uid;
            explode["score"] = Score(session);
            explode["fish"] = dead;
            session.Desk.SendAll("fish", "explode", explode);
            if (dead[0] != null && session.Game == "match") SocketMatch.SendRanks(session);
            SocketTasks.Caught(session, types);
        }

        /// <summary>
        /// fish/crazy [uid, cannonType]: with the energy full, a frenzy (crazy [id, uid, type, seconds]
        /// to the table) whose hits (fish/crazyhit [uid, id, [fishIds]]) cost nothing and pay at the
        /// cannon's level until its seconds (and a little more) are over.
        /// </summary>
        [SocketRoute("fish", "crazy")]
        static void Crazy(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (!session.InGame || Get(session, "energy", 0) < EnergyNeed) return;
            int type = (int)m.Number(1);
            int id = ++TableOf(session.Desk).NextBulletId;
            session.Data["energy"] = 0;
            session.Data["crazy"] = id;
            session.Data["crazyEnds"] = DateTime.UtcNow.AddSeconds(CrazySeconds + 5);
            session.Desk.SendAll("fish", "crazy", SocketServer.Array(id, session.User.Uid, type, CrazySeconds));
            session.Send("fish", "energy", SocketServer.Array(session.User.Uid, type, 0, EnergyNeed));
        }

        [SocketRoute("fish", "crazyhit")]
        static void CrazyHit(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (!session.InGame || Get(session, "crazy", 0) != (int)m.Number(1) || DateTime.UtcNow > (DateTime)session.Data["crazyEnds"]) return;
            Kill(session, m.Body is JsonArray body && body.Count > 2 ? body[2] as JsonArray : null, Get(session, "cannonLevel", MinMultiple), true);
        }

        /// <summary>fish/switch_cannon [type, level]: the table hears [uid, level, type]; the player its energy.</summary>
        [SocketRoute("fish", "switch_cannon")]
        static void SwitchCannon(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (!session.InGame) return;
            int type = (int)m.Number(0);
            int least = Get(session, "minMultiple", MinMultiple);
            int level = Math.Min(Math.Max((int)m.Number(1), least), least * 10);
            session.Data["cannonType"] = type;
            session.Data["cannonLevel"] = level;
            session.Desk.SendAll("fish", "switch_cannon", SocketServer.Array(session.User.Uid, level, type));
            session.Send("fish", "energy", SocketServer.Array(session.User.Uid, type, Get(session, "energy", 0), EnergyNeed));
        }

        /// <summary>fish/effects [speed, autofire, lockKing, lockBig]: the others see [uid, ...].</summary>
        [SocketRoute("fish", "effects")]
        static void Effects(SocketMessage m)
        {
            if (!m.Session.InGame || !(m.Body is JsonArray effects)) return;
            JsonArray body = SocketServer.Array(m.Session.User.Uid);
            foreach (JsonNode item in effects) body.Add(item == null ? null : item.DeepClone());
            m.Session.Desk.SendAll("fish", "effects", body, m.Session);
        }

        /// <summary>fish/lockon [uid, fishId, isLock]: the others see the lock.</summary>
        [SocketRoute("fish", "lockon")]
        static void Lockon(SocketMessage m)
        {
            if (!m.Session.InGame || m.Body == null) return;
            m.Session.Desk.SendAll("fish", "lockon", m.Body.DeepClone(), m.Session);
        }
    }
}
