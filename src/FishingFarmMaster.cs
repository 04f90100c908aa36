/*
 * Runs a Unity fish-farm scene: it spawns fish onto paths, files them in an all-fish list plus
 * per-type lists, turns taps into catch, collect or feed requests, and applies the server's JSON
 * replies to the fish, the bag and the cached farm level and size rows. Outgoing requests are
 * hand-built JSON strings with type "yyc" handed to SendPackage from the socket base class.
 * Incoming text arrives in SocketReceiveMessage, which drops known error codes, handles the "come"
 * entry once, and otherwise dispatches by tag through ProcesserMap. Awake must build that map
 * before it connects, and the first "come" sends get_fish and get_fish_pool, whose replies spawn
 * the fish and load the farm state. Static events tell other components about spawns, removals,
 * selection and level, size, experience and fish-count changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Altelix.Debuger;
using LuaInterface;

/// <summary>
/// Tap mode read by Update: None makes a tap catch a mature fish or collect from a coin-state fish,
/// and each Feed value feeds the tapped fish with the matching FoodLevel. Normal is an alias of
/// None, so the two compare equal.
/// </summary>
public enum FarmMouseState {
    None,
    FeedCommon,
    FeedValuable, //珍贵
    FeedRarely, //稀有
    FeedHighest, //顶级
    Normal = None
}

/// <summary>
/// Awake publishes this instance as GameEngine.Instance.farmMaster, so a later instance replaces
/// the reference held there.
/// </summary>
public class FishingFarmMaster : FishFarm_Socket {
    /// <summary>
    /// InitClient instantiates only the first element, so the array needs at least one prefab.
    /// </summary>
    public GameObject[] Scene;
    /// <summary>
    /// Written by TriggerFarmExpChanged and by the pool reply; UpgradeFarm reads it through
    /// PoolExperience and resets it to zero.
    /// </summary>
    private int poolExperience;
    private int poolCapacity;
    /// <summary>
    /// Cached config rows for currentFarmLevel and currentFarmSizeLevel; Awake fills them for level
    /// 0 and the trigger methods and replies replace them whenever a level changes.
    /// </summary>
    private FishFarmData currentFarmData;
    private FishFarmSizeData currentFarmSizeData;
    private int currentFarmLevel;
    private int currentFarmSizeLevel;
    private int initCount = 0;
    /// <summary>
    /// Path group name passed to FishPathManager.getRandomPath for every spawned fish.
    /// </summary>
    private string sceneSolo = "FarmSolo";
    public string sceneArray = "Array";
    /// <summary>
    /// A spawned fish goes into allFishList and, by its exact FishData.FishType string, into at
    /// most one of the three type lists; a type matching none of the three strings stays only in
    /// allFishList. All four lists hold the same Game_Fish objects.
    /// </summary>
    private List<Game_Fish> commonList = new List<Game_Fish>();
    private List<Game_Fish> valuableList = new List<Game_Fish>();
    private List<Game_Fish> rarityList = new List<Game_Fish>();
    private List<Game_Fish> allFishList = new List<Game_Fish>();
    /// <summary>
    /// Guards the "come" handshake so InitClient and the two initial requests run only for the
    /// first "come" message.
    /// </summary>
    private bool initFarm = true;
    /// <summary>
    /// Config fish id consumed by the private SpawnFish; the public overload stores it here first,
    /// and InitClient sets it to 1.
    /// </summary>
    private int fishID;
    private bool isStart = false;
    /// <summary>
    /// Fish picked by the latest tap in Update; it is reset to null before each hit test.
    /// </summary>
    private Game_Fish selectedFish;
    public Transform FishBarItem;
    /// <summary>
    /// Current tap mode, changed only through ChangeMouseState and read by Update.
    /// </summary>
    private FarmMouseState mouseIcon;
    /// <summary>
    /// Lua handler loaded in Awake when Global.useLua is set; each raw message is passed to it
    /// before C# parsing, and OnDestroy releases it.
    /// </summary>
    private LuaFunction luaFunc;
    /// <summary>
    /// Maps a reply tag to its handler; built by ProcesserRegister, and SocketReceiveMessage
    /// ignores any tag missing from it.
    /// </summary>
    private Dictionary<string, Action<JSONObject>> ProcesserMap;
    /// <summary>
    /// Static events shared by every instance; a subscriber stays attached across scene loads until
    /// its event field is set to null, which OnDestroy does for the events it names.
    /// </summary>
    public static event Action<int> OnFarmFishChanged;
    public static event Action<int> OnFarmLevelChanged;
    public static event Action<int> OnFarmSizeLevelChanged;
    public static event Action<Game_Fish> OnSelectedFish;
    public static event Action<int> OnFarmExpChanged;
    public static event Action<int> OnGetFish;
    public static event Action<Game_Fish> OnSpawnFish;

    /// <summary>
    /// 隐藏或删除某一条鱼
    /// </summary>
    public static event Action<Game_Fish> OnRemoveFish;

    //鱼容器
    public List<Game_Fish> CommonList {
        // Returns the live list rather than a copy, so a caller that adds or removes entries
        // changes the farm's own bookkeeping.
        get { return commonList; }
    }

    public List<Game_Fish> ValuableList {
        get { return valuableList; }
    }

    public List<Game_Fish> RarityList {
        get { return rarityList; }
    }

    /// <summary>
    ///  根据FishNetId得到鱼
    /// </summary>
    /// <param name="fishNetId"></param>
    /// <returns></returns>
    public Game_Fish GetGame_FishByNetId(int fishNetId) {
        // Linear scan of allFishList that returns the first fish with this net id, or null when
        // none matches, which the output, mature and dead handlers check for.
        Game_Fish game_fish = null;
        for(int i = 0 ; i < allFishList.Count ; i ++) {
            if(allFishList[i].FishNetId == fishNetId) {
                game_fish = allFishList[i];
                break;
            }
        }
        return game_fish;
    }

    //全鱼状态容器
    public List<Game_Fish> AllFishList {
        get { return allFishList; }
    }

    /// <summary>
    /// Order matters here: the farm master reference is published, level-0 rows are looked up, Lua
    /// is started when enabled, and ProcesserRegister runs before SocketConnect so the tag map
    /// exists before any message can be dispatched.
    /// </summary>
    protected void Awake()
    {
        GameEngine.Instance.farmMaster = this;
        // currentFarmLevel and currentFarmSizeLevel are still 0 at this point, so these are the
        // level-0 rows until the get_fish_pool reply replaces them.
        currentFarmData = GetFarmDataByLevel(currentFarmLevel);
        currentFarmSizeData = GetFarmSizeDataBySizeLevel(currentFarmSizeLevel);
        Global.instance.StartMuisc("fishFarmBg",0.9f);
        if (Global.useLua)
        {
            // Starts the Lua manager, runs the socket message script and keeps its
            // SocketReceiveMessage function for use in SocketReceiveMessage below.
            LuaScriptMgr luaMgr = AppFacade.Instance.GetManager<LuaScriptMgr>("LuaScriptMgr");
            luaMgr.Start();
            luaMgr.DoFile("GameFKBY/SocketMessage");
            luaFunc = luaMgr.GetLuaFunction("SocketReceiveMessage");
        }
        ProcesserRegister();
         SocketConnect();
    }

    /// <summary>
    /// Requests bag data over HTTP once the scene starts, after Awake has already set up the
    /// socket.
    /// </summary>
    void Start() {
        RecDiamond();
    }

    /// <summary>
    /// Instantiates the first scene prefab; with Global.Effect off it disables the first
    /// FishOffsetAnim and stops the first ParticleSystem found under it. Runs once, from the first
    /// "come" message.
    /// </summary>
    void InitClient() {
        GameObject newPath = GameObject.Instantiate(Scene[0]);
        if(!Global.Effect) {
            FishOffsetAnim offset = (FishOffsetAnim)(newPath.GetComponentInChildren(typeof(FishOffsetAnim)));
            if(offset!=null){
                offset.enabled = false;
            }
            
            ParticleSystem pStone = (ParticleSystem)(newPath.GetComponentInChildren(typeof(ParticleSystem)));
            if(pStone != null) {
                pStone.Stop();
            }
        }
        fishID = 1;
    }


    /// <summary>
    /// Spawns one fish of the config id held in fishID: it picks a random path from the sceneSolo
    /// group, clones it, attaches a fish, activates it with the server id and power, loops it,
    /// gives it a bar item and files it with GameEngine and the lists. A null path returns before
    /// anything is created; a null fish still leaves the cloned path and fires the count event.
    /// </summary>
    void SpawnFish(int netId,float power, bool canCatch = false) {
        var path = FishPathManager.getRandomPath(sceneSolo, fishID, 0, sceneSolo);
        if(path == null) {
            return;
        }
        GameObject newPath = GameObject.Instantiate((GameObject)path);
        Game_Fish gFish = FishPathManager.AddSingleFishToPath(newPath, fishID);
        if(gFish != null) {
            FishData fishData = GetFishDataByFishID(fishID);
            gFish.Activate(fishData,netId,power,canCatch);
            gFish.isLoop = true;
            // The bar item is a clone of the FishBarItem template added under that template's
            // parent, so the template must stay in the hierarchy with a parent.
            gFish.BarItem = NGUITools.AddChild(FishBarItem.parent.gameObject,FishBarItem.gameObject);
            GameEngine.Instance.AddFish(gFish);//管理
            SpawnList(gFish);
        }else {
            Debuger.LogError("Fish is null");
        }
        FishPathManager.addSkinnedMesh(newPath);//皮肤Mesh
        // GameEngine reports the occupied space, which is broadcast through OnFarmFishChanged
        // after every spawn attempt that found a path.
        int totalSpawn = GameEngine.Instance.GetFishSpace();
        TriggerFarmFishChanged(totalSpawn);
    }

    /// <summary>
    /// Adds to allFishList first, then to the type list chosen by the FishType string, then raises
    /// OnSpawnFish. The fish id must have a row in FishDatas, since FishType is read from the
    /// lookup result.
    /// </summary>
    private void SpawnList(Game_Fish gFish) {
        FishData fishData = GetFishDataByFishID(gFish.fishId);
        allFishList.Add(gFish);
        if(fishData.FishType.Equals("普通")) {
            commonList.Add(gFish);
        }else if(fishData.FishType.Equals("珍贵")) {
            valuableList.Add(gFish);
        }else if(fishData.FishType.Equals("稀有")) {
            rarityList.Add(gFish);
        }
        if(OnSpawnFish != null) {
            OnSpawnFish(gFish);
        }
    }

    /// <summary>
    /// Mirror of SpawnList: removes the fish from its type list by the same FishType strings and
    /// from allFishList, then calls Delete before raising OnRemoveFish, so subscribers receive a
    /// fish that has already been deleted.
    /// </summary>
    public void RemoveFish(Game_Fish gFish) {
        FishData fishData = GetFishDataByFishID(gFish.fishId);
        if(fishData.FishType.Equals("普通")) {
            commonList.Remove(gFish);
        } else if(fishData.FishType.Equals("珍贵")) {
            valuableList.Remove(gFish);
        } else if(fishData.FishType.Equals("稀有")) {
            rarityList.Remove(gFish);
        }
        allFishList.Remove(gFish);
        gFish.Delete();
        if(OnRemoveFish != null) {
            OnRemoveFish(gFish);
        }
    }

    /// <summary>
    /// 后台传来当前鱼能量信息
    /// </summary>
    /// <param name="fishNetId"></param>
    /// <param name="power"></param>
    public void SetFishPower(int fishNetId, float power) {
        // Sets CurrentPower on the first fish with this net id and switches it back to its normal
        // state; when no fish matches, the method returns without touching the type lists.
        Game_Fish theFish = null;
        for(int i = 0; i < allFishList.Count; i++) {
            if(allFishList[i].FishNetId == fishNetId) {
                theFish = allFishList[i];
                allFishList[i].CurrentPower = power;
                theFish.ChangeNormalState();
                break;
            }
        }
        if(theFish == null) {
            return;
        }
        //更新容器
        FishData fishData = GetFishDataByFishID(theFish.fishId);
        if(fishData.FishType.Equals("普通")) {
            for(int i = 0; i < commonList.Count; i++) {
                if(commonList[i].FishNetId == fishNetId) {
                    commonList[i].CurrentPower = power;
                    break;
                }
            }
        } else if(fishData.FishType.Equals("珍贵")) {
            for(int i = 0; i < valuableList.Count; i++) {
                if(valuableList[i].FishNetId == fishNetId) {
                    valuableList[i].CurrentPower = power;
                    break;
                }
            }
        } else if(fishData.FishType.Equals("稀有")) {
            for(int i = 0; i < rarityList.Count; i++) {
                if(rarityList[i].FishNetId == fishNetId) {
                    rarityList[i].CurrentPower = power;
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 更新鱼状态容器，鱼产出状态改变时
    /// </summary>
    public void UpdateStateList() {
    }

    /// <summary>
    /// Delegates to the current farm level's row, so the answer changes whenever
    /// TriggerFarmLevelChanged swaps currentFarmData.
    /// </summary>
    public bool FishIsAvaliable(int fishID) {
        return currentFarmData.FishIsAvaliable(fishID);
    }

    /// <summary>
    /// 鱼池剩余容量
    /// </summary>
    /// <returns></returns>
    public int RemainFarmCapacity() {
        // Capacity of the current size row minus the space GameEngine reports as used: capacity 20
        // with 17 used gives 3, and the result goes negative if usage already exceeds capacity.
        return currentFarmSizeData.FarmCapacity - GameEngine.Instance.GetFishSpace();
    }

    #region 事件触发器

    /// <summary>
    /// Static so it can be raised without a farm reference; it does nothing when nobody has
    /// subscribed.
    /// </summary>
    public static void TriggerFarmFishChanged(int total) {
        if(OnFarmFishChanged != null) {
            OnFarmFishChanged(total);
        }
    }

    /// <summary>
    /// 选中了某一条鱼
    /// </summary>
    /// <param name="fish"></param>
    public static void TriggerSelectedFish(Game_Fish fish) {
        if(OnSelectedFish != null) {
            OnSelectedFish(fish);
        }
    }

    /// <summary>
    /// Besides notifying, this stores the level and re-reads currentFarmData, so every reply that
    /// carries a level (sell, output, pool, lv_up) keeps the cached row in step.
    /// </summary>
    public void TriggerFarmLevelChanged(int level) {
        currentFarmLevel = level;
        currentFarmData = GetFarmDataByFarmLevel(level);
        if(OnFarmLevelChanged != null) {
            OnFarmLevelChanged(level);
        }
    }

    /// <summary>
    /// Same pattern for the size level: the field, then the cached size row, then the event.
    /// </summary>
    public void TriggerFarmSizeLevelChanged(int level) {
        currentFarmSizeLevel = level;
        currentFarmSizeData = GetFarmSizeDataBySizeLevel(level);
        if(OnFarmSizeLevelChanged != null) {
            OnFarmSizeLevelChanged(level);
        }
    }

    /// <summary>
    /// Stores the experience before raising OnFarmExpChanged, so a subscriber reading
    /// PoolExperience sees the new value.
    /// </summary>
    public void TriggerFarmExpChanged(int exp) {
        poolExperience = exp;
        if(OnFarmExpChanged != null) {
            OnFarmExpChanged(exp);
        }
    }

    #endregion

    #region 服务器配置表

    public FishStoneData[] StoneDatas {
        // The config arrays are read straight from the static FishDefine tables; none of these
        // properties copies them.
        get { return FishDefine.StoneDatas; }
    }

    /// <summary>
    /// CurrentFishStoneDatas
    /// </summary>
    public List<FishStoneData> FishStoneDatas {
        get {
            // Builds a new list on every read, keeping only entries whose StoneType is 1, so a
            // caller reading it in a loop rebuilds it each time.
            List<FishStoneData> fishStoneDatas = new List<FishStoneData>();
            for(int i = 0; i < FishDefine.StoneDatas.Length; i++) {
                //1为生产石
                if(FishDefine.StoneDatas[i].StoneType == 1) {
                    fishStoneDatas.Add(FishDefine.StoneDatas[i]);
                }
            }
            return fishStoneDatas;
        }
    }

    /// <summary>
    /// 鱼池设定数据
    /// </summary>
    public FishFarmData[] FarmDatas {
        get { return FishDefine.FarmDatas; }
    }

    /// <summary>
    /// 鱼池容量数据
    /// </summary>
    public FishFarmSizeData[] FarmSizeDatas {
        get { return FishDefine.FarmSizeDatas; }
    }

    /// <summary>
    /// 商店物品定义表
    /// </summary>
    public ShopItemData[] ShopItemDatas {
        get { return FishDefine.ShopItemDatas; }
    }

    public FishData[] FishDatas {
        get { return FishDefine.FishDatas; }
    }


    public FishMakeData[] FishMakeDatas {
        get { return FishDefine.FishMakeDatas; }
    }

    public FishFarmData CurrentFarmData {
        get { return currentFarmData; }
        set { currentFarmData = value; }
    }

    public FishFarmSizeData CurrentFarmSizeData {
        get { return currentFarmSizeData; }
        set { currentFarmSizeData = value; }
    }

    public FishData CurrentSaleFish { get; set; }

    public Msg.Item CurrentItem { get; set; }

    /// <summary>
    /// 获取鱼池生产出来的宝物能卖的钱
    /// </summary>
    /// <param name="fishID"></param>
    /// <returns></returns>
    public FishData GetProduceDataByFishID(int fishID) {
        // Same lookup as GetFishDataByFishID: the first FishData with this FishID, or null.
        for(int i = 0; i < FishDefine.FishDatas.Length; i++) {
            if(FishDefine.FishDatas[i].FishID == fishID) {
                return FishDefine.FishDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获得饲料
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public ShopItemData GetFoodDataByLevel(FoodLevel level) {
        // Needs both the food level and the Food item type to match; the first match wins, and
        // null means the shop table has no food row for that level.
        for(int i = 0; i < FishDefine.ShopItemDatas.Length; i++) {
            if(FishDefine.ShopItemDatas[i].FoodLevel == level && FishDefine.ShopItemDatas[i].ItemType == BagItemType.Food) {
                return FishDefine.ShopItemDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获得生产石
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public FishStoneData GetStoneByName(string name) {
        // Exact, case-sensitive name match on the stone table, returning the first match or null.
        for(int i = 0; i < FishDefine.StoneDatas.Length; i++) {
            if(FishDefine.StoneDatas[i].Name == name) {
                return FishDefine.StoneDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取鱼场配置表数据
    /// </summary>
    /// <param name="farmLevel"></param>
    /// <returns></returns>
    public FishFarmData GetFarmDataByFarmLevel(int farmLevel) {
        // Walks FarmDatas, which is FishDefine.FarmDatas, and returns the first row whose
        // FarmLevel equals the argument, or null; GetFarmDataByLevel below performs the same
        // search.
        for(int i = 0; i < FarmDatas.Length; i++) {
            if(FarmDatas[i].FarmLevel == farmLevel) {
                return FarmDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据大小，获取容量鱼塘表数据
    /// </summary>
    /// <param name="farmSizeLevel"></param>
    /// <returns></returns>
    public FishFarmSizeData GetFarmSizeDataBySizeLevel(int farmSizeLevel) {
        // First size row whose FarmSizeLevel equals the argument, or null when the table has none.
        for(int i = 0; i < FarmSizeDatas.Length; i++) {
            if(FarmSizeDatas[i].FarmSizeLevel == farmSizeLevel) {
                return FarmSizeDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据等级，获取容量鱼塘表数据
    /// </summary>
    /// <param name="farmLevel"></param>
    /// <returns></returns>
    public FishFarmData GetFarmDataByLevel(int farmLevel) {
        for(int i = 0; i < FarmDatas.Length; i++) {
            if(FarmDatas[i].FarmLevel == farmLevel) {
                return FarmDatas[i];
            }
        }
        return null;
    }

    public FishMakeData GetFishMakeDataByMakeFishID(int fishID) {
        // Only Target1 is compared, so this finds the first recipe whose Target1 is the given fish
        // id.
        for(int i = 0; i < FishDefine.FishMakeDatas.Length; i++) {
            if(FishDefine.FishMakeDatas[i].Target1 == fishID) {
                return FishDefine.FishMakeDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获得鱼种
    /// </summary>
    /// <param name="fishID"></param>
    /// <returns></returns>
    public FishData GetFishDataByFishID(int fishID) {
        // Central config lookup used by spawning, removal, power updates and catching; it returns
        // null when the id has no row.
        for(int i = 0; i < FishDefine.FishDatas.Length; i++) {
            if(FishDefine.FishDatas[i].FishID == fishID) {
                return FishDefine.FishDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取下一等级的鱼塘
    /// </summary>
    /// <param name="currentLevel"></param>
    /// <returns></returns>
    public FishFarmData GetNextLevel(int currentLevel) {
        // The argument is post-incremented, so next holds the value passed in; values below 1 map
        // to the first table row, values above 20 to the last, and anything else to the row with
        // that FarmLevel. UpgradeFarm passes FarmLevel + 1, so from level 3 this looks up level 4.
        int next = currentLevel++;
        if(next <= 0) {
            return FishDefine.FarmDatas[0];
        }
        if(next > 20) {
            return FishDefine.FarmDatas[FishDefine.FarmDatas.Length - 1];
        }
        for(int i = 0; i < FishDefine.FarmDatas.Length; i++) {
            if(FishDefine.FarmDatas[i].FarmLevel == next) {
                return FishDefine.FarmDatas[i];
            }
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Stores the config fish id in the shared fishID field before running the private spawn, so
    /// the field afterwards holds the last spawned id.
    /// </summary>
    public void SpawnFish(int fishID,int netId,float power, bool canCatch = false) {
        this.fishID = fishID;
        SpawnFish(netId,power,canCatch);
    }

    /// <summary>
    /// Only hungry fish are fed. The items needed are the missing power divided by the power per
    /// item, rounded up: MaxPower 100 and CurrentPower 35.4 round to an offset of 65, and at 20 per
    /// item 65 / 20 is 3 remainder 5, so 4 items. A bag holding fewer sends what it has; an empty
    /// bag shows the buy message instead.
    /// </summary>
    public void FeedOneFish(Game_Fish fish, FoodLevel foodLevel) {
        if(fish.State == EnumFishState.Hungry) {
            int offsetPower = Mathf.RoundToInt(fish.MaxPower - fish.CurrentPower);
            //食物
            ShopItemData data = GetFoodDataByLevel(foodLevel);
            // perPower must be non-zero, since it is used as a divisor and a modulus.
            int perPower = data.OfferPowerNumber;
            int needNum = offsetPower / perPower;
            needNum += (offsetPower % perPower) > 0 ? 1 : 0;
            // Each food level maps to a fixed server item id, used both for the bag lookup and in
            // the request; a level outside the four leaves 0.
            int feedId = 0; //服务器物品id
            if(foodLevel == FoodLevel.Common) {
                feedId = 2077;
            } else if(foodLevel == FoodLevel.Valuable) {
                feedId = 2078;
            } else if(foodLevel == FoodLevel.Rarely) {
                feedId = 2079;
            } else if(foodLevel == FoodLevel.Highest) {
                feedId = 2080;
            }
            int feedNum = 0; //食物数量
            // A missing bag entry counts as zero items.
            if(BagData.FishFoodItem.ContainsKey(feedId)) {
                feedNum = BagData.FishFoodItem[feedId].Num;
            }
            if(feedNum >= needNum) {
                SendFeedFishMessage(fish.FishNetId,feedId,needNum);
            } else {
                if (feedNum > 0)
                {
                    SendFeedFishMessage(fish.FishNetId, feedId, feedNum);
                }
                else
                {
                    UIHelper.ShowMessage("您的饲料不够，请去商城购买",2);
                }
            }
        } else {
            UIHelper.ShowMessage("此鱼不需要喂食",2);
        }
    }

    /// <summary>
    /// Asks the server for the output of all fish; RecOutPut applies the fish_output reply.
    /// </summary>
    public void CollectCoin() {
        SendGetOutPutMessage();
    }

    private bool UpgradeFarm() {
        // Local level-up: it needs the next row's experience and a current level under 20; on
        // success it swaps the row, resets experience to 0, and raises the level and fish-count
        // events.
        FishFarmData nextFarmData = GetNextLevel(currentFarmData.FarmLevel + 1);
        if(PoolExperience >= nextFarmData.NeedXP && currentFarmData.FarmLevel < 20) {
            currentFarmData = nextFarmData;
            PoolExperience = 0;
            currentFarmLevel = currentFarmData.FarmLevel;
            TriggerFarmLevelChanged(currentFarmData.FarmLevel);
            int totalSpawn = GameEngine.Instance.GetFishSpace();
            TriggerFarmFishChanged(totalSpawn);
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// 鱼池经验值
    /// </summary>
    public int PoolExperience {
        get {
            return poolExperience;
        }
        set {
            poolExperience = value;
        }
    }

    /// <summary>
    /// 鱼池容量
    /// </summary>
    public int PoolCapacity {
        get {
            return poolCapacity;
        }
        set {
            poolCapacity = value;
        }
    }

    public void UpgradeFarmCapacity() {
        // Changes only local state: it is allowed while the size level is below both the farm
        // level and 10 and the bag holds at least the next row's gold, and it raises the size
        // event. The request path is SendExpandPoolMessage, answered by RecExpand_fish_pool.
        if(currentFarmSizeLevel < currentFarmLevel && currentFarmSizeLevel < 10) {
            FishFarmSizeData upgradeFarmSizeData = GetFarmSizeDataBySizeLevel(currentFarmSizeLevel + 1);
            if(BagData.Gold >= upgradeFarmSizeData.UpgradeGold) {
                currentFarmSizeLevel += 1;
                currentFarmSizeData = GetFarmSizeDataBySizeLevel(currentFarmSizeLevel);
                TriggerFarmSizeLevelChanged(currentFarmSizeLevel);
            }
            else {
                UIHelper.ShowMessage("金币不足",1);
            }
        }
    }

    /// <summary>
    /// 升级鱼池需要的金币数
    /// </summary>
    /// <returns></returns>
    public int UpgradeFarmCapacityNeedGold() {
        // Reads the row for the next size level, so at size level 4 it returns the gold cost
        // stored in row 5.
        FishFarmSizeData upgradeFarmSizeData = GetFarmSizeDataBySizeLevel(currentFarmSizeLevel + 1);
        return upgradeFarmSizeData.UpgradeGold;
    }

    /// <summary>
    /// 鱼池升级时判断是否可以升级
    /// </summary>
    /// <returns></returns>
    public bool CanUpgradeFarmCapacity() {
        // Applies the same rules as UpgradeFarmCapacity in a fixed order, the cap of 10, then the
        // farm level, then gold, each refusal with its own confirm frame. At size 3, farm level 5
        // and gold 500 against a cost of 800, the gold frame is shown and false returned.
        if(currentFarmSizeLevel >= 10) {
            UIHelper.ShowConfirmFrame("已升到最高容量啦", UIConfirmFrame.ConfirmFrameType.Normal);
            return false;
        }
        if(currentFarmSizeLevel < currentFarmLevel) {
            FishFarmSizeData upgradeFarmSizeData = GetFarmSizeDataBySizeLevel(currentFarmSizeLevel + 1);
            if(BagData.Gold >= upgradeFarmSizeData.UpgradeGold) {
                return true;
            }
            else {
                UIHelper.ShowConfirmFrame("金币不足", UIConfirmFrame.ConfirmFrameType.Normal);
                return false;
            }
        }else
        {
            UIHelper.ShowConfirmFrame("鱼场等级不足,请先升级鱼场",UIConfirmFrame.ConfirmFrameType.Normal);
            return false;
        }

    }

    /// <summary>
    /// 触摸附近的鱼
    /// </summary>
    /// <returns></returns>
    public Game_Fish FishWithNearTouch() {
        // Hit test in world space: the touch and each fish are projected onto the plane at the
        // camera's z distance, and the first fish within 1 world unit in x and y is returned.
        // Walking the list backwards lets destroyed entries be removed with RemoveAt without
        // skipping any, and when two fish are in range the one spawned later wins.
        Game_Fish selectFish = null;
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = -Camera.main.transform.position.z;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        int len = allFishList.Count;
        for(int i = len - 1; i >= 0 ; i -- ) {
            Game_Fish fish = allFishList[i];
            // Unity's overloaded bool conversion makes this true for a fish whose object was
            // destroyed while the list still holds the reference.
            if(!fish) {
                Debuger.LogError("fish is null");
                allFishList.RemoveAt(i);
                continue;
            }
            Vector3 fishPos = Camera.main.WorldToScreenPoint(fish.GetFishPos());
            fishPos.z = -Camera.main.transform.position.z;
            fishPos = Camera.main.ScreenToWorldPoint(fishPos);
            Vector2 offset = mousePos - fishPos;
            if(offset.sqrMagnitude < 1) {
                return fish;
            }
        }
        return selectFish;
    }

    void Update() {
        // Input handling is skipped entirely when Lua is on in test mode.
        if(Global.useLua && Global.Test)
        {
            return;
        }
        // On a new touch or left click: with no tap mode a mature fish is caught and a coin-state
        // fish has its output collected, while each feed mode feeds the tapped fish with its food
        // level. Fish in other states are ignored.
        if((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || (Input.GetMouseButtonDown(0))) {
            selectedFish = null;
            selectedFish = FishWithNearTouch();
            if(selectedFish == null) {
                return;
            }
            if(mouseIcon == FarmMouseState.None) {
                if(selectedFish.State == EnumFishState.Mature) {
                    SendCatchFishMessage(selectedFish.FishNetId);
                }else if(selectedFish.State == EnumFishState.Coin) {
                    SendGetOneOutPutByMessage(selectedFish.FishNetId);
                }
            }else if(mouseIcon == FarmMouseState.FeedCommon) {
                FeedOneFish(selectedFish, FoodLevel.Common);
            }else if(mouseIcon == FarmMouseState.FeedHighest) {
                FeedOneFish(selectedFish, FoodLevel.Highest);
            }else if(mouseIcon == FarmMouseState.FeedRarely) {
                FeedOneFish(selectedFish, FoodLevel.Rarely);
            }else if(mouseIcon == FarmMouseState.FeedValuable) {
                FeedOneFish(selectedFish, FoodLevel.Valuable);
            }
        }
    }

    public void ExchangeFish(int stoneId,int fishId, int num) {
        // The body order is fish id, count, stone id, which differs from the parameter order;
        // RecExchangeSucceed handles the reply.
        string s = "{\"type\":\"yyc\", \"tag\":\"fish_exchange\", \"body\":["+fishId+","+num+","+stoneId+"]}";
        SendPackage(s);
    }

    public void ExchangeGun(int stoneId, int gunId, int num) {
        // Same layout for cannons; the cannon_exchange reply is handled by RecShopBuy.
        string s = "{\"type\":\"yyc\", \"tag\":\"cannon_exchange\", \"body\":[" + gunId + "," + num + "," + stoneId + "]}";
        SendPackage(s);
    }

    /// <summary>
    /// 是否进入喂食模式，是的话继续点击喂食
    /// </summary>
    public FarmMouseState MouseState {
        get { return mouseIcon; }
    }

    public void ChangeMouseState(FarmMouseState state) {
        // Setting the same state again changes nothing; setting None leaves feed mode.
        if(mouseIcon != state) {
            mouseIcon = state;
        }
    }

    #region Send Message

    public void SendShopMessage() {
        // Every request is a JSON string with type "yyc", a tag that names its ProcesserMap
        // handler, and an optional body array of integers joined by string concatenation.
        string s = "{\"type\":\"yyc\", \"tag\":\"get_shop_lst\"}";
        SendPackage(s);
    }

    public void SendFeedFishMessage(int netId, int feedId, int feedNum) {
        // feedNum is the item count worked out by FeedOneFish; RecFeedOneFishSucceed applies the
        // reply.
        string s = "{\"type\":\"yyc\", \"tag\":\"feed_fish\",\"body\":[" + netId + "," + feedId + "," + feedNum + "]}";
        SendPackage(s);
    }

    public void SendFeedAllFishMessage() {
        // No body is sent; RecFeedAllFishSucceed reads the hungry_lst and cost_lst of the reply.
        string s = "{\"type\":\"yyc\", \"tag\":\"feed_all_fish\"}";
        SendPackage(s);
    }

    public void SendSaleFishMessage(int fishId, int num) {
        string s = "{\"type\":\"yyc\", \"tag\":\"sell_fish\",\"body\":[" + fishId + "," + num+ "]}";
        SendPackage(s);
    }

    public void SendBuyItemMessage(int itemId) {
        string s = "{\"type\":\"yyc\", \"tag\":\"shop_buy\",\"body\":[" + itemId + "]}";
        SendPackage(s);
    }

    public void SendExpandPoolMessage() {
        string s = "{\"type\":\"yyc\", \"tag\":\"expand_fish_pool\"}";
        SendPackage(s);
    }

    public void SendFishStateMessage() {
        // Sent after the initial fish list has been spawned; RecFishState then marks the fish that
        // can produce.
        Debuger.Log("GetFishState");
        string s = "{\"type\":\"yyc\", \"tag\":\"out_put_state\"}";
        SendPackage(s);
    }

    public void SendGetOutPutMessage() {
        string s = "{\"type\":\"yyc\", \"tag\":\"fish_output\"}";
        SendPackage(s);
    }

    public void SendGetOneOutPutByMessage(int fishNetId) {
        // Collects one fish's output; Update sends it for a fish in the Coin state, and
        // RecGetOneFishPutOut applies the reply.
        string s = "{\"type\":\"yyc\", \"tag\":\"get_fish_output\",\"body\":[" + fishNetId + "]}";
        SendPackage(s);
    }

    private void SendCatchFishMessage(int fishNetId) {
        // Sent from Update for a tapped mature fish; RecCatchFishSucceed removes it when the
        // server confirms.
        string s = "{\"type\":\"yyc\", \"tag\":\"catch_fish\",\"body\":[" + fishNetId + "]}";
        SendPackage(s);
    }

    private void SendSaleRankMessage() {
        string s = "{\"type\":\"yyc\", \"tag\":\"get_rank_lst\"}";
        SendPackage(s);
    }

    #endregion

    #region Receive Message

    /// <summary>
    /// The reply handlers by the tag of the request they answer; fish_mature, fish_dead and lv_up
    /// come from the server unasked.
    /// </summary>
    public void ProcesserRegister()
    {
        // Dictionary.Add throws on a duplicate key, so each tag may be registered once.
        // cannon_exchange shares RecShopBuy, which reads target_item and money from either reply.
        ProcesserMap = new Dictionary<string, Action<JSONObject>>();
        ProcesserMap.Add("get_fish", RecInitFish);
        ProcesserMap.Add("get_fish_pool", RecFishFarmPool);
        ProcesserMap.Add("feed_fish", RecFeedOneFishSucceed);
        ProcesserMap.Add("feed_all_fish", RecFeedAllFishSucceed);
        ProcesserMap.Add("catch_fish", RecCatchFishSucceed);
        ProcesserMap.Add("sell_fish", RecSaleFish);
        ProcesserMap.Add("shop_buy", RecShopBuy);
        ProcesserMap.Add("cannon_exchange", RecShopBuy);
        // The lambda drops the list that ShopData returns, so only its panel update takes effect.
        ProcesserMap.Add("get_shop_lst", msg => ShopData(msg));
        ProcesserMap.Add("fish_exchange", RecExchangeSucceed);
        ProcesserMap.Add("expand_fish_pool", RecExpand_fish_pool);
        ProcesserMap.Add("out_put_state", RecFishState);
        ProcesserMap.Add("fish_output", RecOutPut);
        ProcesserMap.Add("get_fish_output", RecGetOneFishPutOut);
        ProcesserMap.Add("fish_mature", RecFishMature);
        ProcesserMap.Add("fish_dead", RecFishDeadNotice);
        ProcesserMap.Add("lv_up", RecFarmLvUp);
    }

    /// <summary>
    /// 商店商品列表
    /// </summary>
    /// <param name="messageObj"></param>
    /// <returns></returns>
    public List<Msg.ShopItem> ShopData(JSONObject messageObj) {
        // Builds one Msg.ShopItem per body element, hands the list to the sales panel's UI_Shop
        // and also returns it.
        List<Msg.ShopItem> shopItems = new List<Msg.ShopItem>();
        JSONObject body = messageObj["body"];
        foreach(JSONObject item in body.list) {
            Msg.ShopItem shopItem = new Msg.ShopItem(item, true);
            shopItems.Add(shopItem);
        }
        FKBY_Singleton<UI_Farm>.Instance.panelSales.GetComponent<UI_Shop>().Init(shopItems);
        return shopItems;
    }

    public override void SocketReceiveMessage(string message) {
        // With Lua enabled the raw text goes to Lua first and is still parsed below, so both sides
        // see every message.
        if (Global.useLua && luaFunc != null)
        {
            object[] results = luaFunc.Call(new object[]{ message});
        }
        JSONObject messageObj = new JSONObject(message);
        String type = messageObj["type"].str;
        String tag = messageObj["tag"].str;
        if(type.Equals("yyc")) {
            // Any message whose body is one of the known error codes stops here, whatever its tag.
            if(RecErrorTips(messageObj)) { //错误提示
                return;
            }
            // InitClient builds the scene before the two requests whose replies spawn the fish and
            // load the levels.
            if(tag.Equals("come")) { //进入鱼塘
                if(!initFarm) {
                    return;
                }
                initFarm = false;
                InitClient();
                string s = "{\"type\":\"yyc\", \"tag\":\"get_fish\"}";
                SendPackage(s);
               
                s = "{\"type\":\"yyc\", \"tag\":\"get_fish_pool\"}";
                SendPackage(s);
            }else if(ProcesserMap.ContainsKey(tag)) {
                ProcesserMap[tag](messageObj);
            }
        }
    }

    /// <summary>
    /// Maps body codes 1001 through 1007 and 1009 to the messages shown and returns true so the
    /// caller drops the message; a 1009 on out_put_state shows nothing but is still consumed, so
    /// RecFishState does not run for it. Any other code returns false.
    /// </summary>
    private bool RecErrorTips(JSONObject msg) {
        int errorCode = (int)msg["body"].f;
        if(errorCode == 1001) {
            UIHelper.ShowMessage("道具数量不足",2);
            //道具数量不足
            return true;
        }
        if(errorCode == 1002) {
           // 类型错误
            UIHelper.ShowMessage("类型错误", 2);
            return true;
        }
        if(errorCode == 1003) {
            //合成错误
            UIHelper.ShowMessage("合成错误",2);
            return true;
        }
        if(errorCode == 1004) {
            //等级限制错误
            UIHelper.ShowMessage("等级限制错误",2);
            return true;
        }
        if(errorCode == 1005) {
            //容量已满
            UIHelper.ShowMessage("容量已满",2);
            return true;
        }
        if(errorCode == 1006) {
            //喂鱼喂鱼
            UIHelper.ShowMessage("喂鱼喂鱼",2);
            return true;
        }
        if(errorCode == 1007) {
            //没有饥饿的鱼
            UIHelper.ShowMessage("没有饥饿的鱼",2);
            return true;
        }
        if(errorCode == 1009) {
            if(msg["tag"].str.Equals("out_put_state")) {

            }else {
                UIHelper.ShowMessage("没有宝物产出",2);
            }
            return true;
        }

        return false;

    }

    /// <summary>
    /// Spawns each fish in body.fish_result: state 0 with canCatch false, state 1 with canCatch
    /// true, and states 2 and 3 spawn nothing. A missing list returns without requesting states; a
    /// failure on one entry skips only that entry, and the state request follows the loop.
    /// </summary>
    private void RecInitFish(JSONObject msg) {
        List<JSONObject> fishLst;
        try {
            fishLst = msg["body"]["fish_result"].list;
        }catch {
            fishLst = null;
            return;
        }
        for(int i = 0; i < fishLst.Count; i++) {
            ///state  0 正常可饥饿满足 1 正常饥饿
            try {
                int id = (int)fishLst[i]["id"].f;
                int stamina = (int)fishLst[i]["stamina"].f;
                int item_id = (int)fishLst[i]["item_id"].f;
                int fish_status = (int)fishLst[i]["state"].f;
                if(fish_status == 0) {
                    // item_id is a bag item id, which FishDefine converts to the config FishID
                    // before spawning; stamina was truncated to an int and becomes the float
                    // power.
                    SpawnFish(FishDefine.GetFishDataByItemId(item_id).FishID, id, stamina,false);
                } else if(fish_status == 1) {
                    SpawnFish(FishDefine.GetFishDataByItemId(item_id).FishID, id, stamina,true);
                }else if(fish_status == 2) {  //捕获中
                    
                }else if(fish_status == 3) { //成熟状态
                }
            }catch {

            }
        }
        SendFishStateMessage();
    }

    private void RecExchangeSucceed(JSONObject msg) {
        // Spawns the new fish with its config CurrentPower, then writes each need_item entry, read
        // as [id, count], into the bag.
        int fishId = (int)msg["body"]["target_fish"][0].f;
        int fishNum = (int)msg["body"]["target_fish"][1].f;
        int fishNetId = (int)msg["body"]["fish_id"].f;//产生的鱼网络id
        FishData fishData = FishDefine.GetFishDataByItemId(fishId);
        SpawnFish(fishData.FishID,fishNetId,fishData.CurrentPower);
        foreach(JSONObject item in msg["body"]["need_item"].list) {
            int id = (int)item[0].f;
            int num = (int)item[1].f;
            BagData.SetItemNum(id, num);
        }
        if(FKBY_Singleton<UI_Farm>.Instance.panel_Compound.activeSelf) {

        }
    }

    private void RecFeedAllFishSucceed(JSONObject msg) {
        // Updates each listed fish's power, then sets bag counts from cost_lst; SetFishPower
        // ignores net ids that have no fish in the scene.
        List<JSONObject> fishLst = msg["body"]["hungry_lst"].list;
        foreach(JSONObject item in fishLst) {
            int netId = (int)item["id"].f;
            float power = item["stamina"].f;
            int stateId = (int)item["state"].f;
            SetFishPower(netId, power);
        }
        List<JSONObject> costItemLst = msg["body"]["cost_lst"].list;
        foreach (JSONObject item in costItemLst) {
            int id = (int)item["item_id"].f;
            int num = (int)item["num"].f;
            BagData.SetItemNum(id, num);
        }
    }

    private void RecFeedOneFishSucceed(JSONObject msg) {
        // Same as feeding all, for one fish: power from body.fish, then need_item read as [id,
        // count].
        int netId = (int)msg["body"]["fish"]["id"].f;
        float power = msg["body"]["fish"]["stamina"].f;
        SetFishPower(netId, power);
        int itemId = (int)msg["body"]["need_item"][0].f;
        int itemNum = (int)msg["body"]["need_item"][1].f;
        BagData.SetItemNum(itemId, itemNum);
    }

    private void RecCatchFishSucceed(JSONObject msg) {
        // Finds the fish by net id, reports its config FishID through OnGetFish, removes it from
        // every list, then stores add_item, read as [id, count], in the bag.
        int netId = (int)msg["body"]["fish"]["id"].f;
        Game_Fish currentFish = null;
        for(int i = 0; i < allFishList.Count; i++) {
            if(allFishList[i].FishNetId == netId) {
                currentFish = allFishList[i];
                break;
            }
        }
        FishData fishData = GetFishDataByFishID(currentFish.fishId);
        OnGetFish(fishData.FishID);
        RemoveFish(currentFish);
        int id = (int)msg["body"]["add_item"][0].f;
        int num = (int)msg["body"]["add_item"][1].f;
        BagData.SetItemNum(id, num);
        
    }

    private void RecShopBuy(JSONObject msg) {
        // target_item is read as [id, count]; money is the gold total after the purchase, stored
        // as a string.
        Msg.Item tempItem = new Msg.Item();
        tempItem.Id = (int)msg["body"]["target_item"][0].f;
        tempItem.Num = (int)msg["body"]["target_item"][1].f;
        BagData.SetItemNum(tempItem.Id, tempItem.Num);
        int money = (int)msg["body"]["money"].f;
        BagData.SetGoldNum(money.ToString());
    }

    private void RecSaleFish(JSONObject msg) {
        // need_item holds the sold item's id and count; FishDefine resolves its type and kind,
        // then level, experience and gold are refreshed in that order.
        Msg.Item tempItem = new Msg.Item();
        tempItem.Type = Msg.ItemType.Fish;
        tempItem.Id = (int)msg["body"]["need_item"][0].f;
        tempItem.Num = (int)msg["body"]["need_item"][1].f;
        Msg.KindType kindType;
        tempItem.Type = FishDefine.GetItemTypeById(tempItem.Id, out kindType);
        tempItem.Kind = kindType;
        BagData.SetItemNum(tempItem.Id, tempItem.Num);
        int currentLevel = (int)msg["body"]["lv"].f;
        int currentExp = (int) msg["body"]["exp"].f;
        TriggerFarmLevelChanged(currentLevel);
        TriggerFarmExpChanged(currentExp);
        int money = (int)msg["body"]["money"].f;
        BagData.SetGoldNum(money.ToString());
    }

    /// <summary>
    /// For each fish-id key in output, every produced item becomes a code for MakeProduce: -1 gives
    /// 0, a diamond 3, a stone 2 and fish food 1, while items of other types add nothing. Keys
    /// whose fish is no longer present are skipped.
    /// </summary>
    private void RecOutPut(JSONObject msg) {
        JSONObject outPutPropoty = msg["body"]["output"];
        foreach(string key in outPutPropoty.keys) {
            List<int> tempList = new List<int>(); //0无 1食物 2生产石 3gold
            int fishNetId = int.Parse(key);
            List<JSONObject> value = outPutPropoty[key].list;
            foreach(JSONObject itemJC in value) {
                int itemId = (int)itemJC["item_id"].f;
                int num = (int)itemJC["num"].f;
                if(itemId == -1) {
                    tempList.Add(0);
                }else {
                    Msg.ItemType type = FishDefine.GetItemTypeById(itemId);
                    if(type == Msg.ItemType.Diamond) {
                        tempList.Add(3);
                    }else if(type == Msg.ItemType.Stone) {
                        tempList.Add(2);
                    }else if(type == Msg.ItemType.FishFood) {
                        tempList.Add(1);
                    }
                }
            }
            Game_Fish gFish = GetGame_FishByNetId(fishNetId);
            if(gFish!=null)
            {
                gFish.MakeProduce(gFish, tempList);
            }
        }
        JSONObject itemLst = msg["body"]["item_lst"];
        int itemId1 = 0;
        int num1 = 0;
        // item_lst is a flat [id, count, id, count, ...] array: even indices hold the id and each
        // odd index commits the pair, so [10, 5, 20, 2] sets item 10 to 5 and item 20 to 2.
        for(int i = 0; i < itemLst.Count; i++) {
            if(i % 2 == 0) {
                itemId1 = (int)itemLst[i].f;
            } else {
                num1 = (int)itemLst[i].f;
                BagData.SetItemNum(itemId1, num1);
            }
        }
        // fish_pool carries the new level and experience; the level event fires before the
        // experience event.
        int exp = (int)msg["body"]["fish_pool"]["exp"].f;
        int expLv = (int)msg["body"]["fish_pool"]["exp_lv"].f;
        TriggerFarmLevelChanged(expLv);
        TriggerFarmExpChanged(exp);
    }

   
    private void RecFishFarmPool(JSONObject msg) {
        //exp,exp_lv 
        int exp = (int)msg["body"]["exp"].f;
        int expLv = (int)msg["body"]["exp_lv"].f;
        int pondLv = (int)msg["body"]["pond_lv"].f; //鱼塘容量等级 鱼塘大小等级
        currentFarmLevel = expLv;
        currentFarmData = GetFarmDataByLevel(expLv);
        currentFarmSizeLevel = pondLv;
        currentFarmSizeData = GetFarmSizeDataBySizeLevel(pondLv);
        poolExperience = exp;
        TriggerFarmExpChanged(exp);
        TriggerFarmLevelChanged(expLv);
        TriggerFarmSizeLevelChanged(pondLv);
    }

    private void RecFarmLvUp(JSONObject msg) {
        // Unsolicited level-up notice; unlike the output replies it raises experience before
        // level.
        int exp = (int)msg["body"]["exp"].f;
        int expLv = (int)msg["body"]["exp_lv"].f;
        TriggerFarmExpChanged(exp);
        TriggerFarmLevelChanged(expLv);
    }

    private void RecExpand_fish_pool(JSONObject msg) {
        // pond_lv is the new size level and money the gold left after expanding.
        currentFarmSizeLevel = (int)msg["body"]["pond_lv"].f;
        currentFarmSizeData = GetFarmSizeDataBySizeLevel(currentFarmSizeLevel);
        TriggerFarmSizeLevelChanged(currentFarmSizeLevel);
        int money = (int)msg["body"]["money"].f; //剩余金币
        BagData.SetGoldNum(money.ToString());
    }

    private void RecFishState(JSONObject msg) {
        // body is a list of id and output_state pairs; a non-zero state moves the matching fish to
        // Coin, which Update then treats as collectable, and zero leaves it unchanged.
        List<JSONObject> fishStateLst = msg["body"].list; //鱼id和状态
        foreach(JSONObject item in fishStateLst) {
            int netId = (int)item["id"].f;
            int outPutState = (int)item["output_state"].f;
            for(int i = 0; i < allFishList.Count; i++) {
                if(allFishList[i].FishNetId == netId) {
                    //1可产宝 0不可产宝
                    if(outPutState != 0) {
                        allFishList[i].UpdateCondition(EnumFishState.Coin);
                    }
                    break;
                }
            }
        }
    }

    private void RecGetOneFishPutOut(JSONObject msg) {
        // type_lst already holds produce codes, so they pass to MakeProduce unchanged; item_lst
        // and fish_pool are read as in RecOutPut. The net id must belong to a fish in allFishList,
        // since the result is used without a check.
        int fishNetId = (int)msg["body"]["fish_id"].f;
        List<int> tempList = new List<int>(); //0无 1食物 2生产石 3gold
        foreach(JSONObject itemJC in msg["body"]["type_lst"].list) {
            tempList.Add((int)itemJC.f);
        }
        Game_Fish gFish = null;
        gFish = GetGame_FishByNetId(fishNetId);
        gFish.MakeProduce(gFish, tempList);
        JSONObject itemLst = msg["body"]["item_lst"];
        int itemId = 0;
        int num = 0;
        for(int i = 0; i < itemLst.Count; i++) {
            if(i % 2 == 0) {
                itemId = (int)itemLst[i].f;
            } else {
                num = (int)itemLst[i].f;
                BagData.SetItemNum(itemId, num);
            }
        }
        int exp = (int)msg["body"]["fish_pool"]["exp"].f;
        int expLv = (int)msg["body"]["fish_pool"]["exp_lv"].f;
        TriggerFarmLevelChanged(expLv);
        TriggerFarmExpChanged(exp);
    }

    private void RecFishMature(JSONObject msg) {   //鱼成熟
        // Unsolicited: marks each listed fish mature, which lets a tap in None mode catch it; ids
        // with no fish are skipped.
        JSONObject fishLst = msg["body"];
        foreach(JSONObject item in fishLst.list) {
            int fishNetId = (int)item["id"].f;
            Game_Fish currentFish = GetGame_FishByNetId(fishNetId);
            if(currentFish != null) {
                currentFish.SetFishMature();
            }
        }
    }

    private void RecFishDeadNotice(JSONObject msg) {
        // Unsolicited: moves each listed fish to the Dead state but leaves it in every list.
        foreach(JSONObject item in msg["body"].list) {
            int fishNetId = (int)item["id"].f;
            Game_Fish currentFish = GetGame_FishByNetId(fishNetId);
            if(currentFish != null) {
                currentFish.UpdateCondition(EnumFishState.Dead);
            }
        }
    }

    private void RecDiamond() {
        StartCoroutine(LoadDiamond());
    }

    IEnumerator LoadDiamond() {
        // Posts the type field with the session to the bag URL, waits for the response, lets
        // BagDataResult parse it, disposes the request and then passes the current diamond count
        // to ChangeDiamond.
        WWWForm form = new WWWForm();
        form.AddField("type", 6);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.BAG_URL, form);
        yield return www;
        HttpResult result = new FKBYHttpConnect().BagDataResult(www);
        www.Dispose();
        BagData.ChangeDiamond(BagData.Diamond);
    }

    #endregion

    protected void OnDestroy() {
        // Clears GameEngine, nulls the listed static events, releases the Lua function and then
        // runs the quit logic, which disconnects the socket on any platform other than PC.
        GameEngine.Instance.Clear();
        OnFarmFishChanged = null;
        OnFarmLevelChanged = null;
        OnSelectedFish = null;
        OnFarmExpChanged = null;
        OnGetFish = null;
        OnSpawnFish = null;
        if (luaFunc != null)
        {
            luaFunc.Release();
        }
        OnApplicationQuit();
    }

    private void OnApplicationQuit()
    {
        // Unity also calls this when the application quits; on PC it does nothing.
        if(Global.platform != Global.PlatformType.PlatformPC)
        {
            ExitGame();
        }
    }

    public void ExitGame()
    {
        // Clears the socket manager's listener, then disconnects it with the given reason text.
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Exit from the game.");
    }
}
