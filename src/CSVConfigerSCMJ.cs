/*
 * Loads comma-separated text assets into jagged string arrays and builds integer-keyed lookup
 * tables from them. CSVConfigerSCMJ creates one CSVReaderSCMJ per file and walks its rows from
 * index 0. It turns column 0 into an int key and stores the following cells in static
 * dictionaries, which get and yuanyingget then read. CSVReaderSCMJ drops the first line of each
 * file, so row 0 of Array is the file's second line. Because the dictionaries are static but
 * filled by the constructor, every new instance rebuilds the tables that all instances share.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class CSVConfigerSCMJ
{
    public CSVConfigerSCMJ()
    {
        mapConfig = new Dictionary<int, string[]>();
        yuanyingConfig = new Dictionary<int, string>();
        CSVReaderSCMJ reader = new CSVReaderSCMJ("FanShu.csv");
        int rows = reader.getRowCount();
        for (int i = 0; i < rows; ++i)
        {
            // getInt yields 0 both for a literal 0 and for an empty or non-numeric cell, so key 0
            // is reserved: such rows are logged and skipped rather than stored.
            int key = reader.getInt(i, 0);
            if (key == 0)
            {
                Debug.LogWarning(string.Format("name is null in line {0}, filename={1}, Ignore", i, "FanShu"));
                continue;
            }
            // Index 0 holds column 1 and index 1 holds column 2, so the row "5,abc,def" gives
            // mapConfig[5] = {"abc","def"}; missing cells become empty strings, and a repeated key
            // overwrites the earlier row.
            string[] data = new string[2];
            data[0] = reader.getString(i, 1);
            data[1] = reader.getString(i, 2);
            mapConfig[key] = data;
        }
        reader = new CSVReaderSCMJ("yuanying");
        rows = reader.getRowCount();
        for (int i = 0; i < rows; ++i)
        {
            int key = reader.getInt(i, 0);
            if (key == 0)
            {
                Debug.LogWarning(string.Format("name is null in line {0}, filename={1}, Ignore", i, "FanShu"));
                continue;
            }

            string data = null;
            data = reader.getString(i, 1);
            yuanyingConfig[key] = data;
        }
    }

    /// <summary>
    /// x selects the stored cell, so it must be 0 or 1; an unknown name is logged and yields null.
    /// </summary>
    public string get(int name,int x)
    {
        string[] ret;
        if (!mapConfig.TryGetValue(name, out ret))
        {
            Debug.LogError(string.Format("GameConfig can't get name={0}", name));
            return null;
        }
        return ret[x];
    }

    public string yuanyingget(int name)
    {
        string ret;
        if (!yuanyingConfig.TryGetValue(name, out ret))
        {
            Debug.LogError(string.Format("GameConfig can't get name={0}", name));
            return null;
        }
        return ret;
    }
    static Dictionary<int, string[]> mapConfig;
    static Dictionary<int, string> yuanyingConfig;
}
public class CSVReaderSCMJ
{
    public CSVReaderSCMJ(string _csvName)
    {
        readCsv(_csvName);
    }

    protected void readCsv(string _csvName)
    {
        // If the asset can't be loaded, Array stays null, getRowCount then reports 0, and the
        // callers' row loops run zero times.
        TextAsset data = BYResourceManager.LoadAsset("Csv", _csvName) as TextAsset;
        if (data == null)
        {
            return;
        }
        StringReader reader = new StringReader(data.text);
        string strLine;
        List<string> dataLine = new List<string>();
        while ((strLine = reader.ReadLine()) != null)
        {
            dataLine.Add(strLine);
        }
        int nLineCont = dataLine.Count;
        // A file needs at least three lines, one dropped header plus two rows; shorter files are
        // logged and leave Array null.
        if (dataLine.Count <= 2)
        {
            Debug.LogError(string.Format("file={0} line count must more than 2", _csvName));
            return;
        }
        Array = new string[nLineCont - 1][];
        // Starting at 1 discards the first line. Each remaining line is split on every comma with
        // no quote handling, so a cell can't contain a comma and rows may differ in length.
        for (int i = 1; i < nLineCont; ++i)
        {
            Array[i - 1] = dataLine[i].Split(new char[1] { ',' });
        }
        reader.Close();
    }

    public string getString(int nRow, int nCol)
    {
        // Out-of-range rows or columns give an empty string instead of throwing, which the numeric
        // getters then report as a parse failure.
        if (Array.Length <= 0 || nRow >= Array.Length)
        {
            return string.Empty;
        }
        if (nCol >= Array[nRow].Length)
        {
            return string.Empty;
        }
        return Array[nRow][nCol];
    }

    public string getString(int nId, string strName)
    {
        if (Array.Length <= 0)
        {
            return string.Empty;
        }
        // Treats Array[0] as a header row of column names and scans later rows for one whose first
        // cell equals the id. It returns the cell under the header equal
        // to strName, taking the column bound from the header row.
        int nMaxRow = Array.Length;
        int nMaxCol = Array[0].Length;
        for (int nRow = 1; nRow < nMaxRow; ++nRow)
        {
            string temp = string.Format("{0}", nId);
            if (Array[nRow][0] == temp)
            {
                for (int nCol = 0; nCol < nMaxCol; nCol++)
                {
                    if (Array[0][nCol] == strName)
                    {
                        return Array[nRow][nCol];
                    }
                }
            }
        }
        return string.Empty;
    }

    public string getString(string strName, string typeName)
    {
        if (Array.Length <= 0)
        {
            return string.Empty;
        }
        int nMaxRow = Array.Length;
        int nMaxCol = Array[0].Length;
        for (int nRow = 1; nRow < nMaxRow; ++nRow)
        {
            string temp = string.Format("{0}", strName);
            if (Array[nRow][0] == temp)
            {
                for (int nCol = 0; nCol < nMaxCol; nCol++)
                {
                    if (Array[0][nCol] == typeName)
                    {
                        return Array[nRow][nCol];
                    }
                }
            }
        }
        return string.Empty;
    }

    public int getRowCount()
    {
        if (Array != null)
            return Array.Length;
        return 0;
    }

    public int getColumnCount()
    {
        if (Array != null && Array.Length > 0)
            return Array[0].Length;
        return 0;
    }

    /// <summary>
    /// Returns 0 and logs when the cell is missing or not an integer, so callers can't tell that
    /// case from a stored 0.
    /// </summary>
    public int getInt(int nRow, int nCol)
    {
        int nTemp = 0;
        if (!int.TryParse(this.getString(nRow, nCol), out nTemp))
        {
            Debug.LogError("CSVReader.getInt(): can't get int!");
            return 0;
        }
        return nTemp;
    }

    public int getInt(int nId, string strName)
    {
        int nTemp = 0;
        if (!int.TryParse(this.getString(nId, strName), out nTemp))
        {
            Debug.LogError("CSVReader.getInt(): can't get int!");
            return 0;
        }
        return nTemp;
    }

    public int GetDataInt(string strName, string typeName)
    {
        int nTemp = 0;
        if (!int.TryParse(getString(strName, typeName), out nTemp))
        {
            Debug.LogError("CSVReader.getInt(): can't get int!");
            return 0;
        }
        return nTemp;
    }

    public float getFloat(int nRow, int nCol)
    {
        float fTemp = 0.0f;
        if (!float.TryParse(this.getString(nRow, nCol), out fTemp))
        {
            Debug.LogError("CSVReader.getFloat(): can't get float!");
            return 0.0f;
        }
        return fTemp;
    }

    public float GetDataFloat(int nId, string strName)
    {
        float fTemp = 0.0f;
        if (!float.TryParse(this.getString(nId, strName), out fTemp))
        {
            Debug.LogError("CSVReader.getFloat(): can't get float!");
            return 0.0f;
        }
        return fTemp;
    }

    public float GetDataFloat(string strName, string typeName)
    {
        float fTemp = 0.0f;
        if (!float.TryParse(this.getString(strName, typeName), out fTemp))
        {
            Debug.LogError("CSVReader.getFloat(): can't get float!");
            return 0.0f;
        }
        return fTemp;
    }
    public string[][] Array;
}
