/*
 * The logged-in user: account, money, level and avatar, filled from the server's user info (login
 * reply, user info update, the offline BYWebServer's user). Logout forgets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZentezaUser
{
    /// <summary>InitUserWithDict's loginType: an account login, or a guest's.</summary>
    public const string LOGIN_ACCOUNT = "1";
    public const string LOGIN_GUEST = "2";

    /// <summary>
    /// PlayerPrefs key of the game host ("GFname") the login reply named; when set, the hall
    /// reloads its host lists once.
    /// </summary>
    public static string _GFname = "GFname";
    public static string _WFname = "WFname";

    private static ZentezaUser _instance;
    public static ZentezaUser Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZentezaUser();
            }
            return _instance;
        }
    }

    public string uid = string.Empty;
    public string username = string.Empty;
    public string password = string.Empty;
    public string nickname = string.Empty;
    public string bagMoney = "0";
    public string bankMoney = "0";
    public string goldCoin = "0";
    public int level;
    public int levelExp;
    public int nextLevelExp;
    public int vipLevel;
    public int avatarNo = 1;
    /// <summary>True for a boy's avatar: even avatar numbers are the boys' (as the avatar lists lay them out).</summary>
    public bool sex;
    public string agentID = string.Empty;
    public bool isGuest;
    public string msgServerHost = string.Empty;
    public int msgServerPort;

    public void InitUserWithDict(Dictionary<string, string> dict, string loginType)
    {
        uid = Value(dict, "id", uid);
        username = Value(dict, "username", username);
        password = Value(dict, "password", password);
        nickname = Value(dict, "nickname", nickname);
        bagMoney = MoneyValue(dict, "bag_money", bagMoney);
        bankMoney = MoneyValue(dict, "bank_money", bankMoney);
        goldCoin = MoneyValue(dict, "gold_money", goldCoin);
        level = IntValue(dict, "level", level);
        levelExp = IntValue(dict, "exp", levelExp);
        nextLevelExp = IntValue(dict, "next_exp", nextLevelExp);
        vipLevel = IntValue(dict, "vip_level", vipLevel);
        avatarNo = IntValue(dict, "avatar_no", avatarNo);
        sex = avatarNo % 2 == 0;
        agentID = Value(dict, "agent", agentID);
        isGuest = loginType == LOGIN_GUEST;

        // "mserver" is the message server's "host[:port]"; mport is its socket port.
        string mserver = Value(dict, "mserver", string.Empty);
        if (mserver.Length > 0)
        {
            msgServerHost = mserver.Split(':')[0];
        }
        msgServerPort = IntValue(dict, "mport", msgServerPort);

        // A reply naming other hosts stores them; the hall reloads its host lists from them.
        string gfname = Value(dict, "gfname", string.Empty);
        if (gfname.Length > 0)
        {
            PlayerPrefs.SetString(_GFname, gfname);
        }
        string wfname = Value(dict, "wfname", string.Empty);
        if (wfname.Length > 0)
        {
            PlayerPrefs.SetString(_WFname, wfname);
        }
    }

    public void UpdateAvatarNo(int avatarNo)
    {
        this.avatarNo = avatarNo;
        sex = avatarNo % 2 == 0;
    }

    /// <summary>Forgets the user and closes the session's sockets.</summary>
    public void Logout()
    {
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Logout.");
        SocketManager.LobbyInstance.socketListener = null;
        SocketManager.LobbyInstance.Disconnect("Logout.");
        _instance = new ZentezaUser();
    }

    private static string Value(Dictionary<string, string> dict, string key, string current)
    {
        string value;
        if (dict != null && dict.TryGetValue(key, out value) && value != null)
        {
            return value.Trim('"');
        }
        return current;
    }

    /// <summary>Money as plain digits (the screens long.Parse it), whatever number form the reply used.</summary>
    private static string MoneyValue(Dictionary<string, string> dict, string key, string current)
    {
        string value = Value(dict, key, null);
        double number;
        if (value != null && double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
        {
            return ((long)System.Math.Round(number)).ToString();
        }
        return current;
    }

    private static int IntValue(Dictionary<string, string> dict, string key, int current)
    {
        string value = Value(dict, key, null);
        double number;
        if (value != null && double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
        {
            return (int)number;
        }
        return current;
    }
}
