// Socket server stand-in: the matches (the fishing game's match rooms, game "match"). Logging into a
// match room signs up for its next round: fish/apply (the match's rules) to the player, fish/newcn
// {playern} to all signed up. When the sign-up time is over, too few players get fish/matchcancel (the
// minimum) and stay signed up for the next round; otherwise they are seated four to a table and get
// game/enter (the table, and "lefttime"), a player left alone gets fish/waitstart and waits for the next
// round. A match is a fishing table played with match points (initmoney): unitgrow_start [seconds,
// new unit] and unitgrowtip [seconds] before the unit grows, newranks {ranks [[name, rank, points,
// uid]], cn} after each catch, waitingstep2 [rank, seconds left] when the first stage ends, and
// sendaward {rank, award...} at the end, when the winner's prize goes to the bag. Times are real
// seconds (short: this is a stand-in).
using System;
using System.Collections.Generic;

namespace Servers
{
    public class SocketMatchState
    {
        /// <summary>Signed up for the next round, in the order they came.</summary>
        public List<SocketSession> Applicants = new List<SocketSession>();
        /// <summary>Playing the running round (empty: none runs).</summary>
        public List<SocketSession> Players = new List<SocketSession>();
        public DateTime SignupEnds;
        public DateTime MatchEnds;
        /// <summary>Counts the rounds, so the timers of a round that ended do nothing.</summary>
        public int Round;
    }

    public static class SocketMatch
    {
        public const int MinPlayers = 2;
        public const int MaxPlayers = 8;
        public const double SignupSeconds = 5;
        public const double MatchSeconds = 20;
        public const double StageSeconds = 10;
        public const double UnitgrowSeconds = 6;
        public const int InitMoney = 10000;
        /// <summary>The prize of each rank (1st, 2nd, 3rd), as the match's rules show it.</summary>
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
            if (!full) state.Applicants.Add(m.Session);
            if (state.Applicants.Count == 1 && !full)
            {
                state.SignupEnds = DateTime.UtcNow.AddSeconds(SignupSeconds);
                int round = state.Round;
                SocketServer.After(SignupSeconds, () => SignupOver(room, round));
            }
            m.Session.Send("fish", "apply", ApplyInfo(room, state, full));
            SendCount(state);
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

        /// <summary>A player leaving the room leaves the sign-up (and the match: its table goes on without it).</summary>
        [SocketRoute("connection", "leaving", Game = "match")]
        static void Leaving(SocketMessage m)
        {
            SocketMatchState state = StateOf(m.Session.Room);
            if (state.Applicants.Remove(m.Session)) SendCount(state);
            state.Players.Remove(m.Session);
            m.Session.Data.Remove("matchScore");
        }

        static void SignupOver(SocketRoom room, int round)
        {
            SocketMatchState state = StateOf(room);
            if (round != state.Round || state.Applicants.Count == 0) return;
            if (state.Applicants.Count < MinPlayers)
            {
                foreach (SocketSession session in state.Applicants) session.Send("fish", "matchcancel", MinPlayers);
                NextSignup(room, state);
                return;
            }
            // Four to a table; one left alone waits for the next round.
            List<SocketSession> playing = new List<SocketSession>(state.Applicants);
            SocketSession alone = playing.Count % SocketRooms.SeatCount == 1 ? playing[playing.Count - 1] : null;
            if (alone != null) playing.Remove(alone);
            state.Applicants.Clear();
            if (alone != null)
            {
                state.Applicants.Add(alone);
                alone.Send("fish", "waitstart", 0);
            }
            state.Round++;
            state.Players = playing;
            state.MatchEnds = DateTime.UtcNow.AddSeconds(MatchSeconds);
            for (int i = 0; i < playing.Count; i++)
            {
                SocketSession session = playing[i];
                SocketDesk desk = room.Desks[i / SocketRooms.SeatCount];
                SocketRooms.StandUp(session);
                desk.Seats[i % SocketRooms.SeatCount] = session;
                session.Desk = desk;
                session.Seat = i % SocketRooms.SeatCount;
                session.Data["matchScore"] = (long)InitMoney;
                session.Data["matchShots"] = 0;
            }
            foreach (SocketSession session in playing)
            {
                session.InGame = true;
                session.Data["startMoney"] = session.User.BagMoney;
                SocketFish.Enter(session, new Dictionary<string, object> { { "lefttime", (int)MatchSeconds } }, Unit(room));
                session.Desk.Playing = true;
            }
            int current = state.Round;
            SocketServer.After(0.5, () => Send(state, current, "unitgrow_start", SocketServer.Array((int)UnitgrowSeconds, Unit(room) * 2)));
            SocketServer.After(UnitgrowSeconds - 2, () => Send(state, current, "unitgrowtip", 2));
            SocketServer.After(StageSeconds, () => StageOver(state, current));
            SocketServer.After(MatchSeconds, () => MatchOver(room, state, current));
            if (alone != null) NextSignup(room, state);
        }

        /// <summary>game/ready: the match table's scene is in; the fish come.</summary>
        [SocketRoute("game", "ready", Game = "match")]
        static void Ready(SocketMessage m)
        {
            if (m.Session.InGame) SocketFish.Ready(m.Session);
        }

        static void NextSignup(SocketRoom room, SocketMatchState state)
        {
            if (state.Applicants.Count == 0) return;
            state.SignupEnds = DateTime.UtcNow.AddSeconds(SignupSeconds);
            int round = state.Round;
            SocketServer.After(SignupSeconds, () => SignupOver(room, round));
        }

        static void Send(SocketMatchState state, int round, string tag, object body)
        {
            if (round != state.Round) return;
            foreach (SocketSession session in state.Players) session.Send("fish", tag, body is System.Text.Json.Nodes.JsonNode node ? node.DeepClone() : body);
        }

        /// <summary>The players by match points, best first.</summary>
        static List<SocketSession> Ranked(SocketMatchState state)
        {
            List<SocketSession> ranked = new List<SocketSession>(state.Players);
            ranked.Sort((a, b) => Score(b).CompareTo(Score(a)));
            return ranked;
        }

        static long Score(SocketSession session)
        {
            object score;
            return session.Data.TryGetValue("matchScore", out score) ? (long)score : 0;
        }

        /// <summary>After a catch at a match table: the ranks to every player of the match.</summary>
        public static void SendRanks(SocketRoom room)
        {
            SocketMatchState state = StateOf(room);
            List<object> ranks = new List<object>();
            List<SocketSession> ranked = Ranked(state);
            for (int i = 0; i < ranked.Count; i++) ranks.Add(new object[] { ranked[i].User.Nickname, i + 1, Score(ranked[i]), ranked[i].User.Uid });
            Send(state, state.Round, "newranks", new Dictionary<string, object> { { "ranks", ranks }, { "cn", ranked.Count } });
        }

        static void StageOver(SocketMatchState state, int round)
        {
            if (round != state.Round) return;
            List<SocketSession> ranked = Ranked(state);
            int left = (int)Math.Ceiling((state.MatchEnds - DateTime.UtcNow).TotalSeconds);
            for (int i = 0; i < ranked.Count; i++) ranked[i].Send("fish", "waitingstep2", SocketServer.Array(i + 1, left));
        }

        /// <summary>The end: each player hears its rank; the prizes go to the bags.</summary>
        static void MatchOver(SocketRoom room, SocketMatchState state, int round)
        {
            if (round != state.Round) return;
            List<SocketSession> ranked = Ranked(state);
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
            state.Players = new List<SocketSession>();
            state.Round++;
        }
    }
}
