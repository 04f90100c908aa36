/*
 * The client side of a server socket: a real TCP connection (System.Net.Sockets) carrying one JSON
 * text per line each way (UTF-8, '\n'-terminated). A reader thread queues what arrives; a hidden
 * kept object (SocketManagerPump, made again whenever a manager is asked for and it is gone) empties
 * the queue on the player's frames, so the listener is always called on the main thread. Instance
 * is the table's socket (room server), LobbyInstance the lobby's (the platform's game host),
 * MsgInstance the message server's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class SocketManager
{
    private static SocketManager _instance;
    private static SocketManager _lobbyInstance;
    private static SocketManager _msgInstance;
    private static readonly List<SocketManager> managers = new List<SocketManager>();
    private static SocketManagerPump pump;

    /// <summary>The table's socket: connects to the room's server and logs into the room.</summary>
    public static SocketManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SocketManager(false);
            }
            EnsurePump();
            return _instance;
        }
    }

    /// <summary>The lobby's socket: connects to the platform's game host.</summary>
    public static SocketManager LobbyInstance
    {
        get
        {
            if (_lobbyInstance == null)
            {
                _lobbyInstance = new SocketManager(true);
            }
            EnsurePump();
            return _lobbyInstance;
        }
    }

    /// <summary>The message server's socket; it connects itself once the user has its address.</summary>
    public static SocketManager MsgInstance
    {
        get
        {
            if (_msgInstance == null)
            {
                _msgInstance = new MsgSocketManager();
            }
            EnsurePump();
            ((MsgSocketManager)_msgInstance).ConnectIfReady();
            return _msgInstance;
        }
    }

    /// <summary>Seconds a connection attempt may take before OnSocketManagerTimeOut.</summary>
    public static float connectTimeOut = 10f;

    public SocketListener socketListener;

    private enum EventKind { Connected, Message, TimeOut, Failed, Closed, Disconnected }

    private class SocketEvent
    {
        public EventKind kind;
        public string text;
        public int generation;
        public SocketListener listener;
    }

    private readonly bool isLobby;
    private readonly object sync = new object();
    private readonly LinkedList<SocketEvent> events = new LinkedList<SocketEvent>();
    private readonly List<string> pendingSends = new List<string>();
    private TcpClient client;
    private NetworkStream stream;
    /// <summary>Raised on every connect and close; events of an older connection are dropped.</summary>
    private int generation;
    private Action connectedCallback;
    private bool connecting;
    private bool connected;
    private bool login;

    protected SocketManager(bool isLobby)
    {
        this.isLobby = isLobby;
        lock (managers)
        {
            managers.Add(this);
        }
    }

    public bool IsConnected
    {
        get { lock (sync) { return connected; } }
    }

    public bool IsConnecting
    {
        get { lock (sync) { return connecting; } }
    }

    /// <summary>True once the server has answered the room login with account/login_success.</summary>
    public bool IsLogin
    {
        get { lock (sync) { return login; } }
    }

    /// <summary>
    /// Connects to the server the info names (closing any connection this manager had). When the
    /// connection stands, the login message goes first (if autoLogin), then connectedCallback runs
    /// on the player's frame, then the messages sent while connecting.
    /// </summary>
    public void Connect(SocketConnectInfo connectInfo, Action connectedCallback = null, bool autoLogin = true)
    {
        string host;
        int port;
        GetAddress(connectInfo, out host, out port);
        string loginMessage = autoLogin ? LoginMessage(connectInfo) : null;

        int gen;
        lock (sync)
        {
            CloseConnection();
            events.Clear();
            pendingSends.Clear();
            generation++;
            gen = generation;
            connecting = true;
            this.connectedCallback = connectedCallback;
        }
        EnsurePump();

        Thread thread = new Thread(() => Run(host, port, loginMessage, gen));
        thread.IsBackground = true;
        thread.Name = "SocketManager " + host + ":" + port;
        thread.Start();
    }

    public void SendPackage(string message)
    {
        // A raw line break could only be whitespace between JSON tokens; it would end the line early.
        string line = message.Replace("\r", " ").Replace("\n", " ");
        lock (sync)
        {
            if (connected && stream != null)
            {
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e)
                {
                    Enqueue(EventKind.Failed, e.Message, generation);
                }
            }
            else if (connecting)
            {
                pendingSends.Add(line);
            }
            else
            {
                Debug.LogWarning("SocketManager: not connected, message dropped: " + line);
            }
        }
    }

    /// <summary>
    /// Closes the connection (from any thread). A listener set at this moment is told through
    /// SocketDisconnect on the next frame; messages not yet delivered are dropped.
    /// </summary>
    public void Disconnect(string disconnectInfo)
    {
        lock (sync)
        {
            SocketListener listener = socketListener;
            CloseConnection();
            generation++;
            events.Clear();
            pendingSends.Clear();
            if (listener != null)
            {
                events.AddLast(new SocketEvent { kind = EventKind.Disconnected, text = disconnectInfo, generation = generation, listener = listener });
            }
        }
    }

    /// <summary>
    /// Puts a message back in front of the queue, so the next listener (e.g. the game scene's)
    /// receives it again.
    /// </summary>
    public void SocketMessageRollback(string message)
    {
        lock (sync)
        {
            events.AddFirst(new SocketEvent { kind = EventKind.Message, text = message, generation = generation });
        }
    }

    protected virtual void GetAddress(SocketConnectInfo connectInfo, out string host, out int port)
    {
        if (isLobby)
        {
            host = connectInfo.lobbyHost;
            port = connectInfo.lobbyPort;
        }
        else
        {
            host = connectInfo.roomHost;
            port = connectInfo.roomPort;
        }
    }

    protected virtual string LoginMessage(SocketConnectInfo connectInfo)
    {
        if (isLobby)
        {
            return ProtocolHelper.LoginMessage().ToString();
        }
        JSONObject body = new JSONObject();
        body.AddField("uid", connectInfo.userId);
        body.AddField("password", connectInfo.userPassword);
        body.AddField("room_id", connectInfo.roomId);
        body.AddField("room_type", connectInfo.roomType);
        body.AddField("fixseat", connectInfo.roomFixseat);
        JSONObject message = new JSONObject();
        message.AddField("type", "account");
        message.AddField("tag", "login");
        message.AddField("body", body);
        return message.ToString();
    }

    // Reader thread: connect, send the login, then queue each received line.
    private void Run(string host, int port, string loginMessage, int gen)
    {
        TcpClient tcp = new TcpClient();
        try
        {
            bool done = tcp.ConnectAsync(host, port).Wait((int)(connectTimeOut * 1000));
            if (!done)
            {
                tcp.Close();
                lock (sync)
                {
                    if (gen == generation)
                    {
                        connecting = false;
                        Enqueue(EventKind.TimeOut, "Connect time out: " + host + ":" + port, gen);
                    }
                }
                return;
            }
        }
        catch (Exception e)
        {
            tcp.Close();
            lock (sync)
            {
                if (gen == generation)
                {
                    connecting = false;
                    Exception inner = e.InnerException != null ? e.InnerException : e;
                    Enqueue(EventKind.Failed, inner.Message, gen);
                }
            }
            return;
        }

        NetworkStream netStream = tcp.GetStream();
        lock (sync)
        {
            if (gen != generation)
            {
                tcp.Close();
                return;
            }
            client = tcp;
            stream = netStream;
            if (loginMessage != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(loginMessage + "\n");
                netStream.Write(bytes, 0, bytes.Length);
            }
            Enqueue(EventKind.Connected, host + ":" + port, gen);
        }

        try
        {
            StreamReader reader = new StreamReader(netStream, new UTF8Encoding(false));
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                lock (sync)
                {
                    if (gen != generation)
                    {
                        return;
                    }
                    Enqueue(EventKind.Message, line, gen);
                }
            }
            lock (sync)
            {
                if (gen == generation)
                {
                    CloseConnection();
                    Enqueue(EventKind.Closed, "The server closed the connection.", gen);
                }
            }
        }
        catch (Exception e)
        {
            lock (sync)
            {
                if (gen == generation)
                {
                    CloseConnection();
                    Enqueue(EventKind.Failed, e.Message, gen);
                }
            }
        }
    }

    // Called with sync held.
    private void Enqueue(EventKind kind, string text, int gen)
    {
        events.AddLast(new SocketEvent { kind = kind, text = text, generation = gen });
    }

    // Called with sync held.
    private void CloseConnection()
    {
        if (client != null)
        {
            client.Close();
        }
        client = null;
        stream = null;
        connected = false;
        connecting = false;
        login = false;
    }

    private static void EnsurePump()
    {
        if (pump == null)
        {
            GameObject go = new GameObject("SocketManager");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            pump = go.AddComponent<SocketManagerPump>();
        }
    }

    /// <summary>Delivers the queued events of every manager; run once per frame by the pump.</summary>
    internal static void PumpAll()
    {
        SocketManager[] all;
        lock (managers)
        {
            all = managers.ToArray();
        }
        foreach (SocketManager manager in all)
        {
            manager.Pump();
        }
    }

    private void Pump()
    {
        while (true)
        {
            // A listener whose object was destroyed (its scene was left) no longer counts.
            UnityEngine.Object listenerObject = socketListener as UnityEngine.Object;
            if (socketListener != null && (object)listenerObject != null && listenerObject == null)
            {
                socketListener = null;
            }

            SocketEvent ev;
            SocketListener listener;
            List<string> toSend = null;
            Action callback = null;
            lock (sync)
            {
                if (events.Count == 0)
                {
                    return;
                }
                ev = events.First.Value;
                // Messages wait while nobody listens, so the next listener receives them.
                if (ev.kind == EventKind.Message && socketListener == null)
                {
                    return;
                }
                events.RemoveFirst();
                if (ev.generation != generation)
                {
                    continue;
                }
                listener = ev.kind == EventKind.Disconnected ? ev.listener : socketListener;
                switch (ev.kind)
                {
                    case EventKind.Connected:
                        connecting = false;
                        connected = true;
                        callback = connectedCallback;
                        connectedCallback = null;
                        toSend = new List<string>(pendingSends);
                        pendingSends.Clear();
                        break;
                    case EventKind.Message:
                        if (ev.text.Contains("login_success"))
                        {
                            JSONObject messageObj = new JSONObject(ev.text);
                            if (messageObj["tag"] != null && messageObj["tag"].str == "login_success")
                            {
                                login = true;
                            }
                        }
                        break;
                    case EventKind.TimeOut:
                    case EventKind.Failed:
                    case EventKind.Closed:
                        pendingSends.Clear();
                        break;
                }
            }

            try
            {
                switch (ev.kind)
                {
                    case EventKind.Connected:
                        if (callback != null)
                        {
                            callback();
                        }
                        foreach (string message in toSend)
                        {
                            SendPackage(message);
                        }
                        break;
                    case EventKind.Message:
                        listener.SocketReceiveMessage(ev.text);
                        break;
                    case EventKind.TimeOut:
                        if (listener != null) listener.OnSocketManagerTimeOut(ev.text);
                        break;
                    case EventKind.Failed:
                        if (listener != null) listener.OnSocketDisconnect(ev.text);
                        break;
                    case EventKind.Closed:
                        if (listener != null) listener.OnSocketManagerDisconnect(ev.text);
                        break;
                    case EventKind.Disconnected:
                        UnityEngine.Object target = listener as UnityEngine.Object;
                        if ((object)target == null || target != null)
                        {
                            listener.SocketDisconnect(ev.text);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("SocketManager: " + ev.kind + " handler failed: " + e);
            }
        }
    }
}

/// <summary>
/// Hidden object kept across scenes that hands the sockets' queued events to their listeners on
/// each frame.
/// </summary>
public class SocketManagerPump : MonoBehaviour
{
    void Update()
    {
        SocketManager.PumpAll();
    }
}
