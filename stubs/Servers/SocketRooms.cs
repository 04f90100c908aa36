// Socket server stand-in: the rooms. The room login (account/login with the room's id, the key the
// web login gave as the password), the desk hall of the desk rooms (seatmatch: the seat list, sitting
// down, others sitting and leaving, a desk's begin and end) and a table's members coming and leaving.
// Which game a room runs (SocketSession.Game) comes from its game and type (GameOf); the table itself
// is the game's (SocketFish.cs for the fishing desks, SocketMatch.cs for the matches).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Servers
{
    /// <summary>A desk of a room: its seats (null: free) and whether a game runs at it.</summary>
    public class SocketDesk
    {
        public int Id;
        public SocketRoom Room;
        public SocketSession[] Seats;
        public bool Playing;
        /// <summary>What the table's game keeps (the fish table...).</summary>
        public object Table;

        /// <summary>Seated members that have entered the table.</summary>
        public List<SocketSession> InGame
        {
            get
            {
                List<SocketSession> sessions = new List<SocketSession>();
                foreach (SocketSession seated in Seats)
                {
                    if (seated != null && seated.InGame) sessions.Add(seated);
                }
                return sessions;
            }
        }

        public void SendAll(string type, string tag, object body, SocketSession except = null)
        {
            foreach (SocketSession session in InGame)
            {
                if (session != except) session.Send(type, tag, body is JsonNode node ? node.DeepClone() : body);
            }
        }
    }

    /// <summary>A room the socket server runs: the room list's entry, its members and desks.</summary>
    public class SocketRoom
    {
        public Room Info;
        public string Game;
        public List<SocketSession> Members = new List<SocketSession>();
        public List<SocketDesk> Desks = new List<SocketDesk>();
        /// <summary>What the room's game keeps for the whole room (a match...).</summary>
        public object State;
        /// <summary>Why the room's server is closed (empty: open); its logins get login_failed_closed.</summary>
        public string ClosedReason = "";

        /// <summary>Sends to the members standing in the desk hall (not at a desk).</summary>
        public void SendHall(string type, string tag, object body)
        {
            foreach (SocketSession session in Members)
            {
                if (session.Desk == null) session.Send(type, tag, body is JsonNode node ? node.DeepClone() : body);
            }
        }

        public void SendAll(string type, string tag, object body)
        {
            foreach (SocketSession session in Members)
            {
                session.Send(type, tag, body is JsonNode node ? node.DeepClone() : body);
            }
        }
    }

    public static class SocketRooms
    {
        public const int DeskCount = 12;
        public const int SeatCount = 4;

        static readonly Dictionary<int, SocketRoom> s_Rooms = new Dictionary<int, SocketRoom>();

        /// <summary>The rooms running now (someone has logged into them).</summary>
        public static List<SocketRoom> All
        {
            get { return new List<SocketRoom>(s_Rooms.Values); }
        }

        /// <summary>The game a room runs: "fish", "match", "farm" or "scmj".</summary>
        public static string GameOf(Room room)
        {
            if (room.GameId == "1067") return room.RoomType == 6 || room.RoomType == 7 || room.RoomType == 14 ? "match" : "fish";
            if (room.GameId == "1068") return "farm";
            return "scmj";
        }

        /// <summary>The running room of that id (null when the store has no such room).</summary>
        public static SocketRoom Get(string roomId)
        {
            int id;
            if (!int.TryParse(roomId, out id)) return null;
            SocketRoom room;
            if (s_Rooms.TryGetValue(id, out room) && Store.Rooms.Contains(room.Info)) return room;
            Room info = Store.Rooms.Find(r => r.RoomId == id);
            if (info == null) return null;
            room = new SocketRoom { Info = info, Game = GameOf(info) };
            for (int i = 1; i <= DeskCount; i++) room.Desks.Add(new SocketDesk { Id = i, Room = room, Seats = new SocketSession[SeatCount] });
            s_Rooms[id] = room;
            return room;
        }

        /// <summary>
        /// The room login: {"uid", "password" (the web login's key), "room_id", "room_type", "fixseat"}.
        /// Answers account/login_success {"re_enter"} or account/login_failed_* (and closes): notexist,
        /// closed (the reason as the body), auth (a wrong key), inactive (the account is not activated),
        /// otherroom (playing in another room), nomoney (bag and bank below the room's minimum),
        /// nousemoney (the bag below it), online (full).
        /// Without a room_id this is the message server's login (SocketMessages).
        /// </summary>
        [SocketRoute("account", "login")]
        static void Login(SocketMessage m)
        {
            if (m.Text("room_id").Length == 0) return;
            SocketSession session = m.Session;
            string failed = null;
            User user = Store.ByUid(m.Text("uid"));
            SocketRoom room = Get(m.Text("room_id"));
            if (room == null) failed = "login_failed_notexist";
            else if (room.ClosedReason.Length > 0) failed = "login_failed_closed";
            else if (user == null || (m.Text("password") != user.Token && m.Text("password") != user.Password)) failed = "login_failed_auth";
            else if (!user.Active) failed = "login_failed_inactive";
            else if (PlayingElsewhere(user, room)) failed = "login_failed_otherroom";
            else if (user.BagMoney + user.BankMoney < room.Info.MinMoney) failed = "login_failed_nomoney";
            else if (user.BagMoney < room.Info.MinMoney) failed = "login_failed_nousemoney";
            else if (room.Members.Count >= room.Info.MaxOnline && room.Members.Find(s => s.User == user) == null) failed = "login_failed_online";
            if (failed != null)
            {
                session.Send("account", failed, failed == "login_failed_closed" ? room.ClosedReason : "");
                session.Close();
                return;
            }

            // The same account on another connection of this room gives way to this one.
            foreach (SocketSession other in room.Members.ToArray())
            {
                if (other.User == user && other != session)
                {
                    other.Send("account", "login_from_somewhere", "");
                    Leave(other);
                    other.Close();
                }
            }
            Leave(session);
            session.User = user;
            session.Room = room;
            room.Members.Add(session);
            bool fixseat = m.Text("fixseat") != "false" && room.Info.Fixseat;
            session.Data["fixseat"] = fixseat;
            session.Send("account", "login_success", new Dictionary<string, object> { { "re_enter", false } });
            SocketServer.Dispatch(new SocketMessage { Session = session, Type = "connection", Tag = "joined", Body = m.Body });
        }

        /// <summary>True when the user plays at a table of another room on another connection.</summary>
        static bool PlayingElsewhere(User user, SocketRoom room)
        {
            foreach (SocketSession other in SocketServer.Sessions)
            {
                if (other.User == user && other.Room != null && other.Room != room && other.InGame && !other.Closed) return true;
            }
            return false;
        }

        /// <summary>A desk room's hall: the seat list to whoever came to choose a seat.</summary>
        [SocketRoute("connection", "joined", Game = "fish")]
        static void Joined(SocketMessage m)
        {
            if ((bool)m.Session.Data["fixseat"]) m.Session.Send("seatmatch", "seatlist", SeatList(m.Session.Room));
        }

        /// <summary>{"desks": [[deskId, playing, [[uid, avatarNo] | null, ...]], ...]}</summary>
        public static Dictionary<string, object> SeatList(SocketRoom room)
        {
            List<object> desks = new List<object>();
            foreach (SocketDesk desk in room.Desks)
            {
                List<object> seats = new List<object>();
                foreach (SocketSession seated in desk.Seats)
                {
                    seats.Add(seated == null ? null : new object[] { seated.User.Uid, seated.User.AvatarNo });
                }
                desks.Add(new object[] { desk.Id, desk.Playing, seats });
            }
            return new Dictionary<string, object> { { "desks", desks } };
        }

        /// <summary>
        /// seatmatch/sit [deskId, seat]; desk 0 and seat -1 ask for any free seat. A taken seat gives
        /// sit_fail 1, a bag below the room's minimum sit_fail 3, an unknown desk or seat sit_fail 0.
        /// The sitter enters the table (game/enter); the hall sees on_sitdown.
        /// </summary>
        [SocketRoute("seatmatch", "sit", Game = "fish")]
        static void Sit(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (session.User == null) return;
            int deskId = (int)m.Number(0);
            int seat = (int)m.Number(1);
            SocketDesk desk = null;
            if (deskId == 0 && seat == -1)
            {
                FreeSeat(session.Room, out desk, out seat);
            }
            else
            {
                desk = session.Room.Desks.Find(d => d.Id == deskId);
            }
            int fail = 0;
            if (desk == null || seat < 0 || seat >= SeatCount) fail = 0;
            else if (desk.Seats[seat] != null && desk.Seats[seat] != session) fail = 1;
            else if (session.User.BagMoney < session.Room.Info.MinMoney) fail = 3;
            else fail = -1;
            if (fail >= 0)
            {
                session.Send("seatmatch", "sit_fail", fail);
                return;
            }
            StandUp(session);
            TakeSeat(session, desk, seat);
            Enter(session);
        }

        /// <summary>The first free seat of the room (desk null when all are taken).</summary>
        static void FreeSeat(SocketRoom room, out SocketDesk desk, out int seat)
        {
            foreach (SocketDesk d in room.Desks)
            {
                for (int i = 0; i < SeatCount; i++)
                {
                    if (d.Seats[i] == null)
                    {
                        desk = d;
                        seat = i;
                        return;
                    }
                }
            }
            desk = null;
            seat = -1;
        }

        static void TakeSeat(SocketSession session, SocketDesk desk, int seat)
        {
            desk.Seats[seat] = session;
            session.Desk = desk;
            session.Seat = seat;
            session.Room.SendHall("seatmatch", "on_sitdown", new object[] { desk.Id, session.User.Uid, session.User.AvatarNo, seat });
        }

        /// <summary>
        /// game/ready: the table's scene is loaded. A player not at a desk yet (quick play) is seated at
        /// the first free seat and enters; then the table's game sends what is on it.
        /// </summary>
        [SocketRoute("game", "ready", Game = "fish")]
        static void Ready(SocketMessage m)
        {
            SocketSession session = m.Session;
            if (session.User == null) return;
            if (!session.InGame)
            {
                if (session.Desk == null)
                {
                    SocketDesk desk;
                    int seat;
                    FreeSeat(session.Room, out desk, out seat);
                    if (desk == null)
                    {
                        session.Send("seatmatch", "sit_fail", 1);
                        return;
                    }
                    TakeSeat(session, desk, seat);
                }
                Enter(session);
            }
            SocketFish.Ready(session);
        }

        /// <summary>The seated player enters the table: game/enter to it, game/come to the others.</summary>
        static void Enter(SocketSession session)
        {
            SocketDesk desk = session.Desk;
            session.InGame = true;
            session.Data["startMoney"] = session.User.BagMoney;
            SocketFish.Enter(session);
            if (!desk.Playing)
            {
                desk.Playing = true;
                session.Room.SendHall("seatmatch", "on_begin", desk.Id);
            }
        }

        /// <summary>
        /// Takes the connection out of its room: the room's game hears "connection"/"leaving" first,
        /// then the player stands up.
        /// </summary>
        public static void Leave(SocketSession session)
        {
            SocketRoom room = session.Room;
            if (room == null) return;
            SocketServer.Dispatch(new SocketMessage { Session = session, Type = "connection", Tag = "leaving" });
            StandUp(session);
            room.Members.Remove(session);
            session.Room = null;
        }

        /// <summary>
        /// Takes the player from its table (game/leave to the others at it, the game kept in the
        /// records) and its seat (on_situp, and on_end when the desk empties).
        /// </summary>
        public static void StandUp(SocketSession session)
        {
            SocketRoom room = session.Room;
            SocketDesk desk = session.Desk;
            if (desk == null) return;
            if (session.InGame)
            {
                session.InGame = false;
                desk.SendAll("game", "leave", session.User.Uid, session);
                long start = (long)session.Data["startMoney"];
                Store.Records.Add(new Record { Kind = "game", Uid = session.User.Uid, Time = DateTime.Now, ActionType = int.Parse(room.Info.GameId), Money = session.User.BagMoney - start, StartMoney = start, EndMoney = session.User.BagMoney, OtherUid = room.Info.RoomType });
            }
            desk.Seats[session.Seat] = null;
            session.Desk = null;
            session.Seat = -1;
            room.SendHall("seatmatch", "on_situp", new object[] { desk.Id, session.User.Uid });
            if (desk.InGame.Count == 0 && desk.Playing)
            {
                desk.Playing = false;
                desk.Table = null;
                room.SendHall("seatmatch", "on_end", desk.Id);
            }
        }

        [SocketRoute("connection", "closed")]
        static void Closed(SocketMessage m)
        {
            Leave(m.Session);
        }
    }
}
