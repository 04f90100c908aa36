// Socket server stand-in: the Sichuan mahjong table of a mahjong room (rooms of SocketSession.Game
// "scmj"). The desk hall (seat list, sitting down) works as for the other desk rooms; the player who
// sits down gets a table whose three other seats the server plays itself: each draws and discards
// what it drew, and never claims. A round: everyone ready (game/ready, or game/continue after a
// round), the dealer (the player's seat) is named (k) and a shuffled wall of 108 tiles dealt (run:
// the player's tiles and the base), the lacking suit is asked (dq) and told for each seat (dqc), the
// dealer's turn comes as a draw of no tile (m); then draws (m) and discards (o) go round. What the
// player may claim (hu, kong, peng, the tiles that would win after each discard) is worked out from
// the hands the table holds and sent with the draw or the discard; the player answers scmjxh/f:
// [1] hu, [2, [tile]] kong, [3, [tile]] peng, [0, []]
// pass (the claim bar's order: 0 hu, 1 kong, 2 peng). A peng gives p, a kong b (with its replacement
// tile and the scores), a win w (the player's seat then sits out in 1082, plays on by itself in
// 1081). When the wall is empty the round ends (end: each seat's tiles, score and score items; mg:
// the money). scmjxh/t 1/0 hands the player's turns to the server (auto-play) and back; game/hurry
// sends a quick-chat line to the table; scmjxh/roll plays the slot game; game/changedesk takes the
// player back to the desk hall. A player who leaves in the middle of a round keeps the seat (the
// table waits at its turn) and sits down at the same table again (game/enter, then run2 with the
// table as it is) when coming back to the room. Tests may set the next wall's first tiles
// (NextWall: the dealer's 14, then 13 for each following seat, then the draws) and the next slot
// outcome (NextRoll).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Servers
{
    /// <summary>A meld shown on the table: a peng or a kong and who gave its tile.</summary>
    public class MahjongMeld
    {
        public int Tile;
        /// <summary>1 peng, 2 concealed kong, 3 kong of a discard, 4 kong added to a peng.</summary>
        public int Kind;
        public int FromUid;
    }

    /// <summary>One score item of a round: who gained or paid, against whom, for what.</summary>
    public class MahjongScore
    {
        public List<int> Uids = new List<int>();
        public long Score;
        /// <summary>Kind (the settlement's names: 1 hu, 2 its payer, 3 self-drawn, 4 its payers,
        /// 5 kong, 6 its payer, 7 concealed kong, 8 its payers), pattern, roots, extra roots.</summary>
        public int[] Types;
    }

    /// <summary>A seat: the player on it (or the server's own), its tiles and what it won.</summary>
    public class MahjongSeat
    {
        public SocketSession Session;
        public bool Bot;
        public int Uid;
        public string Nickname = "";
        public int AvatarNo;
        public long BotMoney;
        public bool Ready;
        /// <summary>The lacking suit: 1 tong (11-19), 2 tiao (21-29), 3 wan (31-39); 0 not chosen.</summary>
        public int Que;
        public bool Auto;
        public List<int> Hand = new List<int>();
        public List<int> Discards = new List<int>();
        public List<MahjongMeld> Melds = new List<MahjongMeld>();
        /// <summary>Wins: tile, 1 self-drawn / 0 not, the giver's uid, fan.</summary>
        public List<int[]> Hus = new List<int[]>();
        public List<MahjongScore> Gains = new List<MahjongScore>();
        public List<MahjongScore> Losses = new List<MahjongScore>();
        public long RoundScore;

        public bool Human { get { return !Bot; } }
    }

    /// <summary>A mahjong desk while players sit at it.</summary>
    public class MahjongTable
    {
        public SocketDesk Desk;
        public string GameId;
        public MahjongSeat[] Seats = new MahjongSeat[4];
        public List<int> Wall = new List<int>();
        public int Dealer;
        /// <summary>0 waiting for ready, 1 choosing the lacking suit, 2 playing, 3 round over.</summary>
        public int Phase;
        /// <summary>The seat whose answer is awaited (-1: none, a draw comes next).</summary>
        public int Turn;
        /// <summary>True: Turn must discard; false: Turn may claim the last discard.</summary>
        public bool MustDiscard;
        public int LastTile;
        public int LastFrom = -1;
        /// <summary>Raised on each round and change, so late timers of an old state do nothing.</summary>
        public int Version;
        public Random Random = new Random();

        public bool Running { get { return Phase == 1 || Phase == 2; } }
    }

    public static class SocketMahjong
    {
        /// <summary>Seconds the server waits before each move of a seat it plays.</summary>
        const double MoveDelay = 0.1;
        const long BotMoney = 100000;

        /// <summary>The next round's wall starts with these tiles (the rest shuffled); used once.</summary>
        public static List<int> NextWall;
        /// <summary>The next slot roll's outcome (0-11); used once.</summary>
        public static int? NextRoll;

        static readonly Dictionary<SocketDesk, MahjongTable> s_Tables = new Dictionary<SocketDesk, MahjongTable>();

        /// <summary>Base fan of each win pattern (the settlement's pattern numbers).</summary>
        static readonly int[] s_PatternFan = { 0, 1, 2, 3, 3, 3, 3, 3, 4, 4, 5, 5, 5, 5, 5, 6, 6, 6, 6 };
        /// <summary>The slot game's payout rates by pattern: none, same suit, pair, wind pair, dragon
        /// pair, straight, three, wind three, dragon three, all jokers.</summary>
        static readonly double[] s_SlotRates = { 0, 0.5, 1, 2, 5, 10, 30, 60, 100, 500 };

        static readonly Random s_Random = new Random();
        /// <summary>The client's "nothing here" value: [null].</summary>
        static readonly object[] s_None = { null };

        public static MahjongTable TableOf(SocketSession session)
        {
            MahjongTable table;
            return session.Desk != null && s_Tables.TryGetValue(session.Desk, out table) ? table : null;
        }

        static int SeatOf(MahjongTable table, SocketSession session)
        {
            for (int i = 0; i < 4; i++) if (table.Seats[i] != null && table.Seats[i].Session == session) return i;
            return -1;
        }

        // ---------------------------------------------------------------- desk hall

        /// <summary>The desk hall of a mahjong room; a player whose table still plays sits down at it again.</summary>
        [SocketRoute("connection", "joined", Game = "scmj")]
        static void Joined(SocketMessage m)
        {
            SocketSession session = m.Session;
            foreach (KeyValuePair<SocketDesk, MahjongTable> pair in s_Tables)
            {
                if (pair.Key.Room != session.Room || !pair.Value.Running) continue;
                for (int i = 0; i < 4; i++)
                {
                    MahjongSeat seat = pair.Value.Seats[i];
                    if (seat != null && seat.Human && seat.Session == null && seat.Uid == session.User.Uid && pair.Key.Seats[i] == null)
                    {
                        seat.Session = session;
                        seat.Auto = false;
                        SitDown(session, pair.Key, i);
                        SendEnter(pair.Value, seat);
                        SendRejoin(pair.Value, i);
                        return;
                    }
                }
            }
            if ((bool)session.Data["fixseat"]) session.Send("seatmatch", "seatlist", SocketRooms.SeatList(session.Room));
        }

        /// <summary>seatmatch/sit [deskId, seat] (desk 0, seat -1: any free seat), as in the other desk rooms.</summary>
        [SocketRoute("seatmatch", "sit", Game = "scmj")]
        static void Sit(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (session.User == null) return;
            int deskId = (int)m.Number(0);
            int seatNo = (int)m.Number(1);
            SocketDesk desk = null;
            if (deskId == 0 && seatNo == -1)
            {
                foreach (SocketDesk d in session.Room.Desks)
                {
                    if (!s_Tables.ContainsKey(d) && Array.TrueForAll(d.Seats, s => s == null))
                    {
                        desk = d;
                        seatNo = 0;
                        break;
                    }
                }
            }
            else
            {
                desk = session.Room.Desks.Find(d => d.Id == deskId);
            }
            int fail = -1;
            if (desk == null || seatNo < 0 || seatNo >= SocketRooms.SeatCount) fail = 0;
            else if (desk.Seats[seatNo] != null || s_Tables.ContainsKey(desk)) fail = 1;
            else if (session.User.BagMoney < session.Room.Info.MinMoney) fail = 3;
            if (fail >= 0)
            {
                session.Send("seatmatch", "sit_fail", fail);
                return;
            }
            SocketRooms.StandUp(session);
            SitDown(session, desk, seatNo);
            MahjongTable table = new MahjongTable { Desk = desk, GameId = session.Room.Info.GameId };
            for (int i = 0; i < 4; i++)
            {
                table.Seats[i] = i == seatNo
                    ? new MahjongSeat { Session = session, Uid = session.User.Uid }
                    : new MahjongSeat { Bot = true, Uid = 900000 + desk.Id * 10 + i, Nickname = "机器人" + i, AvatarNo = i + 1, BotMoney = BotMoney, Ready = true };
            }
            s_Tables[desk] = table;
            SendEnter(table, table.Seats[seatNo]);
        }

        static void SitDown(SocketSession session, SocketDesk desk, int seat)
        {
            desk.Seats[seat] = session;
            session.Desk = desk;
            session.Seat = seat;
            session.InGame = true;
            session.Data["startMoney"] = session.User.BagMoney;
            session.Room.SendHall("seatmatch", "on_sitdown", new object[] { desk.Id, session.User.Uid, session.User.AvatarNo, seat });
            if (!desk.Playing)
            {
                desk.Playing = true;
                session.Room.SendHall("seatmatch", "on_begin", desk.Id);
            }
        }

        /// <summary>Before the player stands up: a running round keeps the seat (the table waits at its turn).</summary>
        [SocketRoute("connection", "leaving", Game = "scmj")]
        static void Leaving(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            int seat = SeatOf(table, m.Session);
            if (seat < 0) return;
            table.Seats[seat].Session = null;
            if (!table.Running)
            {
                s_Tables.Remove(table.Desk);
            }
        }

        /// <summary>game/changedesk: back to the desk hall (the player hears its own game/leave).</summary>
        [SocketRoute("game", "changedesk", Game = "scmj")]
        static void ChangeDesk(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            m.Session.Send("game", "leave", m.Session.User.Uid);
            s_Tables.Remove(table.Desk);
            table.Version++;
            SocketRooms.StandUp(m.Session);
        }

        [SocketRoute("game", "quit", Game = "scmj")]
        static void Quit(SocketMessage m)
        {
            Leaving(m);
        }

        // ---------------------------------------------------------------- ready and the deal

        /// <summary>game/ready (uid): the player is ready; when all four are, a round starts.</summary>
        [SocketRoute("game", "ready", Game = "scmj")]
        static void Ready(SocketMessage m)
        {
            SetReady(m.Session);
        }

        /// <summary>game/continue after a round: ready for the next one.</summary>
        [SocketRoute("game", "continue", Game = "scmj")]
        static void Continue(SocketMessage m)
        {
            SetReady(m.Session);
        }

        static void SetReady(SocketSession session)
        {
            MahjongTable table = TableOf(session);
            if (table == null || table.Running) return;
            int seat = SeatOf(table, session);
            if (seat < 0) return;
            table.Seats[seat].Ready = true;
            SendHumans(table, "game", "ready", session.User.Uid);
            if (Array.TrueForAll(table.Seats, s => s.Ready)) StartRound(table);
        }

        static void StartRound(MahjongTable table)
        {
            table.Version++;
            table.Phase = 1;
            table.Wall = NewWall(table);
            int human = Array.FindIndex(table.Seats, s => s.Human);
            table.Dealer = human;
            for (int i = 0; i < 4; i++)
            {
                MahjongSeat seat = table.Seats[i];
                seat.Ready = seat.Bot;
                seat.Que = 0;
                seat.Hand.Clear();
                seat.Discards.Clear();
                seat.Melds.Clear();
                seat.Hus.Clear();
                seat.Gains.Clear();
                seat.Losses.Clear();
                seat.RoundScore = 0;
            }
            for (int k = 0; k < 4; k++)
            {
                MahjongSeat seat = table.Seats[(table.Dealer + k) % 4];
                for (int n = k == 0 ? 14 : 13; n > 0; n--) seat.Hand.Add(Take(table));
            }
            MahjongSeat player = table.Seats[human];
            SendHumans(table, "scmjxh", "k", new object[] { table.Seats[table.Dealer].Uid });
            SendTo(player, "run", new object[] { player.Hand.ToArray(), UnitOf(table) });
            SendTo(player, "dq", FewestSuit(player.Hand));
        }

        static List<int> NewWall(MahjongTable table)
        {
            List<int> tiles = new List<int>();
            for (int suit = 1; suit <= 3; suit++)
                for (int n = 1; n <= 9; n++)
                    for (int c = 0; c < 4; c++) tiles.Add(suit * 10 + n);
            List<int> wall = new List<int>();
            if (NextWall != null)
            {
                foreach (int tile in NextWall)
                {
                    if (tiles.Remove(tile)) wall.Add(tile);
                }
                NextWall = null;
            }
            for (int i = tiles.Count - 1; i > 0; i--)
            {
                int j = table.Random.Next(i + 1);
                int t = tiles[i];
                tiles[i] = tiles[j];
                tiles[j] = t;
            }
            wall.AddRange(tiles);
            return wall;
        }

        static int Take(MahjongTable table)
        {
            int tile = table.Wall[0];
            table.Wall.RemoveAt(0);
            return tile;
        }

        static long UnitOf(MahjongTable table)
        {
            return Math.Max(1, table.Desk.Room.Info.UnitMoney);
        }

        static int FewestSuit(List<int> hand)
        {
            int best = 1;
            for (int suit = 2; suit <= 3; suit++)
            {
                if (hand.FindAll(t => t / 10 == suit).Count < hand.FindAll(t => t / 10 == best).Count) best = suit;
            }
            return best;
        }

        /// <summary>scmjxh/dq (suit): the player's lacking suit; the other seats choose theirs, then play starts.</summary>
        [SocketRoute("scmjxh", "dq", Game = "scmj")]
        static void DingQue(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null || table.Phase != 1) return;
            int seat = SeatOf(table, m.Session);
            int suit = (int)SocketServer.Number(m.Body);
            if (seat < 0 || suit < 1 || suit > 3 || table.Seats[seat].Que != 0) return;
            table.Seats[seat].Que = suit;
            SendHumans(table, "scmjxh", "dqc", new object[] { table.Seats[seat].Uid, suit });
            foreach (MahjongSeat other in table.Seats)
            {
                if (other.Que != 0) continue;
                other.Que = FewestSuit(other.Hand);
                SendHumans(table, "scmjxh", "dqc", new object[] { other.Uid, other.Que });
            }
            table.Phase = 2;
            table.Turn = table.Dealer;
            table.MustDiscard = true;
            // The dealer's turn: a draw of no tile (its 14 are dealt) with what it may do.
            MahjongSeat dealer = table.Seats[table.Dealer];
            SendTo(dealer, "m", new object[] { dealer.Uid, 0, 0, OwnFlags(table, dealer, 0) });
            if (table.Seats[table.Turn].Bot || table.Seats[table.Turn].Auto) Later(table, () => PlayFor(table, table.Turn));
        }

        // ---------------------------------------------------------------- draws and discards

        /// <summary>The next seat in play after seat (a seat that has won sits out in 1082).</summary>
        static int NextSeat(MahjongTable table, int seat)
        {
            for (int k = 1; k <= 4; k++)
            {
                int next = (seat + k) % 4;
                if (table.GameId != "1082" || table.Seats[next].Hus.Count == 0) return next;
            }
            return (seat + 1) % 4;
        }

        static void Draw(MahjongTable table, int seatNo)
        {
            if (table.Wall.Count == 0)
            {
                EndRound(table);
                return;
            }
            MahjongSeat seat = table.Seats[seatNo];
            int tile = Take(table);
            seat.Hand.Add(tile);
            table.Turn = seatNo;
            table.MustDiscard = true;
            table.LastFrom = -1;
            foreach (MahjongSeat viewer in table.Seats)
            {
                if (viewer.Session == null) continue;
                if (viewer == seat) SendTo(viewer, "m", new object[] { seat.Uid, 0, tile, OwnFlags(table, seat, tile) });
                else SendTo(viewer, "m", new object[] { seat.Uid, 0 });
            }
            if (seat.Bot || (seat.Auto && seat.Session != null)) PlayFor(table, seatNo);
        }

        /// <summary>A seat the server plays: discards what it drew (a tile of its lacking suit first).</summary>
        static void PlayFor(MahjongTable table, int seatNo)
        {
            if (table.Phase != 2 || table.Turn != seatNo) return;
            MahjongSeat seat = table.Seats[seatNo];
            if (!table.MustDiscard)
            {
                Pass(table, seatNo);
                return;
            }
            int tile = seat.Hand[seat.Hand.Count - 1];
            if (seat.Human)
            {
                int que = seat.Hand.FindLast(t => t / 10 == seat.Que);
                if (que != 0) tile = que;
            }
            Discard(table, seatNo, tile);
        }

        /// <summary>scmjxh/o (tile): the player discards.</summary>
        [SocketRoute("scmjxh", "o", Game = "scmj")]
        static void Out(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            int seatNo = SeatOf(table, m.Session);
            int tile = (int)SocketServer.Number(m.Body);
            if (seatNo < 0 || table.Phase != 2 || table.Turn != seatNo || !table.MustDiscard) return;
            MahjongSeat seat = table.Seats[seatNo];
            bool lacking = seat.Hand.Exists(t => t / 10 == seat.Que);
            if (!seat.Hand.Contains(tile) || (lacking && tile / 10 != seat.Que))
            {
                SendTo(seat, "err", new object[] { 114 });
                return;
            }
            Discard(table, seatNo, tile);
        }

        static void Discard(MahjongTable table, int seatNo, int tile)
        {
            MahjongSeat seat = table.Seats[seatNo];
            seat.Hand.Remove(tile);
            seat.Discards.Add(tile);
            table.LastTile = tile;
            table.LastFrom = seatNo;
            int claimer = -1;
            foreach (MahjongSeat viewer in table.Seats)
            {
                if (viewer.Session == null) continue;
                object options;
                if (viewer == seat)
                {
                    options = TingAfter(table, viewer);
                }
                else
                {
                    // A player the server plays (auto-play) lets the claims go.
                    int[] flags = viewer.Auto ? null : ClaimFlags(table, viewer, tile);
                    options = flags != null ? (object)flags : s_None;
                    if (flags != null) claimer = Array.IndexOf(table.Seats, viewer);
                }
                SendTo(viewer, "o", new object[] { seat.Uid, tile, seat.Uid, options });
            }
            table.Version++;
            if (claimer >= 0)
            {
                table.Turn = claimer;
                table.MustDiscard = false;
                return;
            }
            // Nobody's answer is awaited until the next draw.
            table.Turn = -1;
            Later(table, () => Draw(table, NextSeat(table, seatNo)));
        }

        static void Pass(MahjongTable table, int seatNo)
        {
            if (table.MustDiscard) return;
            table.Version++;
            table.Turn = -1;
            Later(table, () => Draw(table, NextSeat(table, table.LastFrom)));
        }

        /// <summary>scmjxh/f: the player's claim: [1] hu, [2, [tile]] kong, [3, [tile]] peng, [0, []] pass.</summary>
        [SocketRoute("scmjxh", "f", Game = "scmj")]
        static void Claim(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            int seatNo = SeatOf(table, m.Session);
            if (seatNo < 0 || table.Phase != 2 || table.Turn != seatNo) return;
            MahjongSeat seat = table.Seats[seatNo];
            int action = (int)m.Number(0);
            int tile = 0;
            if (m.Body is JsonArray body && body.Count > 1 && body[1] is JsonArray tiles && tiles.Count > 0) tile = (int)SocketServer.Number(tiles[0]);
            if (action == 0)
            {
                Pass(table, seatNo);
            }
            else if (!table.MustDiscard)
            {
                int[] flags = ClaimFlags(table, seat, table.LastTile);
                if (flags == null) return;
                if (action == 1 && flags[0] > 0) Win(table, seatNo, table.LastTile, table.LastFrom);
                else if (action == 2 && flags[1] > 0) Kong(table, seatNo, table.LastTile, 3);
                else if (action == 3 && flags[2] > 0) Peng(table, seatNo);
            }
            else
            {
                int drawn = seat.Hand[seat.Hand.Count - 1];
                if (action == 1 && IsHu(seat, seat.Hand)) Win(table, seatNo, drawn, -1);
                else if (action == 2 && seat.Hand.FindAll(t => t == tile).Count == 4 && tile / 10 != seat.Que) Kong(table, seatNo, tile, 2);
                else if (action == 2 && seat.Hand.Contains(tile) && seat.Melds.Exists(x => x.Kind == 1 && x.Tile == tile)) Kong(table, seatNo, tile, 1);
            }
        }

        static void Peng(MahjongTable table, int seatNo)
        {
            MahjongSeat seat = table.Seats[seatNo];
            MahjongSeat from = table.Seats[table.LastFrom];
            int tile = table.LastTile;
            seat.Hand.Remove(tile);
            seat.Hand.Remove(tile);
            from.Discards.RemoveAt(from.Discards.Count - 1);
            seat.Melds.Add(new MahjongMeld { Tile = tile, Kind = 1, FromUid = from.Uid });
            table.Version++;
            table.Turn = seatNo;
            table.MustDiscard = true;
            foreach (MahjongSeat viewer in table.Seats)
            {
                object options = viewer == seat ? TingOptions(table, seat) : s_None;
                SendTo(viewer, "p", new object[] { seat.Uid, tile, from.Uid, 0, options });
            }
            if (seat.Auto) Later(table, () => PlayFor(table, seatNo));
        }

        /// <summary>A kong: 1 added to a peng, 2 concealed, 3 of the last discard; the seat takes a replacement tile.</summary>
        static void Kong(MahjongTable table, int seatNo, int tile, int actType)
        {
            MahjongSeat seat = table.Seats[seatNo];
            long unit = UnitOf(table);
            List<int> payers = new List<int>();
            long each;
            int kind;
            if (actType == 3)
            {
                MahjongSeat from = table.Seats[table.LastFrom];
                seat.Hand.RemoveAll(t => t == tile);
                from.Discards.RemoveAt(from.Discards.Count - 1);
                seat.Melds.Add(new MahjongMeld { Tile = tile, Kind = 3, FromUid = from.Uid });
                payers.Add(table.LastFrom);
                each = 2 * unit;
                kind = 5;
            }
            else if (actType == 2)
            {
                seat.Hand.RemoveAll(t => t == tile);
                seat.Melds.Add(new MahjongMeld { Tile = tile, Kind = 2, FromUid = seat.Uid });
                payers.AddRange(OthersInPlay(table, seatNo));
                each = 2 * unit;
                kind = 7;
            }
            else
            {
                seat.Hand.Remove(tile);
                seat.Melds.Find(x => x.Kind == 1 && x.Tile == tile).Kind = 4;
                payers.AddRange(OthersInPlay(table, seatNo));
                each = unit;
                kind = 5;
            }
            List<object> payouts = new List<object> { new object[] { seat.Uid, each * payers.Count } };
            MahjongScore gain = new MahjongScore { Score = each * payers.Count, Types = new[] { kind, 0, 0, 0 } };
            foreach (int p in payers)
            {
                MahjongSeat payer = table.Seats[p];
                payouts.Add(new object[] { payer.Uid, -each });
                gain.Uids.Add(payer.Uid);
                payer.Losses.Add(new MahjongScore { Uids = { seat.Uid }, Score = -each, Types = new[] { kind + 1, 0, 0, 0 } });
                AddMoney(payer, -each);
            }
            seat.Gains.Add(gain);
            AddMoney(seat, each * payers.Count);
            int replacement = table.Wall.Count > 0 ? Take(table) : 0;
            if (replacement != 0) seat.Hand.Add(replacement);
            table.Version++;
            table.Turn = seatNo;
            table.MustDiscard = true;
            table.LastFrom = -1;
            foreach (MahjongSeat viewer in table.Seats)
            {
                object flags = viewer == seat ? OwnFlags(table, seat, replacement) : s_None;
                SendTo(viewer, "b", new object[] { seat.Uid, tile, actType, viewer == seat ? replacement : 11, payouts, 0, flags });
            }
            SendMoney(table);
            if (seat.Auto) Later(table, () => PlayFor(table, seatNo));
        }

        /// <summary>A win: of the last discard (from the seat given) or self-drawn (from -1).</summary>
        static void Win(MahjongTable table, int seatNo, int tile, int fromSeat)
        {
            MahjongSeat seat = table.Seats[seatNo];
            List<int> hand = new List<int>(seat.Hand);
            if (fromSeat >= 0) hand.Add(tile);
            int gen;
            int pattern = Pattern(seat, hand, out gen);
            int fan = s_PatternFan[pattern] + gen + (fromSeat < 0 ? 1 : 0);
            long amount = UnitOf(table) << Math.Max(0, fan - 1);
            List<int> payers = fromSeat >= 0 ? new List<int> { fromSeat } : OthersInPlay(table, seatNo);
            List<object> results = new List<object> { null };
            MahjongScore gain = new MahjongScore { Score = amount * payers.Count, Types = new[] { fromSeat >= 0 ? 1 : 3, pattern, gen, 0 } };
            foreach (int p in payers)
            {
                MahjongSeat payer = table.Seats[p];
                results.Add(new object[] { payer.Uid, fromSeat >= 0 ? 2 : 4, pattern, gen, 0, -amount, 0 });
                gain.Uids.Add(payer.Uid);
                payer.Losses.Add(new MahjongScore { Uids = { seat.Uid }, Score = -amount, Types = new[] { fromSeat >= 0 ? 2 : 4, pattern, gen, 0 } });
                AddMoney(payer, -amount);
            }
            results[0] = new object[] { seat.Uid, fromSeat >= 0 ? 1 : 3, pattern, gen, 0, amount * payers.Count, 0 };
            seat.Gains.Add(gain);
            AddMoney(seat, amount * payers.Count);
            if (fromSeat >= 0) table.Seats[fromSeat].Discards.RemoveAt(table.Seats[fromSeat].Discards.Count - 1);
            else seat.Hand.Remove(tile);
            int fromUid = fromSeat >= 0 ? table.Seats[fromSeat].Uid : seat.Uid;
            seat.Hus.Add(new[] { tile, fromSeat < 0 ? 1 : 0, fromUid, fan });
            seat.Auto = seat.Auto || table.GameId != "1082";
            table.Version++;
            table.Turn = -1;
            SendHumans(table, "scmjxh", "w", new object[] { seat.Uid, tile, 0, fromSeat >= 0 ? 2 : 1, fromUid, results });
            SendMoney(table);
            int inPlay = 0;
            foreach (MahjongSeat s in table.Seats) if (s.Hus.Count == 0) inPlay++;
            if (table.GameId == "1082" && inPlay <= 1)
            {
                Later(table, () => EndRound(table));
                return;
            }
            Later(table, () => Draw(table, NextSeat(table, seatNo)));
        }

        static List<int> OthersInPlay(MahjongTable table, int seatNo)
        {
            List<int> others = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                if (i != seatNo && (table.GameId != "1082" || table.Seats[i].Hus.Count == 0)) others.Add(i);
            }
            return others;
        }

        static void AddMoney(MahjongSeat seat, long amount)
        {
            seat.RoundScore += amount;
            if (seat.Bot) seat.BotMoney += amount;
            else UserOf(seat).BagMoney += amount;
        }

        static User UserOf(MahjongSeat seat)
        {
            return Store.ByUid(seat.Uid);
        }

        static long MoneyOf(MahjongSeat seat)
        {
            if (seat.Bot) return seat.BotMoney;
            User user = UserOf(seat);
            return user != null ? user.BagMoney : 0;
        }

        static void SendMoney(MahjongTable table)
        {
            foreach (MahjongSeat seat in table.Seats) SendHumans(table, "scmjxh", "mg", new object[] { seat.Uid, MoneyOf(seat) });
        }

        /// <summary>The wall is empty: each seat's tiles, score and items (end), then the money (mg).</summary>
        static void EndRound(MahjongTable table)
        {
            if (table.Phase != 2) return;
            table.Phase = 3;
            table.Version++;
            List<object> players = new List<object>();
            foreach (MahjongSeat seat in table.Seats)
            {
                List<int> hand = new List<int>(seat.Hand);
                hand.Sort();
                JsonObject items = new JsonObject();
                items["qt"] = Items(seat.Losses);
                items["hu"] = Items(seat.Gains);
                List<object> hus = new List<object>();
                foreach (int[] hu in seat.Hus) hus.Add(new object[] { hu[0], hu[1], hu[1] == 1 ? seat.Uid : hu[2], hu[3] });
                players.Add(new object[] { seat.Uid, hand, seat.RoundScore, items, hus.Count > 0 ? (object)hus : s_None });
            }
            SendHumans(table, "scmjxh", "end", new object[] { players });
            SendMoney(table);
            foreach (MahjongSeat seat in table.Seats)
            {
                seat.Auto = false;
                seat.Ready = seat.Bot;
            }
            if (Array.TrueForAll(table.Seats, s => s.Bot || s.Session == null)) s_Tables.Remove(table.Desk);
        }

        static JsonNode Items(List<MahjongScore> scores)
        {
            if (scores.Count == 0) return SocketServer.ToNode(s_None);
            JsonArray array = new JsonArray();
            foreach (MahjongScore score in scores) array.Add(SocketServer.ToNode(new object[] { score.Uids, score.Score, score.Types }));
            return array;
        }

        // ---------------------------------------------------------------- what a seat may do

        /// <summary>A draw's options: [hu, kong, 0, 0, 0, 0, 0, the tiles that win after each discard].</summary>
        static object OwnFlags(MahjongTable table, MahjongSeat seat, int drawn)
        {
            bool won = table.GameId == "1082" && seat.Hus.Count > 0;
            bool hu = !won && drawn != 0 && IsHu(seat, seat.Hand);
            bool kong = !won && table.Wall.Count > 0 && seat.Hand.Exists(t => t / 10 != seat.Que
                && (seat.Hand.FindAll(x => x == t).Count == 4 || seat.Melds.Exists(x => x.Kind == 1 && x.Tile == t)));
            return new object[] { hu ? 1 : 0, kong ? 1 : 0, 0, 0, 0, 0, 0, TingOptions(table, seat) };
        }

        /// <summary>What the seat may claim of another's discard: [hu, kong, peng, 0], or null.</summary>
        static int[] ClaimFlags(MahjongTable table, MahjongSeat seat, int tile)
        {
            if (seat.Bot || (table.GameId == "1082" && seat.Hus.Count > 0) || tile / 10 == seat.Que) return null;
            List<int> with = new List<int>(seat.Hand) { tile };
            int count = seat.Hand.FindAll(t => t == tile).Count;
            int hu = IsHu(seat, with) ? 1 : 0;
            int kong = count >= 3 && table.Wall.Count > 0 && seat.Hus.Count == 0 ? 1 : 0;
            int peng = count >= 2 && seat.Hus.Count == 0 ? 1 : 0;
            if (hu + kong + peng == 0) return null;
            return new[] { hu, kong, peng, 0 };
        }

        /// <summary>For a hand to discard from: [[discard, [[winning tile, fan, left], ...]], ...] or [null].</summary>
        static object TingOptions(MahjongTable table, MahjongSeat seat)
        {
            List<object> options = new List<object>();
            List<int> tried = new List<int>();
            foreach (int discard in seat.Hand)
            {
                if (tried.Contains(discard)) continue;
                tried.Add(discard);
                List<int> rest = new List<int>(seat.Hand);
                rest.Remove(discard);
                List<object> wins = Waits(table, seat, rest);
                if (wins.Count > 0) options.Add(new object[] { discard, wins });
            }
            return options.Count > 0 ? (object)options : s_None;
        }

        /// <summary>After a discard: [[winning tile, fan, left], ...] or [null].</summary>
        static object TingAfter(MahjongTable table, MahjongSeat seat)
        {
            List<object> wins = Waits(table, seat, seat.Hand);
            return wins.Count > 0 ? (object)wins : s_None;
        }

        static List<object> Waits(MahjongTable table, MahjongSeat seat, List<int> hand)
        {
            List<object> wins = new List<object>();
            for (int suit = 1; suit <= 3; suit++)
            {
                for (int n = 1; n <= 9; n++)
                {
                    int tile = suit * 10 + n;
                    List<int> with = new List<int>(hand) { tile };
                    if (!IsHu(seat, with)) continue;
                    int gen;
                    int pattern = Pattern(seat, with, out gen);
                    wins.Add(new object[] { tile, s_PatternFan[pattern] + gen, Math.Max(0, 4 - Seen(table, seat, tile)) });
                }
            }
            return wins;
        }

        /// <summary>Copies of the tile the seat can see: in its hand, on the table, in the discards.</summary>
        static int Seen(MahjongTable table, MahjongSeat seat, int tile)
        {
            int seen = seat.Hand.FindAll(t => t == tile).Count;
            foreach (MahjongSeat s in table.Seats)
            {
                seen += s.Discards.FindAll(t => t == tile).Count;
                foreach (MahjongMeld meld in s.Melds) if (meld.Tile == tile) seen += meld.Kind == 1 ? 3 : 4;
                foreach (int[] hu in s.Hus) if (hu[0] == tile) seen++;
            }
            return seen;
        }

        /// <summary>True when the tiles (with the seat's melds) win: no tile of the lacking suit, and
        /// four sets and a pair, or seven pairs.</summary>
        static bool IsHu(MahjongSeat seat, List<int> hand)
        {
            if (hand.Count % 3 != 2 || seat.Que == 0 || hand.Exists(t => t / 10 == seat.Que)) return false;
            int[] counts = Counts(hand);
            if (hand.Count == 14 && Array.TrueForAll(counts, c => c % 2 == 0)) return true;
            for (int t = 0; t < counts.Length; t++)
            {
                if (counts[t] < 2) continue;
                counts[t] -= 2;
                bool sets = Sets(counts, false);
                counts[t] += 2;
                if (sets) return true;
            }
            return false;
        }

        static int[] Counts(List<int> tiles)
        {
            int[] counts = new int[40];
            foreach (int t in tiles) counts[t]++;
            return counts;
        }

        /// <summary>True when the counts split into triplets and (unless onlyTriplets) runs.</summary>
        static bool Sets(int[] counts, bool onlyTriplets)
        {
            int t = Array.FindIndex(counts, c => c > 0);
            if (t < 0) return true;
            if (counts[t] >= 3)
            {
                counts[t] -= 3;
                bool ok = Sets(counts, onlyTriplets);
                counts[t] += 3;
                if (ok) return true;
            }
            if (!onlyTriplets && t % 10 <= 7 && counts[t + 1] > 0 && counts[t + 2] > 0)
            {
                counts[t]--;
                counts[t + 1]--;
                counts[t + 2]--;
                bool ok = Sets(counts, onlyTriplets);
                counts[t]++;
                counts[t + 1]++;
                counts[t + 2]++;
                if (ok) return true;
            }
            return false;
        }

        /// <summary>The win's pattern (1 plain, 2 all triplets, 3 one suit, 6 seven pairs, 8 one suit
        /// all triplets, 11 one suit seven pairs) and its roots (four alike).</summary>
        static int Pattern(MahjongSeat seat, List<int> hand, out int gen)
        {
            List<int> all = new List<int>(hand);
            foreach (MahjongMeld meld in seat.Melds) for (int k = meld.Kind == 1 ? 3 : 4; k > 0; k--) all.Add(meld.Tile);
            int[] counts = Counts(all);
            gen = Array.FindAll(counts, c => c == 4).Length;
            bool oneSuit = all.TrueForAll(t => t / 10 == all[0] / 10);
            int[] handCounts = Counts(hand);
            if (hand.Count == 14 && Array.TrueForAll(handCounts, c => c % 2 == 0)) return oneSuit ? 11 : 6;
            bool triplets = false;
            for (int t = 0; t < handCounts.Length && !triplets; t++)
            {
                if (handCounts[t] < 2) continue;
                handCounts[t] -= 2;
                triplets = Sets(handCounts, true);
                handCounts[t] += 2;
            }
            if (triplets) return oneSuit ? 8 : 2;
            return oneSuit ? 3 : 1;
        }

        // ---------------------------------------------------------------- auto-play, chat, slot game

        /// <summary>scmjxh/t: 1 the server plays the player's turns, 0 the player again (echoed as t [uid, state]).</summary>
        [SocketRoute("scmjxh", "t", Game = "scmj")]
        static void Auto(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            int seatNo = SeatOf(table, m.Session);
            int state = (int)SocketServer.Number(m.Body);
            if (seatNo < 0 || (state != 0 && state != 1) || !table.Running) return;
            MahjongSeat seat = table.Seats[seatNo];
            seat.Auto = state == 1;
            SendTo(seat, "t", new object[] { seat.Uid, state });
            if (seat.Auto && table.Phase == 2 && table.Turn == seatNo) Later(table, () => PlayFor(table, seatNo));
        }

        /// <summary>game/hurry {hurry_index}: a quick-chat line, sent to the table as {spokesman, index}.</summary>
        [SocketRoute("game", "hurry", Game = "scmj")]
        static void Hurry(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            SendHumans(table, "game", "hurry", new Dictionary<string, object> { { "spokesman", m.Session.User.Uid }, { "index", (int)m.Number("hurry_index") } });
        }

        /// <summary>scmjxh/roll (rate): the slot game costs rate x the unit and pays the outcome's rate
        /// times that (roll outcome, mg); too little money over the room's least gives nomoney.</summary>
        [SocketRoute("scmjxh", "roll", Game = "scmj")]
        static void Roll(SocketMessage m)
        {
            MahjongTable table = TableOf(m.Session);
            if (table == null) return;
            int seatNo = SeatOf(table, m.Session);
            double rate = SocketServer.Number(m.Body);
            if (seatNo < 0 || rate <= 0) return;
            MahjongSeat seat = table.Seats[seatNo];
            User user = m.Session.User;
            long bet = (long)Math.Round(rate * UnitOf(table));
            if (user.BagMoney - bet < table.Desk.Room.Info.MinMoney)
            {
                SendTo(seat, "nomoney", null);
                return;
            }
            int outcome = NextRoll ?? s_Random.Next(12);
            NextRoll = null;
            int pattern = outcome <= 8 ? outcome : outcome == 11 ? 9 : 8;
            user.BagMoney += (long)Math.Round(s_SlotRates[pattern] * bet) - bet;
            SendTo(seat, "roll", outcome);
            SendTo(seat, "mg", new object[] { user.Uid, user.BagMoney });
        }

        // ---------------------------------------------------------------- sending

        static void SendTo(MahjongSeat seat, string tag, object body)
        {
            if (seat.Session != null) seat.Session.Send("scmjxh", tag, body);
        }

        static void SendHumans(MahjongTable table, string type, string tag, object body)
        {
            foreach (MahjongSeat seat in table.Seats)
            {
                if (seat.Session != null) seat.Session.Send(type, tag, body is JsonNode node ? node.DeepClone() : body);
            }
        }

        /// <summary>Runs the move after MoveDelay unless the table changed since.</summary>
        static void Later(MahjongTable table, Action move)
        {
            int version = table.Version;
            SocketServer.After(MoveDelay, () =>
            {
                if (table.Version == version) move();
            });
        }

        /// <summary>game/enter: the table's members and the desk (its least money and its unit).</summary>
        static void SendEnter(MahjongTable table, MahjongSeat to)
        {
            List<object> members = new List<object>();
            for (int i = 0; i < 4; i++)
            {
                MahjongSeat seat = table.Seats[i];
                User user = seat.Bot ? null : UserOf(seat);
                members.Add(new Dictionary<string, object>
                {
                    { "uid", seat.Uid }, { "bag_money", MoneyOf(seat) },
                    { "nickname", user != null ? user.Nickname : seat.Nickname },
                    { "avatar_no", user != null ? user.AvatarNo : seat.AvatarNo },
                    { "position", i }, { "level", user != null ? user.Level : 1 }, { "ready", seat.Ready },
                });
            }
            Dictionary<string, object> desk = new Dictionary<string, object>
            {
                { "top_money", table.Desk.Room.Info.MinMoney }, { "unit_money", UnitOf(table) },
            };
            to.Session.Send("game", "enter", new Dictionary<string, object> { { "memberinfos", members }, { "deskinfo", desk } });
        }

        /// <summary>run2: the running round as the seat sees it, for a player sitting down again (the
        /// table waited at its turn while it was away).</summary>
        static void SendRejoin(MahjongTable table, int seatNo)
        {
            MahjongSeat me = table.Seats[seatNo];
            List<object> melds = new List<object>(), outs = new List<object>(), hus = new List<object>(), ques = new List<object>();
            foreach (MahjongSeat seat in table.Seats)
            {
                List<object> sets = new List<object>();
                foreach (MahjongMeld meld in seat.Melds)
                {
                    int n = meld.Kind == 1 ? 3 : 4;
                    List<int> tiles = new List<int>();
                    for (int k = 0; k < n; k++) tiles.Add(meld.Tile);
                    if (meld.Kind == 1) sets.Add(new object[] { tiles, meld.FromUid });
                    else sets.Add(new object[] { tiles, meld.FromUid, meld.Kind == 2 ? 2 : 3 });
                }
                melds.Add(new object[] { seat.Uid, sets.Count > 0 ? (object)sets : s_None });
                outs.Add(new object[] { seat.Uid, seat.Discards.Count > 0 ? (object)seat.Discards : s_None });
                List<object> won = new List<object>();
                foreach (int[] hu in seat.Hus) won.Add(new object[] { hu[0], hu[1] == 1 ? 2 : 1, hu[2] });
                hus.Add(new object[] { seat.Uid, won.Count > 0 ? (object)won : s_None });
                int state = seat.Hus.Count > 0 ? 2 : seat == me && seat.Auto ? 1 : 0;
                ques.Add(new object[] { seat.Uid, state, seat.Que, MoneyOf(seat) });
            }
            int turn = table.Turn >= 0 ? table.Turn : NextSeat(table, table.LastFrom);
            bool drawn = table.Turn == seatNo && table.Phase == 2 && table.MustDiscard && me.Hand.Count % 3 == 2;
            object flags = drawn ? OwnFlags(table, me, me.Hand[me.Hand.Count - 1]) : s_None;
            object end = s_None;
            if (me.Gains.Count + me.Losses.Count > 0)
            {
                JsonObject items = new JsonObject();
                items["qt"] = Items(me.Losses);
                items["hu"] = Items(me.Gains);
                end = items;
            }
            object[] body =
            {
                // The tiles left: the client counts one more, less one for a drawn tile it shows.
                table.Phase == 1 ? (me.Que == 0 ? 0 : 1) : 3, 15, table.Seats[turn].Uid, UnitOf(table), table.Wall.Count - (drawn ? 0 : 1),
                melds, me.Hand, outs, hus, table.Seats[table.Dealer].Uid, table.Seats[turn].Uid,
                drawn ? me.Hand[me.Hand.Count - 1] : 0, flags, ques, end,
            };
            SendTo(me, "run2", body);
        }
    }
}
