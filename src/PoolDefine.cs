/*
 * The pooled prefabs of the fishing game by name. load() reads the table Configer/PoolDefine.csv
 * (columns: name, bundle, asset, common 0/1, preload count), loads each prefab through
 * BYResourceManager from the game's own bundles or, with common 1, from the shared ones, and gives
 * it a pool holding the preload count of instances. getPrefab(name) returns the loaded prefab; an
 * unknown name is logged and gives null. A repeated name keeps the last row.
 */
using UnityEngine;
using System.Collections.Generic;
using Altelix.Debuger;

public class PoolDefine
{
    static Dictionary<string, GameObject> mapPrefab;

    public static void load()
    {
        mapPrefab = new Dictionary<string, GameObject>();
        CSVReader csv = new CSVReader("Configer/PoolDefine.csv", false);
        int rowCount = csv.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            int col = 0;
            string name = csv.getString(i, col++);
            string bundle = csv.getString(i, col++);
            string asset = csv.getString(i, col++);
            bool isCommon = csv.getInt(i, col++) == 1;
            int count = csv.getInt(i, col++);

            GameObject prefab = BYResourceManager.LoadAsset(bundle, asset, isCommon) as GameObject;
            if (prefab == null)
            {
                Debuger.LogError(string.Format("Configer/PoolDefine.csv: can't load {0}/{1} for {2}", bundle, asset, name));
                continue;
            }
            ObjectPool.CreatePool(prefab, count);
            mapPrefab[name] = prefab;
        }
    }

    /// <summary>
    /// The first lookup triggers load() if the table has not been read yet.
    /// </summary>
    public static GameObject getPrefab(string name)
    {
        if (mapPrefab == null)
        {
            load();
        }
        GameObject prefab;
        if (!mapPrefab.TryGetValue(name, out prefab))
        {
            Debuger.LogError(string.Format("can't find pool prefab with name={0}", name));
            return null;
        }
        return prefab;
    }
}
