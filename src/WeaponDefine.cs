/*
 * The cannons of the fishing game by gun id. load() reads the table Configer/WeaponDefine.csv
 * (columns: id, name, gun prefab in the Gun bundle, fire interval in seconds, bullet speed, fire
 * sound, hit sound, frenzy mode) and loads each gun prefab through BYResourceManager.
 * getWeaponInfo(id) returns the row, or null with a logged error for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;
using Altelix.Debuger;

public class WeaponDefine
{
    static Dictionary<int, WeaponInfo> weaponList;

    public static void load()
    {
        weaponList = new Dictionary<int, WeaponInfo>();
        CSVReader csv = new CSVReader("Configer/WeaponDefine.csv", false);
        int rowCount = csv.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            int col = 0;
            WeaponInfo info = new WeaponInfo();
            info.id = csv.getInt(i, col++);
            info.name = csv.getString(i, col++);
            string res = csv.getString(i, col++);
            info.interval = csv.getFloat(i, col++);
            info.speed = csv.getFloat(i, col++);
            info.fireAudio = csv.getString(i, col++);
            info.hitAudio = csv.getString(i, col++);
            info.crazyMode = csv.getInt(i, col++);
            info.gunObj = BYResourceManager.LoadAsset("Gun", res) as GameObject;
            weaponList[info.id] = info;
        }
    }

    /// <summary>
    /// The first lookup triggers load() if the table has not been read yet.
    /// </summary>
    public static WeaponInfo getWeaponInfo(int id)
    {
        if (weaponList == null)
        {
            load();
        }
        WeaponInfo info;
        if (!weaponList.TryGetValue(id, out info))
        {
            Debuger.LogError(string.Format("can't get WeaponInfo, id={0}", id));
            return null;
        }
        return info;
    }
}

/// <summary>
/// One cannon: its gun prefab, how often it fires, how fast its bullets fly, its sounds and which
/// frenzy effect it uses (1 fkzzd, 2 sry).
/// </summary>
public class WeaponInfo
{
    public int id;
    public string name;
    public GameObject gunObj;
    public float interval;
    public float speed;
    public string fireAudio;
    public string hitAudio;
    public int crazyMode;
}
