/*
 * The connection data of the current table: who logs in (user id and password), which room
 * (id, type, title, minimum money, desk mode) and where its server is (host, port). The lobby
 * socket's account and address are kept here too.
 */
public class SocketConnectInfo
{
    private static SocketConnectInfo _instance;
    public static SocketConnectInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SocketConnectInfo();
            }
            return _instance;
        }
    }

    public string userId = string.Empty;
    public string userPassword = string.Empty;
    public string userName = string.Empty;

    public string roomId = string.Empty;
    public string roomType = string.Empty;
    public string roomTitle = string.Empty;
    public string roomMinMoney = string.Empty;
    public string roomHost = string.Empty;
    public int roomPort;
    public bool roomFixseat = true;

    public string lobbyUserName = string.Empty;
    public string lobbyPassword = string.Empty;

    public void Init(ZentezaUser user, GameRoom room)
    {
        userId = user.uid;
        userPassword = user.password;
        userName = user.username;

        roomId = room.roomId;
        roomType = room.roomType;
        roomTitle = room.title;
        roomMinMoney = room.minMoney;
        roomHost = room.host;
        roomPort = room.port;
        roomFixseat = room.fixseat;
    }

    /// <summary>True when there is a user to log in and a room server to connect to.</summary>
    public bool ValidInfo()
    {
        return !string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(roomHost) && roomPort > 0;
    }

    /// <summary>The lobby socket's server: the platform's game host ("host:port").</summary>
    public string lobbyHost
    {
        get { return SplitHost(PlatformGameDefine.playform.gameUrl, 0); }
    }

    public int lobbyPort
    {
        get
        {
            int port;
            int.TryParse(SplitHost(PlatformGameDefine.playform.gameUrl, 1), out port);
            return port;
        }
    }

    private static string SplitHost(string url, int part)
    {
        if (string.IsNullOrEmpty(url))
        {
            return string.Empty;
        }
        int scheme = url.IndexOf("://");
        if (scheme >= 0)
        {
            url = url.Substring(scheme + 3);
        }
        string[] parts = url.TrimEnd('/').Split(':');
        return parts.Length > part ? parts[part] : string.Empty;
    }
}
