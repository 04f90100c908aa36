// Stand-in for the game's socket servers (TCP on 127.0.0.1, one JSON text per line each way, UTF-8):
// messages are {"type", "tag", "body"} both ways. One port serves every kind of connection; the first
// message says which: the room/table login (account/login with a room_id), the lobby
// (AccountService/...) or the message server (account/login without a room).
// Handlers: a static method `static void Name(SocketMessage m)` marked [SocketRoute("type", "tag")] in
// any file of this project is found when the server starts (add yours in your own Socket*.cs file);
// SocketServer.Route(type, tag, handler) adds one at run time. With Game = "fish" (the Game of the room
// the connection logged into, see SocketRooms.cs) a handler only takes messages of such connections.
// Every handler of a route runs. The server raises type "connection" itself: "joined" after a room
// login succeeded (m.Session.Room is set), "leaving" before a connection leaves its room (it still
// holds its room and seat), "closed" when a connection has ended.
// Handlers and timers (SocketServer.After) run one at a time, under Store.Lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Servers
{
    public delegate void SocketHandler(SocketMessage message);

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SocketRouteAttribute : Attribute
    {
        public readonly string Type;
        public readonly string Tag;
        /// <summary>Only connections logged into a room of this game (null: any connection).</summary>
        public string Game;
        public SocketRouteAttribute(string type, string tag) { Type = type; Tag = tag; }
    }

    /// <summary>One received message and the connection it came on.</summary>
    public class SocketMessage
    {
        public SocketSession Session;
        public string Type = "";
        public string Tag = "";
        /// <summary>The body (null when the message has none).</summary>
        public JsonNode Body;

        public User User { get { return Session.User; } }

        /// <summary>body[index] as a number (0 when absent or not a number).</summary>
        public double Number(int index)
        {
            return SocketServer.Number(Body is JsonArray array && index < array.Count ? array[index] : null);
        }

        public double Number(string field)
        {
            return SocketServer.Number(Body is JsonObject obj ? obj[field] : null);
        }

        /// <summary>body.field as text ("" when absent); a number gives its digits.</summary>
        public string Text(string field)
        {
            return SocketServer.Text(Body is JsonObject obj ? obj[field] : null);
        }
    }

    /// <summary>A client's connection: who logged in on it, the room, desk and seat it holds.</summary>
    public class SocketSession
    {
        static int s_NextId;

        public readonly int Id = Interlocked.Increment(ref s_NextId);
        public User User;
        public SocketRoom Room;
        /// <summary>The desk and seat taken in the room (Desk null: standing in the hall).</summary>
        public SocketDesk Desk;
        public int Seat = -1;
        /// <summary>True once the table has sent game/enter to this connection.</summary>
        public bool InGame;
        /// <summary>What an area keeps per connection (by a name of its choice).</summary>
        public readonly Dictionary<string, object> Data = new Dictionary<string, object>();
        public bool Closed { get; private set; }

        readonly TcpClient m_Client;
        readonly Stream m_Stream;
        readonly object m_WriteLock = new object();

        internal SocketSession(TcpClient client)
        {
            m_Client = client;
            m_Stream = client.GetStream();
        }

        public string Game { get { return Room != null ? Room.Game : null; } }

        public void Send(string type, string tag, object body = null)
        {
            JsonObject message = new JsonObject();
            message["type"] = type;
            message["tag"] = tag;
            if (body != null) message["body"] = SocketServer.ToNode(body);
            SendRaw(message.ToJsonString(SocketServer.JsonOptions));
        }

        /// <summary>A reply of the lobby's services: {"type", "tag", "result": "ok" | error, "body"}.</summary>
        public void Reply(string type, string tag, string result, object body = null)
        {
            JsonObject message = new JsonObject();
            message["type"] = type;
            message["tag"] = tag;
            message["result"] = result;
            message["body"] = SocketServer.ToNode(body ?? new Dictionary<string, object>());
            SendRaw(message.ToJsonString(SocketServer.JsonOptions));
        }

        public void SendRaw(string line)
        {
            if (Closed) return;
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            try
            {
                lock (m_WriteLock) m_Stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>Ends the connection (the "connection"/"closed" handlers run from its reader).</summary>
        public void Close()
        {
            Closed = true;
            try { m_Client.Close(); } catch (Exception) { }
        }
    }

    public static partial class SocketServer
    {
        static readonly object s_StartLock = new object();
        static readonly Dictionary<string, List<KeyValuePair<string, SocketHandler>>> s_Routes = new Dictionary<string, List<KeyValuePair<string, SocketHandler>>>();
        static readonly List<SocketSession> s_Sessions = new List<SocketSession>();
        static readonly List<KeyValuePair<DateTime, Action>> s_Timers = new List<KeyValuePair<DateTime, Action>>();
        static TcpListener s_Listener;

        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

        public static int Port { get; private set; }

        /// <summary>Listens on 127.0.0.1:port (once; later calls do nothing).</summary>
        public static void Start(int port)
        {
            lock (s_StartLock)
            {
                if (s_Listener != null) return;
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                // The routes once the listener runs (a start that failed leaves none to find again).
                FindRoutes();
                s_Listener = listener;
                Port = port;
                new Thread(Listen) { IsBackground = true, Name = "SocketServer" }.Start();
                new Thread(RunTimers) { IsBackground = true, Name = "SocketServer timers" }.Start();
            }
        }

        public static void Route(string type, string tag, SocketHandler handler, string game = null)
        {
            lock (s_Routes)
            {
                List<KeyValuePair<string, SocketHandler>> handlers;
                if (!s_Routes.TryGetValue(type + "/" + tag, out handlers)) s_Routes[type + "/" + tag] = handlers = new List<KeyValuePair<string, SocketHandler>>();
                handlers.Add(new KeyValuePair<string, SocketHandler>(game, handler));
            }
        }

        /// <summary>Runs action (under Store.Lock) after the given seconds.</summary>
        public static void After(double seconds, Action action)
        {
            lock (s_Timers) s_Timers.Add(new KeyValuePair<DateTime, Action>(DateTime.UtcNow.AddSeconds(seconds), action));
        }

        /// <summary>The open connections (call under Store.Lock).</summary>
        public static List<SocketSession> Sessions
        {
            get { lock (s_Sessions) return new List<SocketSession>(s_Sessions); }
        }

        static void FindRoutes()
        {
            foreach (Type type in typeof(SocketServer).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (SocketRouteAttribute route in method.GetCustomAttributes<SocketRouteAttribute>())
                    {
                        Route(route.Type, route.Tag, (SocketHandler)Delegate.CreateDelegate(typeof(SocketHandler), method), route.Game);
                    }
                }
            }
        }

        static void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = s_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                SocketSession session = new SocketSession(client);
                lock (s_Sessions) s_Sessions.Add(session);
                new Thread(() => Serve(session, client)) { IsBackground = true, Name = "SocketSession " + session.Id }.Start();
            }
        }

        static void Serve(SocketSession session, TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0) Receive(session, line);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SocketServer: connection " + session.Id + " failed: " + e);
            }
            session.Close();
            lock (s_Sessions) s_Sessions.Remove(session);
            Dispatch(new SocketMessage { Session = session, Type = "connection", Tag = "closed" });
        }

        static void Receive(SocketSession session, string line)
        {
            JsonObject message;
            try
            {
                message = JsonNode.Parse(line) as JsonObject;
            }
            catch (JsonException)
            {
                message = null;
            }
            if (message == null)
            {
                Console.Error.WriteLine("SocketServer: not a JSON object: " + line);
                return;
            }
            Dispatch(new SocketMessage { Session = session, Type = Text(message["type"]), Tag = Text(message["tag"]), Body = message["body"] });
        }

        /// <summary>Runs the handlers of the message's route (type/tag) that take its connection's game.</summary>
        public static void Dispatch(SocketMessage message)
        {
            List<SocketHandler> handlers = new List<SocketHandler>();
            lock (s_Routes)
            {
                List<KeyValuePair<string, SocketHandler>> all;
                if (s_Routes.TryGetValue(message.Type + "/" + message.Tag, out all))
                {
                    foreach (KeyValuePair<string, SocketHandler> handler in all)
                    {
                        if (handler.Key == null || handler.Key == message.Session.Game) handlers.Add(handler.Value);
                    }
                }
            }
            if (handlers.Count == 0 && message.Type != "connection")
            {
                Console.Error.WriteLine("SocketServer: no handler for " + message.Type + "/" + message.Tag + (message.Session.Game != null ? " in a " + message.Session.Game + " room" : ""));
            }
            lock (Store.Lock)
            {
                foreach (SocketHandler handler in handlers)
                {
                    try
                    {
                        handler(message);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("SocketServer: " + message.Type + "/" + message.Tag + " failed: " + e);
                    }
                }
            }
        }

        static void RunTimers()
        {
            while (true)
            {
                Thread.Sleep(20);
                List<Action> due = new List<Action>();
                lock (s_Timers)
                {
                    DateTime now = DateTime.UtcNow;
                    for (int i = 0; i < s_Timers.Count; i++)
                    {
                        if (s_Timers[i].Key <= now)
                        {
                            due.Add(s_Timers[i].Value);
                            s_Timers.RemoveAt(i--);
                        }
                    }
                }
                foreach (Action action in due)
                {
                    lock (Store.Lock)
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("SocketServer: timer failed: " + e);
                        }
                    }
                }
            }
        }

        /// <summary>Any value (JsonNode, dictionaries, lists, arrays, numbers, texts) as a JsonNode.</summary>
        public static JsonNode ToNode(object value)
        {
            if (value == null) return null;
            if (value is JsonNode node) return node;
            return JsonSerializer.SerializeToNode(value, JsonOptions);
        }

        public static double Number(JsonNode node)
        {
            if (node is JsonValue value)
            {
                double number;
                if (value.TryGetValue(out number)) return number;
                string text;
                if (value.TryGetValue(out text) && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) return number;
                bool flag;
                if (value.TryGetValue(out flag)) return flag ? 1 : 0;
            }
            return 0;
        }

        public static string Text(JsonNode node)
        {
            if (node == null) return "";
            if (node is JsonValue value)
            {
                string text;
                if (value.TryGetValue(out text)) return text;
            }
            return node.ToJsonString(JsonOptions);
        }

        /// <summary>A JSON array of the values.</summary>
        public static JsonArray Array(params object[] values)
        {
            JsonArray array = new JsonArray();
            foreach (object value in values) array.Add(ToNode(value));
            return array;
        }
    }
}
