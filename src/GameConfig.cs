/*
 * The game's prompt texts, read once by load() from the table Configer/GameConfig.csv (columns:
 * key, text; a text holds no ASCII comma) and looked up by key with get. A row with an empty key
 * is logged and skipped, and a repeated key keeps the last row. An unknown key is logged and gives
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameConfig
{
    static Dictionary<string, string> mapConfig;

    public static void load()
    {
        mapConfig = new Dictionary<string, string>();
        CSVReader reader = new CSVReader("Configer/GameConfig.csv", false);
        int rows = reader.getRowCount();
        for (int i = 0; i < rows; ++i)
        {
            string key = reader.getString(i, 0);
            if (key.Length == 0)
            {
                Debug.LogWarning(string.Format("name is null in line {0}, filename={1}, Ignore", i, "GameConfig"));
                continue;
            }
            mapConfig[key] = reader.getString(i, 1);
        }
    }

    /// <summary>
    /// The first call loads the table if load() has not run yet.
    /// </summary>
    public static string get(string name)
    {
        if (mapConfig == null)
        {
            load();
        }
        string ret;
        if (!mapConfig.TryGetValue(name, out ret))
        {
            Debug.LogError(string.Format("GameConfig can't get name={0}", name));
            return null;
        }
        return ret;
    }
}
