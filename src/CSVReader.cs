/*
 * Reads one comma-separated table of the fishing game. The path names the bundle and the file
 * ("Configer/FishDefine.csv" is FishDefine.csv of the Configer bundle); with isCommon the file is
 * taken from the bundles the fishing games share, otherwise from the running game's own. The
 * first line is a header and is dropped, so row 0 is the file's second line; empty lines are
 * skipped. Cells are split on every comma with no quote handling. Out-of-range cells read as
 * empty, and the numeric getters log and give 0 for a cell that is not a number.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class CSVReader
{
    private string[][] Array;
    private string csvName;

    public CSVReader(string _csvName, bool isCommon)
    {
        csvName = _csvName;
        readCsv(_csvName, isCommon);
    }

    protected void readCsv(string _csvName, bool isCommon)
    {
        // A missing table leaves Array null: getRowCount reports 0 and the callers' row loops run
        // zero times.
        TextAsset data = BYResourceManager.loadAsset(_csvName, isCommon) as TextAsset;
        if (data == null)
        {
            Debug.LogWarning(string.Format("CSVReader: no file={0}", _csvName));
            return;
        }
        StringReader reader = new StringReader(data.text);
        List<string[]> rows = new List<string[]>();
        string strLine = reader.ReadLine();
        while ((strLine = reader.ReadLine()) != null)
        {
            if (strLine.Trim().Length == 0)
            {
                continue;
            }
            rows.Add(strLine.Split(','));
        }
        reader.Close();
        Array = rows.ToArray();
    }

    public int getRowCount()
    {
        if (Array != null)
            return Array.Length;
        return 0;
    }

    public string getString(int nRow, int nCol)
    {
        if (Array == null || nRow >= Array.Length || nCol >= Array[nRow].Length)
        {
            return string.Empty;
        }
        return Array[nRow][nCol].Trim();
    }

    public int getInt(int nRow, int nCol)
    {
        int nTemp = 0;
        if (!int.TryParse(getString(nRow, nCol), NumberStyles.Integer, CultureInfo.InvariantCulture, out nTemp))
        {
            Debug.LogError(string.Format("CSVReader.getInt(): can't get int! file={0} row={1} col={2}", csvName, nRow, nCol));
            return 0;
        }
        return nTemp;
    }

    public long getLong(int nRow, int nCol)
    {
        long nTemp = 0;
        if (!long.TryParse(getString(nRow, nCol), NumberStyles.Integer, CultureInfo.InvariantCulture, out nTemp))
        {
            Debug.LogError(string.Format("CSVReader.getLong(): can't get long! file={0} row={1} col={2}", csvName, nRow, nCol));
            return 0;
        }
        return nTemp;
    }

    public float getFloat(int nRow, int nCol)
    {
        float fTemp = 0.0f;
        if (!float.TryParse(getString(nRow, nCol), NumberStyles.Float, CultureInfo.InvariantCulture, out fTemp))
        {
            Debug.LogError(string.Format("CSVReader.getFloat(): can't get float! file={0} row={1} col={2}", csvName, nRow, nCol));
            return 0.0f;
        }
        return fTemp;
    }
}
