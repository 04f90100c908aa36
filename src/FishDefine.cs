/*
 * Reads CSV configuration tables into static caches and answers lookups against them for fish,
 * guns, coins, the NPC, farm data and bag items. Fish records are built first by load(), which
 * fills fishList, mapFish and mapFishScale; loadFishTextrue, loadSoundName and
 * loadFishProbabilitty then only update fish already in fishList, so load() has to run before
 * them. LoadFishFarmData fills the public arrays and LoadItemDatas refills the three item
 * dictionaries, and the by-id lookups scan those. GetItemTypeById sorts an id into a category by
 * checking these collections in a fixed order and returning the first that holds it.
 */
using System.Collections.Generic;
using Altelix.Debuger;
using DG.Tweening;
using System;

public class FishDefine {
    /// <summary>
    /// Keyed by fish id. It stays null until load() runs, and getFishInfo uses that null to know it
    /// must load first.
    /// </summary>
    static private Dictionary<int, FishInfo> fishList;
    static private Dictionary<int, GunInfo> gunList;
    static private Dictionary<int, CoinInfo> coinList;
    /// <summary>
    /// Fish prefabs keyed by fish id. An id gets an entry only when its prefab was loaded and
    /// found, so it can hold fewer ids than mapFishScale.
    /// </summary>
    static private Dictionary<int, UnityEngine.GameObject> mapFish;
    static private Dictionary<int, float> mapFishScale;
    static private NpcInfo npcInfo;
    /// <summary>
    /// These three item dictionaries start out empty, so GetItemTypeById can query them before
    /// LoadItemDatas runs. LoadItemDatas swaps each one for a new dictionary rather than clearing
    /// it.
    /// </summary>
    static Dictionary<int, ItemOther> otherItem = new Dictionary<int, ItemOther>();
    static Dictionary<int, ItemExchangeCard> exCardItem = new Dictionary<int, ItemExchangeCard>();
    static Dictionary<int, ItemGun> gunItem = new Dictionary<int, ItemGun>();  

    /// <summary>
    /// Returns the dictionary object that is current at the time of the call. A reference taken
    /// before LoadItemDatas runs again keeps the old contents.
    /// </summary>
    public static Dictionary<int, ItemOther> GetOtherItem { get { return otherItem; } }
    public static Dictionary<int, ItemExchangeCard> GetExCardItem { get { return exCardItem; } }
    public static Dictionary<int, ItemGun> GetGunItem { get { return gunItem; } }
    /// <summary>
    /// Rebuilds all three fish maps from scratch. The same CSV path is read through two readers,
    /// first with false and then with true. Rows from the second reader get isCommon = true, and
    /// that flag is passed on to the asset loader.
    /// </summary>
    public static void load() {
        mapFish = new Dictionary<int, UnityEngine.GameObject>();
        mapFishScale = new Dictionary<int, float>();
        fishList = new Dictionary<int, FishInfo>();
        CSVReader globalCsv = new CSVReader("Configer/FishDefine.csv", false);
        CSVReader themeCsv = new CSVReader("Configer/FishDefine.csv", true);
        CSVReader[] csvlist = { globalCsv, themeCsv };
        for (int j = 0; j < csvlist.Length; j++) {
            // j == 0 is the first reader, which gives false. The second reader gives true.
            bool isCommon = j == 0 ? false : true;
            CSVReader csv = csvlist[j];
            int rowCount = csv.getRowCount();
            for (int i = 0; i < rowCount; i++) {
                // Column order: id, name, resource, scale, grade, type, winning, rate, name. The
                // name in column 1 and grade are read only to advance col. info.name is taken from
                // the later column.
                int col = 0;
                int fishID = csv.getInt(i, col++);
                string name = csv.getString(i, col++);
                string res = csv.getString(i, col++);
                float scale = csv.getFloat(i, col++);
                int grade = csv.getInt(i, col++);
                FishInfo info = new FishInfo();
                info.id = fishID;
                info.isCommon = isCommon;
                info.type = csv.getString(i, col++);
                info.winning = csv.getString(i, col++);
                info.rate = csv.getString(i, col++);
                // A rate given as a range keeps only its lower bound. For example "5~10" becomes
                // "5", so probability = 1/5 = 0.2.
                if (info.rate.Split('~').Length > 1)
                {
                    info.rate = info.rate.Split('~')[0];
                }
                // A zero rate would divide by zero below, so it is replaced by 10, giving
                // probability 0.1. Any other text that is not a whole number makes int.Parse
                // throw.
                if (info.rate.Equals("0"))
                {
                    info.rate = "10";
                }
                info.probability = 1f / (int.Parse(info.rate));
                info.name = csv.getString(i, col++);
                // Dictionary.Add throws if the id is already in fishList. Ids therefore have to be
                // unique across both readers.
                fishList.Add(info.id, info);

                if (mapFish.ContainsKey(fishID)) {
                    Debuger.LogError(string.Format("Configer/FishDefine.csv has already Contains key id = {0}", fishID));
                    continue;
                }
                // The prefab is loaded and pooled only while the application is playing or when
                // Global.useLua is false. Otherwise the id gets a scale but no prefab, and getFish
                // later logs an error for it.
                if (UnityEngine.Application.isPlaying || !Global.useLua)
                {
                    UnityEngine.GameObject prefab = BYResourceManager.LoadNeedAsset("Fish", res, isCommon) as UnityEngine.GameObject;
                    // A missing asset is skipped without a log entry here. The error appears
                    // later, when getFish is called for that id.
                    if (prefab != null)
                    {
                        ObjectPool.CreatePool(prefab,0);
                        mapFish.Add(fishID, prefab);
                    }
                }

                // The scale is stored whether or not a prefab was found.
                mapFishScale.Add(fishID, scale);
            }
        }
    }

    /// <summary>
    /// Reads the resource path (column 2) and grade (column 4) of each row from the first reader
    /// only. Both values stay local and nothing is stored.
    /// </summary>
    public static void LoadFishPool() {
        CSVReader csv = new CSVReader("Configer/FishDefine.csv", false);
        int rowCount = csv.getRowCount();
        for (int i = 0; i < rowCount; i++) {
            string fishAssetPath = csv.getString(i, 2);
            int grade = csv.getInt(i, 4);
        }
    }

    /// <summary>
    /// Needs load() to have run, since mapFish is null until then. An unknown id logs an error and
    /// returns null.
    /// </summary>
    static public UnityEngine.GameObject getFish(int id) {
        UnityEngine.GameObject go;
        if (!mapFish.TryGetValue(id,out go))
        {
            Debuger.LogError(string.Format("can't find fish prefab with id={0}",id));
            return null;
        }
        return go;
    }
    /// <summary>
    /// An unknown id logs an error and falls back to a scale of 1, so callers always get a usable
    /// multiplier.
    /// </summary>
    static public float getFishScale(int id)
    {
        float scale;
        if (!mapFishScale.TryGetValue(id, out scale))
        {
            Debuger.LogError(string.Format("can't get fishScale with id={0}", id));
            return 1;
        }
        return scale;
    }
    /// <summary>
    /// Loads on demand: the first call triggers load() if no fish were loaded yet. An unknown id
    /// returns null without logging, unlike getFish.
    /// </summary>
    static public FishInfo getFishInfo(int fishID) {
        if (fishList==null) {
            load();
        }
        FishInfo info;
        if(!fishList.TryGetValue(fishID,out info)){
            return null;
        }
        return info;
    }
    /// <summary>
    /// coinList is created only by loadCoin, which must run first. An unknown id logs an error and
    /// returns null.
    /// </summary>
    static public CoinInfo getCoinInfo(int fishID) {
        CoinInfo info;
        if (!coinList.TryGetValue(fishID,out info))
        {
            Debuger.LogError(string.Format("can't get CoinInfo, fishID={0}",fishID));
            return null;
        }
        return info;
    }

    /// <summary>
    /// 鱼纹理配置
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int,FishInfo> loadFishTextrue() {
        CSVReader csv = new CSVReader("Configer/FishTexture.csv", true);
        int rowCount=csv.getRowCount();
        for (int i = 0; i < rowCount; i++) {
            int col = 0;
            int fishID = csv.getInt(i, col++);
            FishInfo info;
            if (fishList.TryGetValue(fishID, out info))
            {
                
                info.rate = csv.getString(i, col++);
                if (info.rate.Split('~').Length > 1)
                {
                    info.rate = info.rate.Split('~')[0];
                }
                if (info.rate.Equals("0"))
                {
                    info.rate = "10";
                }
                info.probability = 1f / (int.Parse(info.rate));
                info.name = csv.getString(i, col++);
                info.desc = csv.getString(i, col++);
                info.width = csv.getString(i, col++);        
                info.height = csv.getString(i, col++);
                info.type = csv.getString(i, col++);
                info.winning = csv.getString(i, col++);
                info.kind = csv.getString(i, col++);
            }
            else
            {
                Debuger.LogError(string.Format("not found fishinfo with id {0}", fishID));
                continue;
            }
        }
        return fishList;
    }
    /// <summary>
    /// Built once: later calls return the cached dictionary without reading the CSV again. A
    /// duplicate id in the file makes Add throw.
    /// </summary>
    public static Dictionary<int, GunInfo> loadWeaponTextrue()
    {
        if (gunList!=null)
        {
            return gunList;
        }
        gunList = new Dictionary<int, GunInfo>();
        CSVReader csv = new CSVReader("Configer/WeaponTexture.csv", false);
        int rowCount = csv.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            int col = 0;
            GunInfo info = new GunInfo();
            info.id=csv.getInt(i, col++);
            info.name = csv.getString(i, col++);
            info.desc = csv.getString(i, col++);
            info.width = csv.getString(i, col++);
            info.height = csv.getString(i, col++);
            gunList.Add(info.id,info);
        }
        return gunList;
    }

    /// <summary>
    /// Fills sound fields of known fish from both readers of FishSound.csv, false first and then
    /// true. A row from the second reader can therefore overwrite one from the first. Column 1 is
    /// not read.
    /// </summary>
    public static void loadSoundName()
    {
        CSVReader fcsv = new CSVReader("Configer/FishSound.csv", false);
        CSVReader tcsv = new CSVReader("Configer/FishSound.csv", true);
        CSVReader[] csvlist = { fcsv ,tcsv};
        foreach (var csv in csvlist)
        {
            int rowCount = csv.getRowCount();
            for (int i = 0; i < rowCount; i++)
            {
                int fishid = csv.getInt(i, 0);
                FishInfo info;
                if (fishList.TryGetValue(fishid, out info))
                {
                    var name = csv.getString(i, 2);
                    var type = csv.getInt(i, 3);
                    var rate = csv.getInt(i, 4);
                    // Column 3 picks which sound the name fills: 0 arrival, 1 special, 2 dead, 3
                    // music. Any other value sets no name but still updates sound_rate.
                    if (type == 0)
                    {
                        info.sound_come = name;
                    }
                    else if (type == 1)
                    {
                        info.sound_special = name;
                    }
                    else if (type == 2)
                    {
                        info.sound_dead = name;
                    }
                    else if (type == 3)
                    {
                        info.sound_music = name;
                    }
                    // Every matching row sets sound_rate, so a fish listed on several rows keeps
                    // the rate from the last row read.
                    info.sound_rate = rate;

                }
            }
        }
    }
    /// <summary>
    /// The file name is built from the scene id. For example, sceneId 3 reads
    /// "Configer/FishProbability3.csv". Only columns 0, 2, 4 and 6 are read, and rows for fish not
    /// in fishList are ignored.
    /// </summary>
    public static void loadFishProbabilitty(int sceneId)
    {
        CSVReader csv = new CSVReader("Configer/FishProbability" + sceneId + ".csv", false);
        int rowCount = csv.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            int fishId = csv.getInt(i, 0);
            FishInfo info;
            if (fishList.TryGetValue(fishId, out info))
            {
                int n = csv.getInt(i, 2);
                int r = csv.getInt(i, 4);
                float w = csv.getFloat(i, 6);
                info.fishNum = n;
                info.fishGroupNum = r;
                info.weight = w;
            }
        }
    }
    /// <summary>
    /// 金币配置
    /// </summary>
    public static void loadCoin() {
        CSVReader csv = new CSVReader("Configer/GoldShows.csv", true);
        coinList = new Dictionary<int, CoinInfo>();
        int rowCount = csv.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            int col = 0;
            int fishId = csv.getInt(i, col++);
            CoinInfo info = new CoinInfo();
            info.coinSpawnDiameter = csv.getFloat(i, col++);
            info.coinNumber = csv.getInt(i, col++);
            info.coinSize = csv.getFloat(i, col++);
            info.coinNumberSize = csv.getFloat(i, col++);
            info.coinOverlay = csv.getString(i, col++);
            info.coinStayTime = csv.getFloat(i, col++);
            info.coinDelayTime = csv.getFloat(i, col++);
            // getFishInfo loads the fish table itself if it has not been loaded yet. An id with no
            // fish leaves the type at 0, and a winning value that is not a number makes int.Parse
            // throw.
            var fishinfo = getFishInfo(fishId);
            int type = 0;
            if (fishinfo != null)
            {
                type = int.Parse(fishinfo.winning);
            }
            info.coinNumberType = type;
            // A duplicate fish id in GoldShows.csv makes Add throw.
            coinList.Add(fishId,info);
        }
    }

    /// <summary>
    /// Linear scan of FishDatas that returns the first exact, case-sensitive name match, or null.
    /// It needs LoadFishFarmData to have filled FishDatas.
    /// </summary>
    static public FishData GetFishDataByFishName(string fishName) {
        for (int i = 0; i < FishDatas.Length; i++)
        {
            if (FishDatas[i].FishName == fishName)
            {
                return FishDatas[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Same scan as above, but by FishItemId. It returns the first match or null.
    /// </summary>
    static public FishData GetFishDataByItemId(int itemId) {
        for (int i = 0; i < FishDatas.Length; i++)
        {
            if (FishDatas[i].FishItemId == itemId)
            {
                return FishDatas[i];
            }
        }
        return null;
    }
    /// <summary>
    /// NPC配置
    /// </summary>
    /// <returns></returns>
    static public NpcInfo LoadNpcInfo()
    {
        if (npcInfo!=null)
        {
            return npcInfo;
        }
        npcInfo = new NpcInfo();
        CSVReader csv = new CSVReader("Configer/NpcRules.csv", true);
        npcInfo.capture = csv.getInt(0,1);
       
        string[] valueMagnifyRate = csv.getString(1, 1).Split('-');
        // The whole row-1 cell is parsed as a float. The split result from the line above does not
        // feed into it.
        npcInfo.multiple = csv.getFloat(1, 1);

        // For example, "3-8" gives changeGunTime1 = 3 and changeGunTime2 = 8. A cell without a
        // dash, such as "5", gives 5 and the default 1. Text that is not a number makes
        // float.Parse throw.
        string[] valueChangeRate = csv.getString(2, 1).Split('-');
       
        if (valueChangeRate.Length>0)
        {
            npcInfo.changeGunTime1 = float.Parse(valueChangeRate[0]);
        }
        else
        {
            npcInfo.changeGunTime1 = 0f;
        }
        if (valueChangeRate.Length > 1)
        {
            npcInfo.changeGunTime2 = float.Parse(valueChangeRate[1]);
        }
        else
        {
            npcInfo.changeGunTime2 = 1;
        }
        
        return npcInfo;
    }

    /// <summary>
    /// These arrays stay null until LoadFishFarmData runs. The lookup methods below index them
    /// directly.
    /// </summary>
    static public FishStoneData[] StoneDatas;
    static public FishFarmData[] FarmDatas;
    static public FishFarmSizeData[] FarmSizeDatas;
    static public ShopItemData[] ShopItemDatas;
    static public FishData[] FishDatas;
    static public FishMakeData[] FishMakeDatas;

    /// <summary>
    /// 读取所有养鱼数据
    /// </summary>
    public static void LoadFishFarmData()
    {
        LoadStoneDatas();
        LoadFarmDatas();
        LoadFarmSizeDatas();
        LoadShopDatas();
        LoadFishDatas();
        LoadFishMakeDatas();
    }

    /// <summary>
    /// Column order: net id, fish id, name, fish name, stone type, stone level, sprite, count
    /// needed, price, source, description, then one skipped column, then sprite scale.
    /// </summary>
    static void LoadStoneDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishStoneData.csv", false);
        int rowCount = csv.getRowCount();
        List<FishStoneData> list = new List<FishStoneData>();
        int col = 1;

        for (int i = 0; i < rowCount; i++)
        {
            FishStoneData data = new FishStoneData();

            col = 0;
            data.NetId = csv.getInt(i, col++);
            data.FishID = csv.getInt(i, col++);
            data.Name = csv.getString(i, col++);
            data.FishName = csv.getString(i, col++);
            data.StoneType = csv.getInt(i, col++);
            data.StoneLevel = (StoneLevel)csv.getInt(i, col++);
            data.SpriteName = csv.getString(i, col++);
            data.NeedNumber = csv.getInt(i, col++);
            data.Price = csv.getInt(i, col++);
            data.GetPlace = csv.getString(i, col++);
            data.Desc = csv.getString(i, col++);
            // Skips column 11, so the sprite scale comes from column 12.
            col++;
            data.SpriteScale = csv.getFloat(i, col++);
            list.Add(data);
        }

        StoneDatas = list.ToArray();
    }

    /// <summary>
    /// Each row is one farm level. Column 2 lists the fish item ids allowed at that level.
    /// </summary>
    static void LoadFarmDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishFarmData.csv", false);
        int rowCount = csv.getRowCount();
        List<FishFarmData> list = new List<FishFarmData>();
        int col = 0;

        for (int i = 0; i < rowCount; i++)
        {
            FishFarmData data = new FishFarmData();

            col = 0;
            data.FarmLevel = csv.getInt(i, col++);
            data.NeedXP = csv.getInt(i, col++);
            string strFish = csv.getString(i, col++);
            // Ids are separated by dots, and empty pieces are dropped. For example, "3..5."
            // becomes [3, 5]. A piece that is not a whole number makes int.Parse throw.
            string[] fishsItemIds = strFish.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            data.Fishs = new List<int>();
            for (int j = 0; j < fishsItemIds.Length; j++)
            {
                data.Fishs.Add(int.Parse(fishsItemIds[j]));
            }
            data.AwardType = (BagItemType)csv.getInt(i, col++);
            data.AwardQty = csv.getInt(i, col++);

            list.Add(data);
        }


        FarmDatas = list.ToArray();
    }

    /// <summary>
    /// One row per farm size level: capacity and the gold needed to upgrade.
    /// </summary>
    static void LoadFarmSizeDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishFarmSizeData.csv", false);
        int rowCount = csv.getRowCount();
        List<FishFarmSizeData> list = new List<FishFarmSizeData>();
        int col = 0;

        for (int i = 0; i < rowCount; i++)
        {
            FishFarmSizeData data = new FishFarmSizeData();

            col = 0;
            data.FarmSizeLevel = csv.getInt(i, col++);
            data.FarmCapacity = csv.getInt(i, col++);
            data.UpgradeGold = csv.getInt(i, col++);

            list.Add(data);
        }


        FarmSizeDatas = list.ToArray();
    }

    /// <summary>
    /// The ItemType column decides how GetItemTypeById classifies the item. Only Food and Diamond
    /// are mapped there.
    /// </summary>
    static void LoadShopDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishShopData.csv", false);
        int rowCount = csv.getRowCount();
        List<ShopItemData> list = new List<ShopItemData>();
        int col = 0;

        for (int i = 0; i < rowCount; i++)
        {
            ShopItemData data = new ShopItemData();

            col = 0;
            data.Id = csv.getInt(i, col++);
            data.Name = csv.getString(i, col++);
            data.ItemType = (BagItemType)csv.getInt(i, col++);
            data.Price = csv.getInt(i, col++);
            data.ItemUnit = (FishUnit)csv.getInt(i, col++);
            data.OfferPowerNumber = csv.getInt(i, col++);
            data.NumberPerBag = csv.getInt(i, col++);
            data.FoodLevel = (FoodLevel)csv.getInt(i, col++);
            data.Remarks = csv.getString(i, col++);
            data.Effect = csv.getString(i, col++);
            data.SpriteName = csv.getString(i, col++);
            data.SpriteScale = csv.getFloat(i, col++);
            list.Add(data);
        }


        ShopItemDatas = list.ToArray();
    }

    /// <summary>
    /// Column 10, between FoodLevel and FishType, is skipped. All later fields are read from one
    /// column further on.
    /// </summary>
    static void LoadFishDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishData.csv", false);
        int rowCount = csv.getRowCount();
        List<FishData> list = new List<FishData>();
        int col = 0;

        for (int i = 0; i < rowCount; i++)
        {
            FishData data = new FishData();

            col = 0;
            data.FishItemId = csv.getInt(i, col++);
            data.FishName = csv.getString(i, col++);
            data.FishID = csv.getInt(i, col++);
            data.GrowCycle = csv.getInt(i, col++);
            data.CurrentPower = csv.getInt(i, col++);
            data.FishSpace = csv.getInt(i, col++);
            data.ExperienceGain = csv.getInt(i, col++);
            data.GrowPowerTotal = csv.getInt(i, col++);
            data.Price = csv.getInt(i, col++);
            data.FoodLevel = (FoodLevel)csv.getInt(i, col++);
            // Skipping this column shifts FishType to column 11.
            col++;

            data.FishType = csv.getString(i, col++);
            data.SpriteName = csv.getString(i, col++);
            data.ItemTypesOneTime = csv.getInt(i, col++);
            data.ProduceTimesPerDay = csv.getInt(i, col++);
            data.ExperienceMin = csv.getInt(i, col++);
            data.ExperienceMax = csv.getInt(i, col++);
            data.FoodLevel2 = (FoodLevel)csv.getInt(i, col++);
            data.FoodUnit = (FishUnit)csv.getInt(i, col++);
            data.FishFoodMin = csv.getInt(i, col++);
            data.FishFoodMax = csv.getInt(i, col++);
            data.StoneLevel = (StoneLevel)csv.getInt(i, col++);
            data.FishStoneMin = csv.getInt(i, col++);
            data.FishStoneMax = csv.getInt(i, col++);
            data.DiamondMin = csv.getInt(i, col++);
            data.DiamondMax = csv.getInt(i, col++);
            data.IconHeigh = csv.getFloat(i, col++);
            data.IconScale = csv.getFloat(i, col++);

            list.Add(data);
        }

        FishDatas = list.ToArray();
    }
    /// <summary>
    /// Replaces all three item dictionaries. GetItemTypeById reads whichever instances are current
    /// at the time of the call.
    /// </summary>
    public static void LoadItemDatas()
    {
        LoadOtherItemDatas();
        LoadExchangeItemDatas();
        LoadGunItemDatas();
    }
    /// <summary>
    /// 读取其他物品
    /// </summary>
    static void LoadOtherItemDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishPropData.csv", false);
        otherItem =new Dictionary<int, ItemOther>();
        int rowCount = csv.getRowCount();
        int col = 0;
        for (int i = 0; i < rowCount; i++)
        {
            ItemOther item = new ItemOther();
            col = 0;
            item.ItemId = csv.getInt(i, col++);
            item.Name = csv.getString(i, col++);
            item.GetPlace = csv.getString(i, col++);
            item.Desc = csv.getString(i, col++);
            item.UseTime = csv.getString(i, col++);
            item.SpriteName = csv.getString(i, col++);
            item.SpriteScale = csv.getFloat(i, col++);
            otherItem.Add(item.ItemId, item);
        }
    }
    /// <summary>
    /// 读取兑换卡物品
    /// </summary>
    static void LoadExchangeItemDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishTicketData.csv", false);
        exCardItem = new Dictionary<int, ItemExchangeCard>();
        int rowCount = csv.getRowCount();
        int col = 1;
        for (int i = 0; i < rowCount; i++)
        {
            ItemExchangeCard item = new ItemExchangeCard();
            col = 0;
            item.ItemId = csv.getInt(i, col++);
            item.Name = csv.getString(i, col++);
            item.GetPlace = csv.getString(i, col++);
            item.Desc = csv.getString(i, col++);
            item.SpriteName = csv.getString(i, col++);
            item.SpriteScale = csv.getFloat(i, col++);
            exCardItem.Add(item.ItemId, item);
        }
    }
    /// <summary>
    /// 读取炮物品
    /// </summary>
    static void LoadGunItemDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishBatteryData.csv", false);
        gunItem = new Dictionary<int, ItemGun>();
        int rowCount = csv.getRowCount();
        int col = 1;
        for (int i = 0; i < rowCount; i++)
        {
            ItemGun item = new ItemGun();
            col = 0;
            item.ItemId = csv.getInt(i, col++);
            item.Name = csv.getString(i, col++);
            item.Price = csv.getInt(i, col++);
            item.UseTime = csv.getString(i, col++);
            item.Desc = csv.getString(i, col++);
            item.SpriteName = csv.getString(i, col++);
            item.SpriteScale = csv.getFloat(i, col++);
            gunItem[item.ItemId] = item;
        }
    }

    /// <summary>
    /// Each row names a source fish and the quantity needed, followed by three target and
    /// probability pairs, all read as integers.
    /// </summary>
    static void LoadFishMakeDatas()
    {
        CSVReader csv = new CSVReader("Configer/FishMakeData.csv", false);
        int rowCount = csv.getRowCount();
        List<FishMakeData> list = new List<FishMakeData>();
        int col = 0;

        for (int i = 0; i < rowCount; i++)
        {
            FishMakeData data = new FishMakeData();

            col = 0;
            data.NeedFishID = csv.getInt(i, col++);
            data.NeedFish = csv.getString(i, col++);
            data.NeedFishQty = csv.getInt(i, col++);
            data.Target1 = csv.getInt(i, col++);
            data.Prob1 = csv.getInt(i, col++);
            data.Target2 = csv.getInt(i, col++);
            data.Prob2 = csv.getInt(i, col++);
            data.Target3 = csv.getInt(i, col++);
            data.Prob3 = csv.getInt(i, col++);

            list.Add(data);
        }


        FishMakeDatas = list.ToArray();
    }

    /// <summary>
    /// Matches on NetId and returns the first hit. A miss logs an error and returns null. It needs
    /// StoneDatas to be loaded.
    /// </summary>
    static public FishStoneData GetStoneDataByItemId(int itemId)
    {
        FishStoneData data = null;

        for (int i = 0; i < StoneDatas.Length; i++)
        {
            if (StoneDatas[i].NetId == itemId)
            {
                data = StoneDatas[i];
                break;
            }
        }

        if (data == null)
        {
            Debuger.LogError("can't find the " + itemId + " stone data");
        }

        return data;
    }



    /// <summary>
    /// Exact, case-sensitive name match that returns the first hit. A miss logs an error and
    /// returns null.
    /// </summary>
    static public ShopItemData GetShopItemDataByName(string name)
    {
        ShopItemData data = null;

        for (int i = 0; i < ShopItemDatas.Length; i++)
        {
            if (ShopItemDatas[i].Name == name)
            {
                data = ShopItemDatas[i];
                break;
            }
        }

        if (data == null)
        {
            Debuger.LogError("can't find the " + name + " shop item data");
        }

        return data;
    }

    /// <summary>
    /// Matches on Id and returns the first hit. A miss logs an error and returns null.
    /// </summary>
    static public ShopItemData GetShopItemDataByItemId(int itemId)
    {
        ShopItemData data = null;

        for (int i = 0; i < ShopItemDatas.Length; i++)
        {
            if (ShopItemDatas[i].Id == itemId)
            {
                data = ShopItemDatas[i];
                break;
            }
        }

        if (data == null)
        {
            Debuger.LogError("can't find the id:" + itemId + " shop item data");
        }

        return data;
    }

    /// <summary>
    /// Checks in this order: fish, stone, shop Food or Diamond, other items, guns, exchange cards.
    /// The first collection holding the id decides the type, so an id present in two of them takes
    /// the earlier type. A shop item of any other ItemType falls through to the later checks. An id
    /// found nowhere is reported as Diamond.
    /// </summary>
    static public Msg.ItemType GetItemTypeById(int itemId)
    {
        for (int i = 0; i < FishDatas.Length; i++)
        {
            if (FishDatas[i].FishItemId == itemId)
            {
                return Msg.ItemType.Fish;
            }
        }
        for (int i = 0; i < StoneDatas.Length; i++)
        {
            if (StoneDatas[i].NetId == itemId)
            {
                return Msg.ItemType.Stone;
            }
        }

        for (int i = 0; i < ShopItemDatas.Length; i++)
        {
            if (ShopItemDatas[i].Id == itemId)
            {
                if (ShopItemDatas[i].ItemType == BagItemType.Food)
                {
                    return Msg.ItemType.FishFood;
                }
                if (ShopItemDatas[i].ItemType == BagItemType.Diamond)
                {
                    return Msg.ItemType.Diamond;
                }
            }
        }
        if (otherItem.ContainsKey(itemId))
        {
            return Msg.ItemType.Other;
        }
        if (gunItem.ContainsKey(itemId))
        {
            return Msg.ItemType.Gun;
        }
        if (exCardItem.ContainsKey(itemId))
        {
            return Msg.ItemType.ExchangeCard;
        }
        // The fallback when no collection contains the id.
        return Msg.ItemType.Diamond;
    }
    /// <summary>
    /// Uses the same check order as the overload above and also reports a kind. Only stones get a
    /// specific kind, and every other result sets defind0. The fallback differs from the other
    /// overload: 2070 maps to Diamond, and every other unmatched id, including 0, maps to Gold.
    /// </summary>
    static public Msg.ItemType GetItemTypeById(int itemId, out Msg.KindType kind)
    {
        for (int i = 0; i < FishDatas.Length; i++)
        {
            if (FishDatas[i].FishItemId == itemId)
            {
                kind = Msg.KindType.defind0;
                return Msg.ItemType.Fish;
            }
        }
        for (int i = 0; i < StoneDatas.Length; i++)
        {
            if (StoneDatas[i].NetId == itemId)
            {
                // StoneType 1 gives FishStone, 2 gives GunStone and 3 gives defind2. Any other
                // value gives defind0.
                if (StoneDatas[i].StoneType == 1)
                {
                    kind = Msg.KindType.FishStone;
                }
                else if (StoneDatas[i].StoneType == 2)
                {
                    kind = Msg.KindType.GunStone;
                }
                else if (StoneDatas[i].StoneType == 3)
                {
                    kind = Msg.KindType.defind2;
                }
                else
                {
                    kind = Msg.KindType.defind0;
                }
                return Msg.ItemType.Stone;
            }
        }

        for (int i = 0; i < ShopItemDatas.Length; i++)
        {
            if (ShopItemDatas[i].Id == itemId)
            {
                if (ShopItemDatas[i].ItemType == BagItemType.Food)
                {
                    kind = Msg.KindType.defind0;
                    return Msg.ItemType.FishFood;
                }
                if (ShopItemDatas[i].ItemType == BagItemType.Diamond)
                {
                    kind = Msg.KindType.defind0;
                    return Msg.ItemType.Diamond;
                }
            }
        }
        if (otherItem.ContainsKey(itemId))
        {
            kind= Msg.KindType.defind0;
            return Msg.ItemType.Other;
        }
        if (gunItem.ContainsKey(itemId))
        {
            kind = Msg.KindType.defind0;
            return Msg.ItemType.Gun;
        }
        if (exCardItem.ContainsKey(itemId))
        {
            kind = Msg.KindType.defind0;
            return Msg.ItemType.ExchangeCard;
        }
        // Both branches below return Gold with defind0, so any unmatched id other than 2070 ends
        // up as Gold.
        if (itemId==2070)
        {
            kind = Msg.KindType.defind0;
            return Msg.ItemType.Diamond;
        }
        if(itemId == 0)
        {
            kind = Msg.KindType.defind0;
            return Msg.ItemType.Gold;
        }
        else
        {
            kind = Msg.KindType.defind0;
            return Msg.ItemType.Gold;
        }


    }

    /// <summary>
    /// Turns row `row` of FishByLevels into an int array. For example, row 2 is "1,2,3" and gives
    /// [1, 2, 3]. Only rows 0 to 20 exist; any other row makes the list indexer throw
    /// ArgumentOutOfRangeException. The col argument is not read.
    /// </summary>
    static int[] GetFishArray(int row, int col)
    {
        List<int> fishArray = new List<int>();
        // Empty pieces are removed, so a stray comma, as in "1,,2", still gives [1, 2].
        string[] fishIds=FishByLevels[row].Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < fishIds.Length; i++)
        {
            fishArray.Add(int.Parse(fishIds[i]));
        }
 
        return fishArray.ToArray();
    }

    static List<string> _fishByLevels;
    /// <summary>
    /// Built on first access and then cached. It holds 21 comma-separated rows, where row n lists
    /// ids from 1 upward. Some consecutive rows repeat the same list, and every row from 14 to 20
    /// stops at 13.
    /// </summary>
    static List<string> FishByLevels
    {
        get
        {
            if (_fishByLevels == null)
            {
                _fishByLevels =new List<string>(); ; 
                _fishByLevels.Add("1");
                _fishByLevels.Add("1,2");
                _fishByLevels.Add("1,2,3");
                _fishByLevels.Add("1,2,3,4");
                _fishByLevels.Add("1,2,3,4,5");
                _fishByLevels.Add("1,2,3,4,5,6");
                _fishByLevels.Add("1,2,3,4,5,6,7");
                _fishByLevels.Add("1,2,3,4,5,6,7,8");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
                _fishByLevels.Add("1,2,3,4,5,6,7,8,9,10,11,12,13");
            }
            return _fishByLevels;
        }
    }
}
