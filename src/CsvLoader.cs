/*
 * Builds in-memory lookup tables from several CSV text assets through CSVReaderSCMJ, each class
 * reading its file once in its constructor. CsvLoader sets a static Instance in Awake and builds
 * the quick-phrase table there, so other scripts can reach it after that Awake has run. The
 * phrase and music classes keep their dictionaries static, so constructing another
 * instance replaces the tables that every instance reads.
 */
using UnityEngine;
using System.Collections.Generic;

// CSV辅助类
public class CsvLoader : MonoBehaviour
{
    public static CsvLoader Instance;
    public changyongyuCSV cyyCsv;

    void Awake()
    {
        Instance = this;
        cyyCsv = new changyongyuCSV();
    }

	// Use this for initialization
	void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
public class changyongyuCSV
{
    private static Dictionary<string, int> row1;
    private static Dictionary<string, int> row2;

    public changyongyuCSV()
    {
        row1 = new Dictionary<string, int>();
        row2 = new Dictionary<string, int>();
        CSVReaderSCMJ reader = new CSVReaderSCMJ("changyongyu.csv");
        int rows = reader.getRowCount();
        for (int i = 0; i < rows; ++i)
        {
            string key = reader.getString(i, 0);
            string data1 = reader.getString(i, 1);
            string data2 = reader.getString(i, 2);
            if (!string.IsNullOrEmpty(data1))
            {
                // Column 1 text maps to its row number plus 100 and column 2 text to the number
                // itself: the row "3,Hi,Bye" gives Row1["Hi"] = 103 and Row2["Bye"] = 3. Add
                // throws on text repeated within a column, and int.Parse throws on a non-numeric
                // key.
                row1.Add(data1, (int.Parse(key) + 100));
            }
            if (!string.IsNullOrEmpty(data2))
            {
                row2.Add(data2, int.Parse(key));
            }
        }
    }
    public Dictionary<string, int> Row1
    {
        get { return row1; }
    }
    public Dictionary<string, int> Row2
    {
        get { return row2; }
    }
}
public class musicPeopleCSV
{
    public musicPeopleCSV()
    {
        musicConfig = new Dictionary<string, string>();
        musicConfig2 = new Dictionary<string, string>();
        CSVReaderSCMJ reader = new CSVReaderSCMJ("MUSICPEOPLE.csv");
        int rows = reader.getRowCount();
        for (int i = 0; i < rows; ++i)
        {
            string key = reader.getString(i, 0);
            if (key != null)
            {
                musicConfig.Add(key, reader.getString(i, 1));
                musicConfig2.Add(key, reader.getString(i, 2));
            }
        }
    }
    public int get(string s)
    {
        // Parses column 1 of the matching row; an unknown name throws KeyNotFoundException and a
        // non-numeric cell throws FormatException.
        return (int.Parse(musicConfig[s]));
    }
    public int get2(string s)
    {
        return (int.Parse(musicConfig2[s]));
    }


    static Dictionary<string, string> musicConfig;
    static Dictionary<string, string> musicConfig2;

}

public class testCSV
{
    public testCSV(int j)
    {
        CSVReaderSCMJ reader = new CSVReaderSCMJ("test.csv");
        int rows = reader.getRowCount();
        for (int i = 0; i < rows; i++)
        {
            // Column j of each row is one heap entry, and zeros, empty cells and unparsable cells
            // are left out, so the values 11, 0, empty, 12 down that column yield [11, 12].
            if (reader.getInt(i, j) != 0)
            {
                MahjongHeap.Add(reader.getInt(i, j));
            }
        }
    }
    public List<int> get()
    {
        return MahjongHeap;
    }
    List<int> MahjongHeap = new List<int>();
}
// csv配置类
public class CSVConfiger2
{
    public CSVConfiger2(string filename)
    {
        mapConfig = new Dictionary<string, string>();
        CSVReaderSCMJ reader = new CSVReaderSCMJ(filename);
        int rows = reader.getRowCount();
        for (int i = 0; i < rows; ++i)
        {
            string key = reader.getString(i, 0);
            if (string.IsNullOrEmpty(key))
                continue;
            // A repeated key overwrites the earlier value, and get returns null without logging
            // when a name is absent.
            mapConfig[key] = reader.getString(i, 1);
        }
    }

    public string get(string name)
    {
        string ret;
        if (!mapConfig.TryGetValue(name, out ret))
        {
            return null;
        }
        return ret;
    }
    Dictionary<string, string> mapConfig;
}
