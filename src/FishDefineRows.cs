/*
 * The rows FishDefine reads from the fishing game's tables: FishInfo (FishDefine.csv, FishTexture,
 * FishSound, FishProbability), GunInfo (WeaponTexture.csv), CoinInfo (GoldShows.csv) and NpcInfo
 * (NpcRules.csv). Plain holders; FishDefine fills them and the game reads them.
 */

/// <summary>
/// One fish: rate is the payout multiple as text (a range "a~b" is cut to its lower bound by
/// FishDefine) and probability its reciprocal; type "0" is a plain fish, other values group the
/// fish a fish king takes along; winning above 0 shows a cup of that size. isCommon tells from
/// which set of bundles its prefab and sounds come.
/// </summary>
public class FishInfo
{
    public int id;
    public bool isCommon;
    public string type;
    public string winning;
    public string rate;
    public float probability;
    public string name;
    public string desc;
    public string width;
    public string height;
    public string kind;
    public int fishNum;
    public int fishGroupNum;
    public float weight;
    public string sound_come;
    public string sound_special;
    public string sound_dead;
    public string sound_music;
    public int sound_rate;
}

/// <summary>
/// A cannon's icon in the weapon lists: sprite name and its size as text.
/// </summary>
public class GunInfo
{
    public int id;
    public string name;
    public string desc;
    public string width;
    public string height;
}

/// <summary>
/// How the coins of a caught fish show: the spread and count of the flying coins, their size,
/// the size of the score text, the pile overlay, how long the score stays and its delay, and whose
/// score font it uses (the fish's winning value).
/// </summary>
public class CoinInfo
{
    public float coinSpawnDiameter;
    public int coinNumber;
    public float coinSize;
    public float coinNumberSize;
    public string coinOverlay;
    public float coinStayTime;
    public float coinDelayTime;
    public int coinNumberType;
}

/// <summary>
/// The rules of the NPC cannons: capture chance, bet multiple, and the ranges in seconds between
/// fish changes and gun changes.
/// </summary>
public class NpcInfo
{
    public int capture;
    public float multiple;
    public float changeFishTime1;
    public float changeFishTime2;
    public float changeGunTime1;
    public float changeGunTime2;
}
