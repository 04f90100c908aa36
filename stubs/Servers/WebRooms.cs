// Web server stand-in: the room lists, /unity/rooms/<game id>/?room_type=<type>[,<type>...]: the
// game's rooms of those types, each with the socket server that runs it (this machine).
using System.Collections.Generic;

namespace Servers
{
    public static class WebRooms
    {
        [WebRoute("/unity/rooms/")]
        static object RoomList(WebRequest request)
        {
            string gameId = request.Rest.Trim('/');
            HashSet<string> types = new HashSet<string>(request["room_type"].Split(','));
            List<object> rooms = new List<object>();
            foreach (Room room in Store.Rooms)
            {
                if (room.GameId == gameId && types.Contains(room.RoomType.ToString())) rooms.Add(RoomBody(room));
            }
            return WebServer.Ok(rooms);
        }

        /// <summary>A room as the client's GameRoom reads it.</summary>
        public static Dictionary<string, object> RoomBody(Room room)
        {
            return new Dictionary<string, object>
            {
                { "room_id", room.RoomId }, { "title", room.Title }, { "room_name", room.RoomName },
                { "host", "127.0.0.1" }, { "port", Program.SocketPort }, { "dbname", "127.0.0.1" },
                { "min_money", room.MinMoney }, { "max_money", room.MaxMoney }, { "unit_money", room.UnitMoney },
                { "online_num", room.OnlineNum }, { "max_online", room.MaxOnline }, { "game_type", room.GameId },
                { "room_type", room.RoomType }, { "fixseat", room.Fixseat ? 1 : 0 }, { "tag", "" },
            };
        }
    }
}
