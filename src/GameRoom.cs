/*
 * One room of a room list, built from the server's room entry (a JSON object turned into a
 * string dictionary): its title, money range, load, and the socket address of its server.
 */
using System.Collections.Generic;

public class GameRoom
{
    public string roomId;
    public string title;
    public string host;
    public int port;
    public string minMoney;
    public string maxMoney;
    public string onlineNum;
    public string gameType;
    public string roomType;
    public string unitMoney;
    public string dbname;
    public string tag;
    /// <summary>
    /// True when players choose their own desk and seat (the desk hall); quick play turns it off so
    /// the server seats the player.
    /// </summary>
    public bool fixseat = true;

    public GameRoom(Dictionary<string, string> dict)
    {
        roomId = Value(dict, "room_id");
        title = Value(dict, "title");
        host = Value(dict, "host");
        int.TryParse(Value(dict, "port"), out port);
        minMoney = Value(dict, "min_money");
        maxMoney = Value(dict, "max_money");
        onlineNum = Value(dict, "online_num");
        gameType = Value(dict, "game_type");
        // Lists without a room_type (the PC command line) use the game type in its place.
        roomType = dict.ContainsKey("room_type") ? Value(dict, "room_type") : gameType;
        unitMoney = Value(dict, "unit_money");
        dbname = Value(dict, "dbname");
        tag = Value(dict, "tag");
        string fix = Value(dict, "fixseat");
        if (fix == "0" || fix == "false")
        {
            fixseat = false;
        }
    }

    private static string Value(Dictionary<string, string> dict, string key)
    {
        string value;
        if (dict != null && dict.TryGetValue(key, out value) && value != null)
        {
            // ToDictionary keeps a string's quotes off but a number's text as written ("10000").
            return value.Trim('"');
        }
        return string.Empty;
    }
}
