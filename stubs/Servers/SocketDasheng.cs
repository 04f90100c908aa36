// Socket server stand-in: the Da-Sheng boss at the fishing tables of the Da-Sheng game's rooms (the
// fishing game's room type 20). A second after a player is ready at such a table (and a minute after
// each boss has gone) the boss comes: fish/dasheng [path, bossId, 0, [], 0, 0] (the client's tips and
// music; the other numbers are not read) and fish/skill_path [path, bossId] (the boss on its path).
// Its attacks come from the boss's own clip on the client of the table's first player: a skill_start
// [skill] warns (open_baodian 1: the break window is open), the next one strikes: the skill falls on
// the players at the table (2 dasheng_stop, 3 dasheng_reset, 4 dasheng_slow: [seconds, [uids]]) until
// their skill_over [skill] (then the table hears skill_over). A shot at the boss in the window
// (is_break "uid") breaks the attack, whose strike then falls on no one: the table hears is_break 1 and
// dasheng_reward [uid, seat, reward, skill], and the breaker's bag gets the reward (twenty times the
// breaker's cannon level); a break out of the window gets break_error. After two attacks, broken or
// not, the boss leaves (dasheng_leave).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace Servers
{
    /// <summary>The Da-Sheng boss at a table and the attack it is making.</summary>
    public class DashengAtTable
    {
        public int Id;
        /// <summary>The skill of the attack warned of, its window open (-1: none).</summary>
        public int Warned = -1;
        /// <summary>True when the attack warned of was broken (its strike falls on no one).</summary>
        public bool Broken;
        /// <summary>The skill on the players now (-1: none).</summary>
        public int Casting = -1;
        public int Attacks;
    }

    public static class SocketDasheng
    {
        public const int RoomType = 20;
        /// <summary>The boss's path (the client's FishPathSolo8 table).</summary>
        public const int PathId = 495;
        public const int SkillSeconds = 5;
        public const int BreakOdds = 20;
        const double FirstAfter = 1;
        const double NextAfter = 60;
        const int AttacksEach = 2;
        static readonly string[] s_SkillTags = { null, null, "dasheng_stop", "dasheng_reset", "dasheng_slow" };

        /// <summary>The boss of each table's game (gone with the game's table).</summary>
        static readonly ConditionalWeakTable<FishTable, DashengAtTable> s_Bosses = new ConditionalWeakTable<FishTable, DashengAtTable>();

        [SocketRoute("game", "ready", Game = "fish")]
        static void Ready(SocketMessage m)
        {
            SocketSession session = m.Session;
            SocketServer.After(FirstAfter, () =>
            {
                if (session.Desk != null && session.InGame) Come(session.Desk);
            });
        }

        /// <summary>The boss comes to a Da-Sheng table where a game runs and no boss is.</summary>
        static void Come(SocketDesk desk)
        {
            FishTable table = desk.Table as FishTable;
            DashengAtTable boss;
            if (desk.Room.Info.RoomType != RoomType || table == null || desk.InGame.Count == 0 || s_Bosses.TryGetValue(table, out boss)) return;
            boss = new DashengAtTable { Id = ++table.NextFishId };
            s_Bosses.Add(table, boss);
            desk.SendAll("fish", "dasheng", SocketServer.Array(PathId, boss.Id, 0, new JsonArray(), 0, 0));
            desk.SendAll("fish", "skill_path", SocketServer.Array(PathId, boss.Id));
        }

        static DashengAtTable BossOf(SocketSession session)
        {
            FishTable table = session.Desk != null ? session.Desk.Table as FishTable : null;
            DashengAtTable boss;
            return table != null && session.InGame && s_Bosses.TryGetValue(table, out boss) ? boss : null;
        }

        /// <summary>fish/skill_start skill (2 to 4), from the table's first player: a warning, then the strike.</summary>
        [SocketRoute("fish", "skill_start", Game = "fish")]
        static void SkillStart(SocketMessage m)
        {
            SocketSession session = m.Session;
            DashengAtTable boss = BossOf(session);
            int skill = (int)SocketServer.Number(m.Body);
            if (boss == null || boss.Casting >= 0 || skill < 2 || skill >= s_SkillTags.Length || session.Desk.InGame[0] != session) return;
            SocketDesk desk = session.Desk;
            if (boss.Broken)
            {
                boss.Broken = false;
                return;
            }
            if (boss.Warned < 0)
            {
                boss.Warned = skill;
                desk.SendAll("fish", "open_baodian", 1);
                return;
            }
            boss.Casting = boss.Warned;
            boss.Warned = -1;
            boss.Attacks++;
            JsonArray uids = new JsonArray();
            foreach (SocketSession player in desk.InGame) uids.Add(player.User.Uid);
            desk.SendAll("fish", s_SkillTags[boss.Casting], SocketServer.Array(SkillSeconds, uids));
        }

        /// <summary>fish/skill_over skill: the skill's seconds are over (the first player to say so ends it).</summary>
        [SocketRoute("fish", "skill_over", Game = "fish")]
        static void SkillOver(SocketMessage m)
        {
            DashengAtTable boss = BossOf(m.Session);
            int skill = (int)SocketServer.Number(m.Body);
            if (boss == null || boss.Casting != skill) return;
            boss.Casting = -1;
            m.Session.Desk.SendAll("fish", "skill_over", skill);
            Attacked(m.Session.Desk, boss);
        }

        /// <summary>fish/is_break "uid": the uid's shot met the boss in its break window.</summary>
        [SocketRoute("fish", "is_break", Game = "fish")]
        static void IsBreak(SocketMessage m)
        {
            SocketSession session = m.Session;
            DashengAtTable boss = BossOf(session);
            if (boss == null) return;
            string uid = SocketServer.Text(m.Body);
            SocketSession breaker = session.Desk.InGame.Find(s => s.User.Uid.ToString() == uid);
            if (boss.Warned < 0 || breaker == null)
            {
                session.Send("fish", "break_error");
                return;
            }
            int skill = boss.Warned;
            boss.Warned = -1;
            boss.Broken = true;
            boss.Attacks++;
            long reward = (long)BreakOdds * (int)breaker.Data["cannonLevel"];
            breaker.User.BagMoney += reward;
            session.Desk.SendAll("fish", "is_break", 1);
            session.Desk.SendAll("fish", "dasheng_reward", SocketServer.Array(breaker.User.Uid, breaker.Seat, reward, skill));
            Attacked(session.Desk, boss);
        }

        /// <summary>After its attacks the boss leaves; the next comes a minute later.</summary>
        static void Attacked(SocketDesk desk, DashengAtTable boss)
        {
            if (boss.Attacks < AttacksEach) return;
            s_Bosses.Remove((FishTable)desk.Table);
            desk.SendAll("fish", "dasheng_leave", null);
            SocketServer.After(NextAfter, () => Come(desk));
        }
    }
}
