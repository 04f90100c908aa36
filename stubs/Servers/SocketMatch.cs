// Socket server stand-in: the matches (the fishing game's match rooms, game "match"). Logging into a
// match room signs up for its next round: fish/apply (the match's rules) to the player (and
// fish/waitstart when a round is being played: the newcomer waits for the next), fish/newcn {playern}
// to all signed up. The sign-up closes a few seconds after the first player came: too few players get
// fish/matchcancel (the minimum) and stay signed up for the next sign-up; otherwise they play a round,
// seated four to a table at free desks, and get game/enter (the table, and "lefttime"). A round is a
// fishing table played with match points (initmoney): unitgrow_start [seconds, new unit] and
// unitgrowtip [seconds] before the unit grows, newranks {ranks [[name, rank, points, uid]], cn} after
// each catch, waitingstep2 [rank, seconds left] when its first stage ends, and sendaward {rank,
// award...} at its end, when the prizes go to the bags. Times are real seconds, short (a stand-in).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Servers
{
    /// <summary>A round being played: its players (leavers taken out).</summary>
    public class MatchRound
    {
        public List<SocketSession> Players = new List<SocketSession>();
        public DateTime Ends;
        public bool Over;
    }

    public class SocketMatchState
    {
        /// <summary>Signed up for the next round, in the order they came.</summary>
        public List<SocketSession> Applicants = new List<SocketSession>();
        public DateTime SignupEnds;
        /// <summary>Counts the sign-ups, so the timer of one that closed early does nothing.</summary>
        public int Signup;
        public List<MatchRound> Rounds = new List<MatchRound>();
    }

    public static class SocketMatch
    {
        public const int MinPlayers = 2;
        public const int MaxPlayers = 8;
        public const double SignupSeconds = 1.5;
        public const double MatchSeconds = 6;
        public const double StageSeconds = 3;
        public const double UnitgrowSeconds = 2;
        public const int InitMoney = 10000;
        /// <summary>The prize of each rank (1st, 2nd, 3rd).</summary>
        static readonly long[] s_Prizes = { 1000, 500, 200 };

        static SocketMatchState StateOf(SocketRoom room)
        {
            if (room.State == null) room.State = new SocketMatchState();
            return (SocketMatchState)room.State;
        }

        static int Unit(SocketRoom room)
        {
            return (int)Math.Max(10, room.Info.UnitMoney);
        }

        /// <summary>A player logged into the match room: signed up for the next round.</summary>
        [SocketRoute("connection", "joined", Game = "match")]
        static void Joined(SocketMessage m)
        {
            SocketRoom room = m.Session.Room;
            SocketMatchState state = StateOf(room);
            bool full = state.Applicants.Count >= MaxPlayers;
            if (!full)
            {
                state.Applicants.Add(m.Session);
                if (state.Applicants.Count == 1) OpenSignup(room, state);
            }
            m.Session.Send("fish", "apply", ApplyInfo(room, state, full));
            if (state.Rounds.Exists(r => !r.Over)) m.Session.Send("fish", "waitstart", 0);
            SendCount(state);
        }

        static void OpenSignup(SocketRoom room, SocketMatchState state)
        {
            int signup = ++state.Signup;
            state.SignupEnds = DateTime.UtcNow.AddSeconds(SignupSeconds);
            SocketServer.After(SignupSeconds, () => SignupOver(room, signup));
        }

        static Dictionary<string, object> ApplyInfo(SocketRoom room, SocketMatchState state, bool full)
        {
            List<object> awards = new List<object>();
            for (int i = 0; i < s_Prizes.Length; i++) awards.Add(new object[] { "第" + (i + 1) + "名", s_Prizes[i] + "金币" });
            int rest = (int)Math.Ceiling(Math.Max(0, (state.SignupEnds - DateTime.UtcNow).TotalSeconds));
            return new Dictionary<string, object>
            {
                { "matchtime", (int)MatchSeconds + "秒" }, { "requirements", "金币不少于" + room.Info.MinMoney },
                { "champion_award", s_Prizes[0] + "金币" }, { "restseconds", rest }, { "mincn", MinPlayers }, { "maxcn", MaxPlayers },
                { "initmoney", InitMoney }, { "unit_money", Unit(room) }, { "join_rank", s_Prizes.Length }, { "awards", awards },
                { "strange", false }, { "late", false }, { "full", full }, { "cantrebuy", false }, { "delay", false }, { "close", false },
            };
        }

        static void SendCount(SocketMatchState state)
        {
            foreach (SocketSession session in state.Applicants) session.Send("fish", "newcn", new Dictionary<string, object> { { "playern", state.Applicants.Count } });
        }

        /// <summary>A player leaving the room leaves the sign-up, or its round (its table goes on without it).</summary>
        [SocketRoute("connection", "leaving", Game = "match")]
        static void Leaving(SocketMessage m)
        {
            SocketMatchState state = StateOf(m.Session.Room);
            if (state.Applicants.Remove(m.Session)) SendCount(state);
            foreach (MatchRound round in state.Rounds) round.Players.Remove(m.Session);
            m.Session.Data.Remove("matchScore");
        }

        static void SignupOver(SocketRoom room, int signup)
        {
            SocketMatchState state = StateOf(room);
            if (signup != state.Signup || state.Applicants.Count == 0) return;
            if (state.Applicants.Count < MinPlayers)
            {
                foreach (SocketSession session in state.Applicants) session.Send("fish", "matchcancel", MinPlayers);
                OpenSignup(room, state);
                return;
            }
            MatchRound round = new MatchRound { Players = new List<SocketSession>(state.Applicants), Ends = DateTime.UtcNow.AddSeconds(MatchSeconds) };
            state.Applicants.Clear();
            state.Rounds.Add(round);
            // Four to a table, at the desks nobody sits at.
            List<SocketDesk> free = room.Desks.FindAll(d => Array.TrueForAll(d.Seats, s => s == null));
            for (int i = 0; i < round.Players.Count; i++)
            {
                SocketSession session = round.Players[i];
                SocketDesk desk = free[i / SocketRooms.SeatCount];
                desk.Seats[i % SocketRooms.SeatCount] = session;
                session.Desk = desk;
                session.Seat = i % SocketRooms.SeatCount;
                session.Data["matchScore"] = (long)InitMoney;
            }
            foreach (SocketSession session in round.Players)
            {
                session.InGame = true;
                session.Data["startMoney"] = session.User.BagMoney;
                SocketFish.Enter(session, new Dictionary<string, object> { { "lefttime", (int)MatchSeconds } }, Unit(room));
                session.Desk.Playing = true;
            }
            SocketServer.After(0.5, () => Send(round, "unitgrow_start", SocketServer.Array((int)UnitgrowSeconds, Unit(room) * 2)));
            SocketServer.After(UnitgrowSeconds - 1, () => Send(round, "unitgrowtip", 1));
            SocketServer.After(StageSeconds, () => StageOver(round));
            SocketServer.After(MatchSeconds, () => MatchOver(state, round));
        }

        /// <summary>game/ready: the match table's scene is in; the fish come.</summary>
        [SocketRoute("game", "ready", Game = "match")]
        static void Ready(SocketMessage m)
        {
            if (m.Session.InGame) SocketFish.Ready(m.Session);
        }

        static void Send(MatchRound round, string tag, object body)
        {
            if (round.Over) return;
            foreach (SocketSession session in round.Players) session.Send("fish", tag, body is JsonNode node ? node.DeepClone() : body);
        }

        /// <summary>The round's players by match points, best first.</summary>
        static List<SocketSession> Ranked(MatchRound round)
        {
            List<SocketSession> ranked = new List<SocketSession>(round.Players);
            ranked.Sort((a, b) => Score(b).CompareTo(Score(a)));
            return ranked;
        }

        static long Score(SocketSession session)
        {
            object score;
            return session.Data.TryGetValue("matchScore", out score) ? (long)score : 0;
        }

        /// <summary>After a catch at a match table: the ranks to every player of its round.</summary>
        public static void SendRanks(SocketSession catcher)
        {
            MatchRound round = StateOf(catcher.Room).Rounds.Find(r => !r.Over && r.Players.Contains(catcher));
            if (round == null) return;
            List<object> ranks = new List<object>();
            List<SocketSession> ranked = Ranked(round);
            for (int i = 0; i < ranked.Count; i++) ranks.Add(new object[] { ranked[i].User.Nickname, i + 1, Score(ranked[i]), ranked[i].User.Uid });
            Send(round, "newranks", new Dictionary<string, object> { { "ranks", ranks }, { "cn", ranked.Count } });
        }

        static void StageOver(MatchRound round)
        {
            if (round.Over) return;
            List<SocketSession> ranked = Ranked(round);
            int left = (int)Math.Ceiling((round.Ends - DateTime.UtcNow).TotalSeconds);
            for (int i = 0; i < ranked.Count; i++) ranked[i].Send("fish", "waitingstep2", SocketServer.Array(i + 1, left));
        }

        /// <summary>The end: each player hears its rank; the prizes go to the bags; the tables close.</summary>
        static void MatchOver(SocketMatchState state, MatchRound round)
        {
            List<SocketSession> ranked = Ranked(round);
            List<object> top10 = new List<object>();
            for (int i = 0; i < ranked.Count && i < 10; i++) top10.Add(new object[] { ranked[i].User.Nickname, Score(ranked[i]) });
            for (int i = 0; i < ranked.Count; i++)
            {
                SocketSession session = ranked[i];
                long prize = i < s_Prizes.Length ? s_Prizes[i] : 0;
                session.User.BagMoney += prize;
                session.Send("fish", "sendaward", new Dictionary<string, object>
                {
                    { "item", 0 }, { "reason", "" }, { "award", prize > 0 ? prize + "金币" : "" }, { "cn", ranked.Count },
                    { "gotticket", false }, { "top10", top10 }, { "rank", i + 1 }, { "datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                });
                SocketRooms.StandUp(session);
                session.Data.Remove("matchScore");
            }
            round.Over = true;
            state.Rounds.Remove(round);
        }
    }
}
