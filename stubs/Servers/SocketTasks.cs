// Socket server stand-in: the fishing table's tasks and jackpot pools (the desk rooms' tables, game
// "fish"; the matches play for points and have neither). A task is one or two kinds of the fish the
// table sends, two or three of each to catch in TaskSeconds: fish/newtask {fishes: [[type, total,
// caught]], finishtime}, given when the player's table scene is in (game/ready) and at each
// fish/newtask the client sends (after an award or a failed task). A catch of a task fish gives
// fish/taskupdate [[type, caught]]; all caught gives fish/taskfinish [award] (the fish's pay at the
// table's least shot), which goes to the bag when it is claimed (the client adds it to the seat when
// its award button is clicked, then sends fish/newtask; one not claimed by the next ready is gone);
// time out gives fish/taskfail. The pools: a tenth of each stake goes to the shooter's pool; the
// player hears its own (fish/mypool n) and everyone at a fishing table the total of all (fish/pool
// {money, msg}), at the ready and at each stake.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Servers
{
    public class FishTask
    {
        /// <summary>[type, total, caught] for each kind.</summary>
        public List<int[]> Fish = new List<int[]>();
        public long Award;
    }

    public static class SocketTasks
    {
        public const int TaskSeconds = 120;
        /// <summary>A stake's share that goes to the pools: one part in this many.</summary>
        const int PoolPart = 10;

        static readonly ConditionalWeakTable<User, StrongBox<long>> s_Pools = new ConditionalWeakTable<User, StrongBox<long>>();

        /// <summary>SocketFish: the player's table scene is in: a task, the pools.</summary>
        public static void Ready(SocketSession session)
        {
            if (session.Game != "fish") return;
            NewTask(session);
            session.Send("fish", "mypool", s_Pools.GetOrCreateValue(session.User).Value);
            session.Send("fish", "pool", Total());
        }

        [SocketRoute("fish", "newtask", Game = "fish")]
        static void Asked(SocketMessage m)
        {
            if (!m.Session.InGame) return;
            object award;
            if (m.Session.Data.TryGetValue("award", out award)) m.User.BagMoney += (long)award;
            NewTask(m.Session);
        }

        static void NewTask(SocketSession session)
        {
            FishTable table = (FishTable)session.Desk.Table;
            List<int[]> kinds = new List<int[]>();
            foreach (int[] path in SocketFish.Paths)
            {
                if (!kinds.Exists(k => k[0] == path[1])) kinds.Add(new[] { path[1], path[3] });
            }
            FishTask task = new FishTask();
            for (int n = table.Random.Next(1, 3); n > 0 && kinds.Count > 0; n--)
            {
                int[] kind = kinds[table.Random.Next(kinds.Count)];
                kinds.Remove(kind);
                int total = table.Random.Next(2, 4);
                task.Fish.Add(new[] { kind[0], total, 0 });
                task.Award += (long)total * kind[1] * (int)session.Data["minMultiple"];
            }
            session.Data["task"] = task;
            session.Data.Remove("award");
            session.Send("fish", "newtask", new Dictionary<string, object> { { "fishes", task.Fish }, { "finishtime", TaskSeconds } });
            SocketServer.After(TaskSeconds, () =>
            {
                object held;
                if (!session.InGame || !session.Data.TryGetValue("task", out held) || held != task) return;
                session.Data.Remove("task");
                session.Send("fish", "taskfail", task.Fish);
            });
        }

        /// <summary>SocketFish: the player caught fish of these types.</summary>
        public static void Caught(SocketSession session, List<int> types)
        {
            object held;
            if (!session.Data.TryGetValue("task", out held)) return;
            FishTask task = (FishTask)held;
            bool counted = false;
            foreach (int type in types)
            {
                int[] fish = task.Fish.Find(f => f[0] == type && f[2] < f[1]);
                if (fish == null) continue;
                fish[2]++;
                counted = true;
            }
            if (!counted) return;
            session.Send("fish", "taskupdate", task.Fish.ConvertAll(f => new[] { f[0], f[2] }));
            if (task.Fish.Exists(f => f[2] < f[1])) return;
            session.Data.Remove("task");
            session.Data["award"] = task.Award;
            session.Send("fish", "taskfinish", new[] { task.Award });
        }

        /// <summary>SocketFish: a stake was taken; its share goes to the shooter's pool.</summary>
        public static void Stake(SocketSession session, int multiple)
        {
            if (session.Game != "fish") return;
            StrongBox<long> pool = s_Pools.GetOrCreateValue(session.User);
            pool.Value += multiple / PoolPart;
            session.Send("fish", "mypool", pool.Value);
            Dictionary<string, object> total = Total();
            foreach (SocketSession other in SocketServer.Sessions)
            {
                if (other.InGame && other.Game == "fish") other.Send("fish", "pool", total);
            }
        }

        /// <summary>The pools of all players (the store's users): {money, msg}.</summary>
        static Dictionary<string, object> Total()
        {
            long money = 0;
            StrongBox<long> pool;
            foreach (User user in Store.Users.Values)
            {
                if (s_Pools.TryGetValue(user, out pool)) money += pool.Value;
            }
            return new Dictionary<string, object> { { "money", money }, { "msg", "" } };
        }
    }
}
