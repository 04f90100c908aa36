// Socket server stand-in: the fishing table's debug replies (type "game_debug"), from the totals the
// table keeps per player (SocketFish counts each shot and each hit here). control_info gives, for each
// player at the table, their shots, stakes and payouts since coming to the room and their return
// (game_debug/control_info [{step, level, bullet_num, cost_money, win_money, reward_value, real_reward,
// bullet_score, bomb_pool, newbee, desk_state, *_bonus}]; this table has no odds control, pool, newcomer
// points or bonuses: those are 0, the expected return is 1, a catch paying its odds once in its odds).
// test_fishrate starts a test: the player's totals from now on; debugresult gives them
// (game_debug/debugresult {cost_money, win_money, reward, real_reward, crazy_win, crazy_cost (the
// frenzy's shots are free), fishes: [[fish type, caught, stakes on it, its payouts]]}).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Servers
{
    /// <summary>A player's shots, stakes and payouts in the room (since coming, or since a test started).</summary>
    public class FishTotals
    {
        public int Shots;
        public long Cost;
        public long Win;
        public long CrazyWin;
        public int LastMultiple;
        /// <summary>Fish type -> [caught, stakes, payouts].</summary>
        public SortedDictionary<int, long[]> Fish = new SortedDictionary<int, long[]>();
    }

    public static class SocketDebug
    {
        static FishTotals Totals(SocketSession session, string name)
        {
            object totals;
            if (!session.Data.TryGetValue(name, out totals))
            {
                totals = new FishTotals();
                session.Data[name] = totals;
            }
            return (FishTotals)totals;
        }

        /// <summary>SocketFish: a shot of that multiple was made.</summary>
        public static void Shot(SocketSession session, int multiple)
        {
            foreach (string name in new[] { "totals", "test" })
            {
                if (name == "test" && !session.Data.ContainsKey(name)) continue;
                FishTotals totals = Totals(session, name);
                totals.Shots++;
                totals.Cost += multiple;
                totals.LastMultiple = multiple;
            }
        }

        /// <summary>SocketFish: a fish was hit at that stake and paid pay (0: it lives); crazy: by the frenzy.</summary>
        public static void Hit(SocketSession session, FishOnTable fish, int stake, long pay, bool crazy)
        {
            foreach (string name in new[] { "totals", "test" })
            {
                if (name == "test" && !session.Data.ContainsKey(name)) continue;
                FishTotals totals = Totals(session, name);
                if (crazy) totals.CrazyWin += pay;
                else totals.Win += pay;
                long[] kind;
                if (!totals.Fish.TryGetValue(fish.Type, out kind)) totals.Fish[fish.Type] = kind = new long[3];
                if (pay > 0) kind[0]++;
                kind[1] += stake;
                kind[2] += pay;
            }
        }

        static double Rate(long win, long cost)
        {
            return cost > 0 ? (double)win / cost : 0;
        }

        [SocketRoute("game_debug", "control_info", Game = "fish")]
        static void ControlInfo(SocketMessage m)
        {
            if (!m.Session.InGame) return;
            JsonArray players = new JsonArray();
            foreach (SocketSession player in m.Session.Desk.InGame)
            {
                FishTotals totals = Totals(player, "totals");
                JsonObject info = new JsonObject();
                info["step"] = 0;
                info["level"] = 0;
                info["bullet_num"] = totals.Shots;
                info["cost_money"] = totals.Cost;
                info["win_money"] = totals.Win + totals.CrazyWin;
                info["reward_value"] = 1;
                info["real_reward"] = Rate(totals.Win + totals.CrazyWin, totals.Cost);
                info["bullet_score"] = totals.LastMultiple;
                info["bomb_pool"] = 0;
                info["newbee"] = 0;
                info["desk_state"] = 0;
                foreach (string bonus in new[] { "desk_state_bonus", "control_level_bonus", "desk_member_bonus", "begin_bonus", "newbee_bonus", "rate_bonus" }) info[bonus] = 0;
                players.Add(info);
            }
            m.Session.Send("game_debug", "control_info", players);
        }

        [SocketRoute("game_debug", "test_fishrate", Game = "fish")]
        static void TestFishRate(SocketMessage m)
        {
            if (m.Session.InGame) m.Session.Data["test"] = new FishTotals();
        }

        [SocketRoute("game_debug", "debugresult", Game = "fish")]
        static void DebugResult(SocketMessage m)
        {
            if (!m.Session.InGame) return;
            FishTotals totals = Totals(m.Session, m.Session.Data.ContainsKey("test") ? "test" : "totals");
            JsonArray fishes = new JsonArray();
            foreach (KeyValuePair<int, long[]> kind in totals.Fish) fishes.Add(SocketServer.Array(kind.Key, kind.Value[0], kind.Value[1], kind.Value[2]));
            JsonObject body = new JsonObject();
            body["cost_money"] = totals.Cost;
            body["win_money"] = totals.Win;
            body["reward"] = 1;
            body["real_reward"] = Rate(totals.Win + totals.CrazyWin, totals.Cost);
            body["crazy_win"] = totals.CrazyWin;
            body["crazy_cost"] = 0;
            body["fishes"] = fishes;
            m.Session.Send("game_debug", "debugresult", body);
        }
    }
}
