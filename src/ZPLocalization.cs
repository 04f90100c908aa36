/*
 * The hall's texts by key, read from the shipped table Resources/Localization/ZPLocalization
 * (one "key=text" a line; "\n" in a text is a line break). An unknown key gives the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZPLocalization
{
    private static ZPLocalization _instance;
    public static ZPLocalization Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZPLocalization();
            }
            return _instance;
        }
    }

    private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    private ZPLocalization()
    {
        TextAsset table = Resources.Load<TextAsset>("Localization/ZPLocalization");
        if (table == null)
        {
            Debug.LogError("ZPLocalization: the text table is missing.");
            return;
        }
        foreach (string line in table.text.Split('\n'))
        {
            string row = line.TrimEnd('\r');
            int split = row.IndexOf('=');
            if (split <= 0 || row.StartsWith("#"))
            {
                continue;
            }
            texts[row.Substring(0, split).Trim()] = row.Substring(split + 1).Replace("\\n", "\n");
        }
    }

    public string Get(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
