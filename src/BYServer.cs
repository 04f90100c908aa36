/*
 * Simulates a fish-shooting game server inside Unity, feeding a client through JSON strings. On
 * Start it loads CSV and text tables (cannon stats, per-grade hit rates, stage thresholds, solo
 * and array path definitions, spawn rules), then coroutines spawn fish onto paths drawn from
 * per-category pools. Client messages come in through SendMessage and are queued; Update handles
 * them with the shoot, hit, crazy and switch handlers, which change PlayerInfo scores and queue
 * replies that Update passes to socketListener. A hit kills a fish when a random draw falls under
 * a per-fish rate picked by the player's grade, and switchGrade recomputes that grade after every
 * bet from the player's payout totals. Update also ages bullets, paths and fish, returns expired
 * paths to their pools and starts a fish array after more than 300 seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Altelix.Debuger;
using System.Linq;
using System.Text.RegularExpressions;

public class BYServer :MonoBehaviour
{
    /// <summary>
    /// One parsed path line: its id, its lifetime in seconds, the fish type that occurs most often
    /// in its parenthesised list, and the raw comma-separated fish type list that newFish spawns
    /// one fish from per entry.
    /// </summary>
    struct PathInfo{
        public int id;
        public float liftTime;
        public int fishType;
        public string szFishId;
    }

    // The design screen size the server's positions are given in.
    public const int _VERSION_WIDTH = 1280;
    public const int _VERSION_HEIGTH = 738;

    /// <summary>
    /// Running sum of nFishRate over live fish, one slot per index. AddFishToList uses the type's
    /// index in _fish_king, or else its index in _fish_king_pair, so slot i sums both kinds; for
    /// example slot 0 adds up live fish of types 20 and 9. isFishDead divides a king's hit rate by
    /// its slot.
    /// </summary>
    public int [] _fish_king_rate;
    /// <summary>
    /// Sum of nFishRate over every fish registered in mapFishInfo; isFishDead divides the hit rate
    /// of type 49 by it, so that fish gets harder to kill as more rate is on screen.
    /// </summary>
    public int _fish_total_rate;
    //
    public static int [] _fish_miniShoal = new int[]{1, 2, 3 ,35};
    List<int> _list_fish_miniShoal;                 //小群出现数量随机列表
    public static int [] _fish_smallShoal = new int[]{5, 6, 4, 36,37, 48};
    List<int> _list_fish_smallShoal;                //小鱼群出现数量随机列表
    public static int [] _fish_small = new int[]{7, 8, 9, 44};
    List<int> _list_fish_small;                     //小鱼出现数量随机列表
    public static int [] _fish_middle = new int[]{10, 11, 12, 43, 46};
    List<int> _list_fish_middle;                    //中鱼出现数量随机列表
    public static int [] _fish_big = new int[]{13, 18, 19, 25, 38, 47};
    List<int> _list_fish_big;                       //大鱼出现数量随机列表
    public static int [] _fish_gold = new int[]{14, 15, 16, 17, 42};
    List<int> _list_fish_gold;                      //金鱼出现数量随机列表
    public static int [] _fish_king = new int[]{20, 21, 22, 23, 24, 26,27,28, 29, 39, 40, 41, 45};
    List<int> _list_fish_king;                      //鱼王出现数量随机列表
    public static int [] _fish_boss = new int[]{30, 31, 32, 33, 34};
    List<int> _list_fish_boss;                      //boss出现数量随机列表
    public static int [] _fish_fullScreenBoom = new int[]{49};
    List<int> _list_fish_fullScreenBoom;                      //全屏炸弹出现数量随机列表
    /// <summary>
    /// Types that isBombFish treats as bombs, together with every king and boss type; killing one
    /// pays through SendBombFish and a catchsweep message instead of the explode reply.
    /// </summary>
    public static int [] _fish_boom_fish = new int[]{10, 48, 49};
    /// <summary>
    /// Same length as _fish_king (13), so each entry shares a _fish_king_rate slot with the king at
    /// the same index.
    /// </summary>
    public static int [] _fish_king_pair = new int[] { 9, 3, 4, 6, 8, 1, 2, 5, 7, 35, 36, 37, 44 };
    /// <summary>
    /// Category index to fish type to free solo path ids. AssignFishPath sets the categories: 0
    /// small shoal, 1 small, 2 middle, 3 big, 4 gold, 5 king, 6 boss, 7 mini shoal, 8 full-screen
    /// bomb. Spawners remove the path id they use and RemoveFish returns it.
    /// </summary>
    Dictionary<int, ShoalDefine> mapShoal;
    /// <summary>
    /// Live count per fish type for the shoal, small and middle spawners; reaching the cap (3, or 4
    /// for small fish) takes the type out of its pool until RemoveFish puts it back.
    /// </summary>
    Dictionary<int, int> _mapFishtypeNum;
    /// <summary>
    /// Weight per big fish type from the rules file; AddFishBig repeats each type that many times
    /// in its draw list, so a type with a higher weight is picked more often.
    /// </summary>
    Dictionary<int, int> _mapBigFishCount;
    /// <summary>
    /// Cannon types for which ProcessShootMessage charges the normal-cost path and which hit
    /// through single random rolls.
    /// </summary>
    int[] normalCannon = { 0, 1, 2, 3, 4, 10 };                           //普通炮筒
    /// <summary>
    /// Cannon types that shoot at level 9900 for nine times the cost, add nine special shots to the
    /// player, and resolve hits by spending those shots fish by fish.
    /// </summary>
    int[] specialCannon = { 5, 6, 7, 8, 9 };                              //特殊炮筒

    /// <summary>
    /// Solo paths keyed by path id; newFish reads this table for any pathtype other than -1.
    /// </summary>
    Dictionary<int, PathInfo> infoPaths;
    /// <summary>
    /// Fish-array paths keyed by id; Update picks a random key from 1 to Count, so the ids are
    /// expected to run contiguously from 1.
    /// </summary>
    Dictionary<int, PathInfo> fishArrayPaths;
	//每条鱼出现的间隔1秒
	float interval = 1.0f;
    //
    //鱼出现数量限制
    int _limit_num_fish_miniShoal;
    int _limit_num_fish_smallShoal;
    int _limit_num_fish_small;
    int _limit_num_fish_middle;
    int _limit_num_fish_big;
    /// <summary>
    /// gold1 and gold2 form the half-open range passed to Random.Range in _AddFishGold; LoadConfig
    /// adds 1 to the upper value so the file's range is inclusive.
    /// </summary>
    int _limit_num_fish_gold1;
    int _limit_num_fish_gold2;
    /// <summary>
    /// Same half-open range as the gold pair, used by _AddFishKing.
    /// </summary>
    int _limit_num_fish_king1;
    int _limit_num_fish_king2;
    int _limit_num_fish_boss;
    int _limit_num_fish_fullScreenBoom;
    //当前鱼出现数量
    int _num_fish_miniShoal = 0;
    /// <summary>
    /// Counts how many fish each fill coroutine has spawned; once a count reaches its limit the
    /// coroutine ends, and later spawns of that kind come only from RemoveFish.
    /// </summary>
    int _num_fish_smallShoal = 0;
    int _num_fish_small = 0;
    int _num_fish_middle = 0;
    int _num_fish_big = 0;
    int _num_fish_gold = 0;
    int _num_fish_king = 0;
    int _num_fish_boss = 0;
    int _num_fish_fullScreenBoom = 0;
    /// <summary>
    /// Bounds of the random delay in seconds between big fish spawns, read from a rules value
    /// written as "a~b".
    /// </summary>
    float _fish_big_interval1;
    float _fish_big_interval2;
    /// <summary>
    /// Fixed delays in seconds that the boss and full-screen bomb coroutines wait before each
    /// spawn.
    /// </summary>
    float _fish_boss_interval;
    float _fish_fullSreenBoom_interval;
    /// <summary>
    /// One row of CannonInfo.csv per cannon type: the special-shot budget per fish by fish rate (up
    /// to 3, up to 9, above 9), a hit ratio, and the range from which each shot's crazy energy gain
    /// is drawn.
    /// </summary>
    class CannonInfo
    {
        public int rate3;
        public int rate9;
        public int rate10;
        public float hitRate;
        //
        public float crazyLower;
        public float crazyUpper;
        //
        public float getCrazyValue()
        {
            // Unity's float Random.Range includes both ends, so the gain can equal either bound.
            return UnityEngine.Random.Range(crazyLower, crazyUpper);
        }
    }
    /// <summary>
    /// Kill probabilities for one fish type, one per player grade 0 to 4, stored as fractions (the
    /// CSV's 25 becomes 0.25).
    /// </summary>
    class FishHitRateInfo
    {
        public float[] nHitRate;
    }
    /// <summary>
    /// Nine thresholds indexed by a player's nCurrentStage, 0 to 8.
    /// </summary>
    class StageCondition
    {
        public long[] stage;
    }

    Dictionary<int, CannonInfo> mapCannonInfo;
    Dictionary<int, FishHitRateInfo> mapFishHitRateInfo;
    /// <summary>
    /// Static so that the nested PlayerInfo.switchGrade can read them without a BYServer instance;
    /// keyed 1 to 5 here and by room id string in mapRoomState.
    /// </summary>
    static Dictionary<int, StageCondition> mapStageCondition;
    static Dictionary<string, StageCondition> mapRoomState;
    /// <summary>
    /// Kept sorted ascending by LoadNumerical; switchGrade divides profit by the first entry that
    /// is at least the player's cannon level.
    /// </summary>
    static List<int> listCannonLevelRange;

    public class PlayerInfo
    {
        /// <summary>
        /// Crazy energy for one cannon type: shots add to nowEnergy, a level change rescales it,
        /// and tryEnableCrazyValue spends a full bar.
        /// </summary>
        public class CannonCrazy
        {
            public int preCannonLevel;
            public float nowEnergy { get; set; }
            public float needEnergy { get; set; }
            //
            public CannonCrazy(int cannonLevel,float _nowEnergy = 0, float _needEnergy = 100000)
            {
                nowEnergy = _nowEnergy;
                needEnergy = _needEnergy;
                preCannonLevel = cannonLevel;
            }
            //
            public void setCrazyValue(int nCannonLevel, float increase)
            {
                // Rescaling keeps energy times level constant, so a bar keeps its value when the
                // level changes: 500 energy at level 1000 becomes 250 after switching to 2000, and
                // then the increase is added.
                if (nCannonLevel != preCannonLevel)
                {
                    nowEnergy = nowEnergy * preCannonLevel / nCannonLevel;
                    preCannonLevel = nCannonLevel;
                }
                nowEnergy += increase;
            }
            public bool tryEnableCrazyValue()
            {
                // Success resets energy to zero, so one full bar buys one crazy activation; below
                // needEnergy nothing changes.
                if (nowEnergy >= needEnergy)
                {
                    nowEnergy = 0;
                    return true;
                }
                return false;
            }
        }
        public int nUID;
        public int nScore;
        public int nCannonLevel;
        public int nPosition;
        public int nCrazyID;
        public int nBetin;
        public int nBetout;
        /// <summary>
        /// Index 0 to 4 into FishHitRateInfo.nHitRate; new players start at grade 2, and
        /// switchGrade resets it after each bet out.
        /// </summary>
        public int nCurrentGrade;
        /// <summary>
        /// Index 0 to 8 into the room and grade threshold rows; it only grows, one step per
        /// switchGrade call.
        /// </summary>
        public int nCurrentStage;
        /// <summary>
        /// Special shots still owed; each special shot adds 9 and ProcessHitRate spends one per
        /// kill roll, stopping when it reaches 0.
        /// </summary>
        public int nSpecialCount;
        /// <summary>
        /// Grows by 1 per normal shot and 3 per special shot; switchGrade compares it with the
        /// room's stage threshold.
        /// </summary>
        public int nShootCount;
        //混合炮子弹倍率随机倍率，记录未击中损失
        public int nLossBetOut;
        public Dictionary<int, CannonCrazy> crazyInfo;
        /// <summary>
        /// Update appends nScore and a line break once a second; savePlayerScore writes it to a
        /// file named after the seat position.
        /// </summary>
        public string scoreData;

        public PlayerInfo(int uid, int score, int cannonLevel, int pos)
        {
            // The crazy map must exist before getCrazyInfo is called; grade 2 is the middle of the
            // five hit-rate columns.
            crazyInfo = new Dictionary<int, CannonCrazy>();
            nUID = uid;
            nScore = score;
            nCannonLevel = cannonLevel;
            nPosition = pos;
            nCrazyID = 0;
            nBetin = 0;
            nBetout = 0;
            nCurrentGrade = 2;
            nCurrentStage = 0;
            nShootCount = 0;
            nLossBetOut = 0;
        }
        //
        public PlayerInfo.CannonCrazy getCrazyInfo(int cannonType)
        {
            PlayerInfo.CannonCrazy tmp;
            // Creates the energy record on first use, using the player's current cannon level as
            // its reference level.
            if (!crazyInfo.TryGetValue(cannonType,out tmp))
            {
                tmp = new PlayerInfo.CannonCrazy(nCannonLevel);
                crazyInfo.Add(cannonType, tmp);
            }
            return tmp;
        }
        //
        public void betIn(int score, BYRoomServer.BetInType betInType)
        {
            // Winnings raise the score and the bet-in total and are reported to BYRoomServer;
            // unlike betOut this does not recompute the grade.
            nScore += score;
            nBetin += score;
            BYRoomServer.betIn(score, betInType);
        }

        /// <summary>
        /// Charges a shot and then recomputes the grade, so the grade follows the latest totals on
        /// every bet out.
        /// </summary>
        public void betOut(int score, BYRoomServer.BetInType betInType)
        {
            nScore -= score;
            nBetout += score;
            BYRoomServer.betOut(score, betInType);
            switchGrade();
        }
        /// <summary>
        /// Advances the stage by at most one when nShootCount passes the room threshold for the
        /// current stage, stopping at 8. It then normalises profit, stageValue = (nBetout * reward
        /// - nBetin) / level, and picks the first grade index i whose key i+1 threshold at that
        /// stage stageValue exceeds. For example nBetout 100000, reward 0.9, nBetin 60000 and level
        /// 1000 give 30; with key 1 at 50 and key 2 at 20 the grade becomes 1.
        /// </summary>
        public void switchGrade()
        {
            StageCondition stageCondition;
            // An unknown room id or stage 8 leaves the stage as it is; the threshold lookup then
            // uses the unchanged stage.
            if (nCurrentStage < 8 && mapRoomState.TryGetValue(SocketConnectInfo.Instance.roomId,out stageCondition))
            {
                if (nShootCount> stageCondition.stage[nCurrentStage])
                {
                    nCurrentStage++;
                }
            }
            // 9900 is the fallback divisor when the cannon level is above every range entry or the
            // range list is empty.
            int lastCannonLevel = 9900;
            for (int i = 0; i < listCannonLevelRange.Count; i++)
            {
                if (nCannonLevel <= listCannonLevelRange[i])
                {
                    lastCannonLevel = listCannonLevelRange[i];
                    break;
                }
            }
            float rate = BYRoomServer.getReward();
            int stageValue = (int)((nBetout * rate - nBetin) / lastCannonLevel);
            int i_found = 0;
            for (i_found = 0; i_found < 5; i_found++)
            {
                if (mapStageCondition.TryGetValue(i_found + 1, out stageCondition))
                {
                    if (stageValue > stageCondition.stage[nCurrentStage])
                    {
                        nCurrentGrade = i_found;
                        break;
                    }
                }
            }
            // Reaching 5 means no row matched, either because stageValue passed no threshold or
            // because keys were missing, and the grade falls to the last column.
            if (i_found == 5)
            {
                nCurrentGrade = 4;
            }
        }
    }
    /// <summary>
    /// A live bullet: its owner, its id, its cannon type, its level (bulletRate) used in payouts,
    /// and a lifetime (20 s normal, 10 s crazy) that Update counts down.
    /// </summary>
    class BulletInfo
    {
        public int uid;
        public int bulletid;
        public int bulletType;
        public int bulletRate;
        public float liftTime;
        public bool isCrazy;
    }


    /// <summary>
    /// A live fish. At spawn nCannonLevel and uid are 0; SendBombFish sets them to the triggering
    /// bullet's level and owner so that ProcessCatchsweep can credit the blast.
    /// </summary>
    public class FishesInfo
    {
        public int nID;
        public int nFishType;
        public int nFishRate;
        public int nCannonLevel;
        public int uid;
        public float liftTime;
        /// <summary>
        /// While positive, Update drains this and ages liftTime at 0.3 speed; a hit by bullet type
        /// 4 sets it to 2.
        /// </summary>
        public float frozenTime;
    }

    /// <summary>
    /// One running path instance keyed by id in mapPath; when its liftTime runs out, Update returns
    /// pathid to the pool of fishtype through RemoveFish.
    /// </summary>
    class PathMap
    {
        public int id;
        public int pathid;
        //
        public float liftTime;
        public int fishtype;
    }

    /// <summary>
    /// The struct holds only a reference to its dictionary, so copies read from mapShoal (as in
    /// "var value = mapShoal[0]") still change the shared lists.
    /// </summary>
    struct ShoalDefine
    {
        public Dictionary<int, List<int>> mapFishPath;
    }

    public Dictionary<int, PlayerInfo> playersInfo;
    private Dictionary<int, BulletInfo> mapBulletInfo;
    public Dictionary<int, FishesInfo> mapFishInfo;
    /// <summary>
    /// Static counters, so ids keep increasing across instances; bullets, fish and path instances
    /// each take the next value.
    /// </summary>
    static int bulletID = 0;
    static int s_nFishID = 0;
    static int pathID = 0;
    /// <summary>
    /// Positive while a lock countdown runs, which pauses path, array and fish timers; -1 when
    /// idle.
    /// </summary>
    float locktime = -1;
    private Dictionary<int, PathMap> mapPath;
    /// <summary>
    /// Counts up towards 300 between fish arrays, and is negative while an array runs, counting
    /// back up to zero.
    /// </summary>
    private float fishArrayTime = 0;

    /// <summary>
    /// At 0 or below, seats come from BYRoomServer's desk bits and dummy cannon types are always
    /// normal; above 0, that many seats are shuffled.
    /// </summary>
    public int playerCount { get; set; }
    /// <summary>
    /// 判断鱼是否已死。
    /// nCurrentGrade:玩家当前的概率等级
    /// nFishType:鱼的类型
    /// rate:命中概率的调节系数，一般为1。
    /// </summary>
    bool isFishDead(int nCurrentGrade,int nFishType,float rate=1)
    {
        float hit_rate = 0;
        // King types divide the grade's rate by the summed live rate in their _fish_king_rate
        // slot, type 49 divides by the total live rate, and other types use the rate directly; an
        // unknown type keeps 0 and cannot die.
        int index = Array.IndexOf(_fish_king, nFishType);
        if (index != -1)
        {
            FishHitRateInfo hitRate;
            if (mapFishHitRateInfo.TryGetValue(nFishType, out hitRate))
            {
                hit_rate = hitRate.nHitRate[nCurrentGrade] / _fish_king_rate[index];
            }
            else {
                Debuger.Log("can not find fish type=" + nFishType);
            }
        }else if (nFishType == 49) {
            FishHitRateInfo hitRate;
            if (mapFishHitRateInfo.TryGetValue(nFishType, out hitRate))
            {
                hit_rate = hitRate.nHitRate[nCurrentGrade] / _fish_total_rate;
            }
            else
            {
                Debuger.Log("can not find fish type=" + nFishType);
            }
        }
        else {
            FishHitRateInfo hitRate;
            if (mapFishHitRateInfo.TryGetValue(nFishType, out hitRate))
            {
                hit_rate = hitRate.nHitRate[nCurrentGrade];
            }
            else
            {
                Debuger.Log("can not find fish type=" + nFishType);
            }
        }
        hit_rate *= rate;
        // Scales the probability to an integer draw from 0 to 99999: an effective rate of 0.01
        // gives 1000 > r for 1000 of the 100000 values, a 1% kill chance.
        return hit_rate * 100000 > UnityEngine.Random.Range(0, 100000);
    }
    //
    float getHitRatio(int gunID)
    {
        // Unknown cannon types report a hit ratio of 0.
        CannonInfo cannonInfo = null;
        if (mapCannonInfo.TryGetValue(gunID,out cannonInfo))
        {
            return cannonInfo.hitRate;
        }
        return 0;
    }
    /// <summary>
    /// Unknown cannon types get a default budget of 2, 3 and 3 shots for the three fish-rate bands.
    /// </summary>
    CannonInfo getSpecialCannonCount(int gunID)
    {
        CannonInfo cannonInfo = null;
        if (!mapCannonInfo.TryGetValue(gunID, out cannonInfo))
        {
            cannonInfo = new CannonInfo();
            cannonInfo.rate3 = 2;
            cannonInfo.rate9 = 3;
            cannonInfo.rate10 = 3;
        }
        return cannonInfo;
    }
    /// <summary>
    /// Fills the five numeric tables from CSV. Column 1 of the cannon and hit-rate files is
    /// skipped. Duplicate cannon and fish ids are logged and the first row kept, while the two
    /// stage tables use Add, so a repeated key there throws.
    /// </summary>
    void LoadNumerical()
    {
        int rowCount;
        CSVReader reader = new CSVReader("Numerical/CannonInfo.csv", false);
        //
        rowCount = reader.getRowCount();
        mapCannonInfo = new Dictionary<int, CannonInfo>();
        for (int i = 0; i < rowCount; i++)
        {
            CannonInfo cannonInfo = new CannonInfo();
            int nGunID = reader.getInt(i, 0);
            cannonInfo.hitRate = reader.getFloat(i, 2);
            cannonInfo.rate3 = reader.getInt(i, 3);
            cannonInfo.rate9 = reader.getInt(i, 4);
            cannonInfo.rate10 = reader.getInt(i, 5);
            cannonInfo.crazyLower = reader.getFloat(i, 6);
            cannonInfo.crazyUpper = reader.getFloat(i, 7);
            //
            if (mapCannonInfo.ContainsKey(nGunID))
            {
                Debuger.LogError("GunID=" + nGunID + "has been exist");
            }
            else
            {
                mapCannonInfo.Add(nGunID, cannonInfo);
            }
        }
        //
        string path = "Numerical/FishHitRate"+SocketConnectInfo.Instance.roomId+".csv";
        CSVReader reader_fish = new CSVReader(path, false);

        rowCount = reader_fish.getRowCount();
        mapFishHitRateInfo = new Dictionary<int, FishHitRateInfo>();
        for (int i = 0; i < rowCount; i++)
        {
            FishHitRateInfo fishHitRateInfo = new FishHitRateInfo();
            // Exactly five grade columns; switchGrade keeps nCurrentGrade inside 0 to 4 to match.
            fishHitRateInfo.nHitRate = new float[5];
            int nFishType = reader_fish.getInt(i, 0);
            fishHitRateInfo.nHitRate[0] = reader_fish.getFloat(i, 2) / 100;
            fishHitRateInfo.nHitRate[1] = reader_fish.getFloat(i, 3) / 100;
            fishHitRateInfo.nHitRate[2] = reader_fish.getFloat(i, 4) / 100;
            fishHitRateInfo.nHitRate[3] = reader_fish.getFloat(i, 5) / 100;
            fishHitRateInfo.nHitRate[4] = reader_fish.getFloat(i, 6) / 100;
            if (mapFishHitRateInfo.ContainsKey(nFishType))
            {
                Debuger.LogError("FishID=" + nFishType + "has been exist");
            }
            else
            {
                mapFishHitRateInfo.Add(nFishType, fishHitRateInfo);
            }
        }
        //
        mapStageCondition = new Dictionary<int, StageCondition>();
        CSVReader reader_case = new CSVReader("Numerical/StageCondition.csv", false);
        rowCount = reader_case.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            StageCondition stageCondition = new StageCondition();
            // Nine thresholds per row, one per stage, read from columns 1 to 9.
            stageCondition.stage = new long[9];
            int nCase = reader_case.getInt(i,0);
            for (int j = 0; j < 9; j++)
            {
                stageCondition.stage[j] = reader_case.getInt(i, j+1);
            }
            mapStageCondition.Add(nCase, stageCondition);
        }
        //
        mapRoomState = new Dictionary<string, StageCondition>();
        CSVReader reader_roomState = new CSVReader("Numerical/Stage.csv", false);
        rowCount = reader_roomState.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            StageCondition roomStageCondition = new StageCondition();
            roomStageCondition.stage = new long[9];
            string szId = reader_roomState.getString(i, 0);
            for (int j = 0; j < 9; j++)
            {
                roomStageCondition.stage[j] = reader_roomState.getLong(i, j + 1);
            }
            mapRoomState.Add(szId, roomStageCondition);
        }
        //
        listCannonLevelRange = new List<int>();
        CSVReader cannonLeveRang = new CSVReader("Numerical/CannonLevelRange.csv", false);
        rowCount = cannonLeveRang.getRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            int level = cannonLeveRang.getInt(i, 0);
            int pos = 0;
            for (; pos < listCannonLevelRange.Count; pos++)
            {
                if (level <= listCannonLevelRange[pos])
                {
                    break;
                }
            }
            listCannonLevelRange.Insert(pos, level);
        }
    }
    /// <summary>
    /// The order matters: init creates the collections the loaders fill, LoadPath builds the
    /// mapShoal pools the spawners draw from, and LoadConfig sets the limits and intervals the
    /// coroutines read. The boss timer runs only when the room id is not "0".
    /// </summary>
    void Start()
    {
        init();
        //
        LoadNumerical();
        LoadPath();
        LoadConfig();
        AddFish();
        if (SocketConnectInfo.Instance.roomId != "0")
        {
            StartCoroutine(_AddFishBoss());
        }
        StartCoroutine(_AddFishBig());
        StartCoroutine(_AddFishFullSreenBoom());
    }

    /// <summary>
    /// Saves the room record and each seat's score history when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        BYRoomServer.saveRecord();
        savePlayerScore();
    }
    
    void savePlayerScore()
    {
        Dictionary<int, PlayerInfo>.Enumerator iteratorPlayer= playersInfo.GetEnumerator();
        while (iteratorPlayer.MoveNext())
        {
            PlayerInfo playerInfo = iteratorPlayer.Current.Value;
            // Overwrites one file per seat position under streamingAssetsPath, so two players at
            // one seat would write the same file.
            System.IO.File.WriteAllText(Application.streamingAssetsPath +"/"+ playerInfo.nPosition + ".txt", playerInfo.scoreData);
        }
    }

    /// <summary>
    /// Copies each category array into a fresh pool list and creates every dictionary the loaders
    /// and message handlers use.
    /// </summary>
    void init()
    {
        
        _list_fish_miniShoal = new List<int>(_fish_miniShoal);
        _list_fish_smallShoal = new List<int>(_fish_smallShoal);
        _list_fish_small = new List<int> (_fish_small);
        _list_fish_middle = new List<int> (_fish_middle);
        _list_fish_big = new List<int> (_fish_big);
        _list_fish_gold = new List<int> (_fish_gold);
        _list_fish_king = new List<int> (_fish_king);
        _list_fish_boss = new List<int>(_fish_boss);
        _list_fish_fullScreenBoom = new List<int>(_fish_fullScreenBoom);

        mapShoal = new Dictionary<int, ShoalDefine>();
        _mapFishtypeNum = new Dictionary<int, int>();

        //
        infoPaths = new Dictionary<int, PathInfo>();
        fishArrayPaths = new Dictionary<int, PathInfo>();
        // Sized to the pair array so that king and pair indexes share slots.
        _fish_king_rate = new int[_fish_king_pair.Length];
        mapPath = new Dictionary<int, PathMap>();
        mapFishInfo = new Dictionary<int, FishesInfo>();
        mapBulletInfo = new Dictionary<int, BulletInfo>();
        playersInfo = new Dictionary<int, PlayerInfo>();
        initRecordUI();
    }

    /// <summary>
    /// Adds the record panel under the object named "UI Root" when both the prefab and the root
    /// exist; a missing root leaves the panel at the scene top level.
    /// </summary>
    void initRecordUI()
    {
        GameObject prefab = BYResourceManager.LoadAsset("Numerical", "Panel_Record.prefab") as GameObject;
        if (prefab != null)
        {
            GameObject game = GameObject.Instantiate(prefab);
            GameObject uiroot = GameObject.Find("UI Root");
            if (uiroot != null)
            {
                game.transform.SetParent(uiroot.transform);
                game.transform.localScale = Vector3.one;
                game.transform.localPosition = Vector3.zero;
            }
        }
    }
    //加载鱼的移动路径
    void LoadPath()
    {
        // Themes 13 to 19 pick their own solo path file, any other theme uses the default one; the
        // array path file is always loaded.
        Dictionary<int, string> mapSoloPathData = new Dictionary<int, string>();
        mapSoloPathData.Add(13, "Solo6PathDataDefine.txt");
        mapSoloPathData.Add(14, "Solo7PathDataDefine.txt");
        mapSoloPathData.Add(15, "Solo1PathDataDefine.txt");
        mapSoloPathData.Add(16, "Solo2PathDataDefine.txt");
        mapSoloPathData.Add(17, "Solo3PathDataDefine.txt");
        mapSoloPathData.Add(18, "Solo4PathDataDefine.txt");
        mapSoloPathData.Add(19, "Solo5PathDataDefine.txt");
        string path;
        if (!mapSoloPathData.TryGetValue(Global.themeIndex, out path)) {
            path = "SoloPathDataDefine.txt";
        }

        fnLoadFile("Numerical", path, false);
        fnLoadFile("Numerical", "ArrayPathDataDefine.txt", true);
    }

    //加载大，boss，全屏炸弹出现时间
    void LoadConfig() {
        // Loads the fish definitions and scene paths, then reads the per-room rules file by row
        // position. Each row is "label,value" and only the second field is used: rows 0 to 3 are
        // fill limits, 4 the big fish delay range, 5 and 6 the gold and king counts, 7 and 8 the
        // boss and bomb delays, and 9 to 14 the big fish weights.
        FishDefine.load();
        FishDefine.LoadFishPool();
        FishDefine.loadFishTextrue();
        FishDefine.loadSoundName();
        FishDefine.loadCoin();
        FishPathManager.loadScenePath("Solo");

        TextAsset textAsset = BYResourceManager.LoadAsset("Numerical", ("rules" + SocketConnectInfo.Instance.roomId + ".txt")) as TextAsset;
        StringReader sr = new StringReader(textAsset.text);
        string _sLine;
        ArrayList alLine = new ArrayList();
        while ((_sLine = sr.ReadLine()) != null)
        {
            alLine.Add(_sLine);
        }

        _limit_num_fish_miniShoal = int.Parse(alLine[0].ToString().Split(',')[1]);
        _limit_num_fish_smallShoal = int.Parse(alLine[1].ToString().Split(',')[1]);
        _limit_num_fish_small = int.Parse(alLine[2].ToString().Split(',')[1]);
        _limit_num_fish_middle = int.Parse(alLine[3].ToString().Split(',')[1]);
        _fish_big_interval1 = float.Parse(alLine[4].ToString().Split(',')[1].Split('~')[0]);
        _fish_big_interval2 = float.Parse(alLine[4].ToString().Split(',')[1].Split('~')[1]);
        string[] gold_interval = alLine[5].ToString().Split(',')[1].Split('~');
        string[] king_interval = alLine[6].ToString().Split(',')[1].Split('~');
        // "3~5" gives gold1 3 and gold2 6, so Random.Range(3, 6) yields 3 to 5; a single "4" gives
        // 4 and 5, a fixed count of 4.
        if (gold_interval.Length > 1)
        {
            _limit_num_fish_gold1 = int.Parse(gold_interval[0]);
            _limit_num_fish_gold2 =int.Parse(gold_interval[1]) +1;
        }
        else {
            _limit_num_fish_gold1 = int.Parse(gold_interval[0]);
            _limit_num_fish_gold2 = int.Parse(gold_interval[0]) + 1;
        }
        if (king_interval.Length > 1)
        {
            _limit_num_fish_king1 = int.Parse(king_interval[0]);
            _limit_num_fish_king2 = int.Parse(king_interval[1])+1;
        }
        else
        {
            _limit_num_fish_king1 = int.Parse(king_interval[0]);
            _limit_num_fish_king2 = int.Parse(king_interval[0]) + 1;

        }
        _fish_boss_interval = float.Parse(alLine[7].ToString().Split(',')[1]);
        _fish_fullSreenBoom_interval = float.Parse(alLine[8].ToString().Split(',')[1]);
        _mapBigFishCount = new Dictionary<int, int>();
        // Weight keys are the six types in _fish_big; AddFishBig indexes this map for every type
        // in its pool, so each of them needs a row.
        _mapBigFishCount.Add(13, int.Parse(alLine[9].ToString().Split(',')[1]));
        _mapBigFishCount.Add(18, int.Parse(alLine[10].ToString().Split(',')[1]));
        _mapBigFishCount.Add(19, int.Parse(alLine[11].ToString().Split(',')[1]));
        _mapBigFishCount.Add(25, int.Parse(alLine[12].ToString().Split(',')[1]));
        _mapBigFishCount.Add(38, int.Parse(alLine[13].ToString().Split(',')[1]));
        _mapBigFishCount.Add(47, int.Parse(alLine[14].ToString().Split(',')[1]));
        sr.Close();
        sr.Dispose();
    }

    //加载鱼的路径
    ArrayList fnLoadFile(String sPath, String sName, bool isFishArray)
    {
        // Each line is parsed into the path tables as it is read, then the raw lines are returned.
        TextAsset textAsset = BYResourceManager.LoadAsset(sPath, sName) as TextAsset;
        StringReader sr = new StringReader(textAsset.text);
        string _sLine;
        ArrayList alLine = new ArrayList();
        while ((_sLine = sr.ReadLine()) != null)
        {
            alLine.Add(_sLine);
            ResolveData(_sLine, isFishArray);
        }

        sr.Close();
        sr.Dispose();

        return alLine;
    }
    /// <summary>
    /// Reads one path line: the id before the first comma, the lifetime from the second comma
    /// field, and the fish list from the first parenthesised group. Lines without parentheses are
    /// skipped. A repeated id keeps its first definition, but solo lines still pass their path to
    /// AssignFishPath.
    /// </summary>
    private void ResolveData(string _lineData, bool isFishArray)
    {
        string id = _lineData.Substring(0,_lineData.IndexOf(','));
        // Captures what lies between the first "(" and the next ")", such as "7,7,8" from
        // "(7,7,8)".
        Regex reg = new Regex(@"\(([^)]*)\)");
        Match ma = reg.Match(_lineData);
        if (ma.Success)
        {
            string fishtyle = string.Empty;
            string szFishID = ma.Result("$1").ToString();
            string[] szFishIDArray = szFishID.Split(',');
            if (szFishIDArray.Length > 1)
            {
                int count = 0;
                // GroupBy keeps first-appearance order and the loop below needs a strictly larger
                // count, so ties go to the earliest entry: "7,8,8,7" gives 7, and "7,7,8" also
                // gives 7.
                CountedKey<int, string>[] orderCount = szFishIDArray.GroupBy(t => t.Trim()).Select(t => new CountedKey<int, string>(t.Count(), t.Key)).ToArray();
                foreach (CountedKey<int, string> n in orderCount)
                {
                    if (n.count > count)
                    {
                        fishtyle = n.key;
                        count = n.count;
                    }
                }
            }
            else {
                fishtyle = szFishIDArray[0];
            }
            int nId = 0;
            // A non-numeric id becomes 0.
            int.TryParse(id,out nId);
            Dictionary<int, PathInfo> targetPath = isFishArray ? fishArrayPaths : infoPaths;
            PathInfo info;
            if (!targetPath.TryGetValue(nId, out info))
            {
                string[] temp = _lineData.Split(',');
                float liftTime=0f;
                float.TryParse(temp[1],out liftTime);
                info = new PathInfo();
                info.id = nId;
                info.szFishId = szFishID;
                info.liftTime = liftTime;
                int type = 0;
                int.TryParse(fishtyle, out type);
                info.fishType = type;
                targetPath.Add(nId, info);
            }
            // Only solo paths go into the spawn pools; array paths are started only by Update's
            // array timer.
            if (!isFishArray)
            {
                AssignFishPath(fishtyle, id);
            }
        }
    }
    //
    void AssignFishPath(string fishid,string pathid)
    {
        // Files the path id under the fish's category and type in mapShoal, creating the category
        // and type entries on first use. The first category array containing the type wins, and a
        // type found in none stays in category 0.
        if (fishid.Equals(string.Empty))
        {
            Debuger.LogError("fishid is null");
        }
        int nfishid = int.Parse(fishid);
        int npathid = int.Parse(pathid);
        int nFishType = 0;
        if (Array.IndexOf(_fish_smallShoal, nfishid) != -1)     //这条鱼是小鱼群
        {
            nFishType = 0;
        }
        else if (Array.IndexOf(_fish_small, nfishid) != -1)     //这条鱼是小鱼
        {
            nFishType = 1;
        }
        else if (Array.IndexOf(_fish_middle, nfishid) != -1)    //这条鱼是中鱼
        {
            nFishType = 2;
        }
        else if (Array.IndexOf(_fish_big, nfishid) != -1)       //这条鱼是大鱼
        {
            nFishType = 3;
        }
        else if (Array.IndexOf(_fish_gold, nfishid) != -1)       //这条鱼是金鱼
        {
            nFishType = 4;
        }
        else if (Array.IndexOf(_fish_king, nfishid) != -1)       //这条鱼是鱼王
        {
            nFishType = 5;
        }
		else if (Array.IndexOf(_fish_boss, nfishid) != -1)       //这条鱼是boss
        {
			nFishType = 6;
        }
		else if (Array.IndexOf(_fish_miniShoal, nfishid) != -1)  //这条鱼是小群鱼
        {
			nFishType = 7;
        }
        else if (Array.IndexOf(_fish_fullScreenBoom, nfishid) != -1)       //这条鱼是全屏炸弹
        {
            nFishType = 8;
        }
        //
        if (!mapShoal.ContainsKey(nFishType))
        {
            ShoalDefine shoalDefine;
            List<int> pathidlist = new List<int>();
            shoalDefine.mapFishPath = new Dictionary<int, List<int>>();
            pathidlist.Add(npathid);
            shoalDefine.mapFishPath.Add(nfishid, pathidlist);
            mapShoal.Add(nFishType, shoalDefine);
        }
        else if (!mapShoal[nFishType].mapFishPath.ContainsKey(nfishid))
        {
            List<int> pathidlist = new List<int>();
            pathidlist.Add(npathid);
            mapShoal[nFishType].mapFishPath.Add(nfishid, pathidlist);
        }
        else
        {
            mapShoal[nFishType].mapFishPath[nfishid].Add(npathid);
        }
    }
    //
    //鱼游完路径后，把该种类重新加入随机列表并归还路径，同时增加新鱼出现
    public void RemoveFish(int fishid,int pathid)
    {
        // Runs when a solo path expires. It puts the type back into its pool if it was removed,
        // returns the path id to the free list and, for every category except big, spawns a
        // replacement at once; big fish wait for their own timer. Boss and bomb types match no
        // branch because their spawners never take paths out.
        if (Array.IndexOf(_fish_smallShoal, fishid) != -1)
        {
            if (!_list_fish_smallShoal.Contains(fishid))
            {
                _list_fish_smallShoal.Add(fishid);
            }
            var value = mapShoal[0];
            value.mapFishPath[fishid].Add(pathid);
            AddFishSmallShoal();
        }
        else if (Array.IndexOf(_fish_small, fishid) != -1)
        {
            if (!_list_fish_small.Contains(fishid))
            {
                _list_fish_small.Add(fishid);
            }
            var value = mapShoal[1];
            value.mapFishPath[fishid].Add(pathid);
            AddFishSmall();
        }
        else if (Array.IndexOf(_fish_middle, fishid) != -1)
        {
            if (!_list_fish_middle.Contains(fishid))
            {
                _list_fish_middle.Add(fishid);
            }
            var value = mapShoal[2];
            value.mapFishPath[fishid].Add(pathid);
            AddFishMiddle();
        }
        else if (Array.IndexOf(_fish_big, fishid) != -1)
        {
            if (!_list_fish_big.Contains(fishid))
            {
                _list_fish_big.Add(fishid);
            }
            var value = mapShoal[3];
            value.mapFishPath[fishid].Add(pathid);
        }
        else if (Array.IndexOf(_fish_gold, fishid) != -1)
        {
            if (!_list_fish_gold.Contains(fishid))
            {
                _list_fish_gold.Add(fishid);
            }
            var value = mapShoal[4];
            value.mapFishPath[fishid].Add(pathid);
            AddFishGold();
        }
        else if (Array.IndexOf(_fish_king, fishid) != -1)
        {
            if (!_list_fish_king.Contains(fishid))
            {
                _list_fish_king.Add(fishid);
            }
            var value = mapShoal[5];
            value.mapFishPath[fishid].Add(pathid);
            AddFishKing();
        }
        else if (Array.IndexOf(_fish_miniShoal, fishid) != -1)
        {
            if (!_list_fish_miniShoal.Contains(fishid))
            {
                _list_fish_miniShoal.Add(fishid);
            }
            var value = mapShoal[7];
            value.mapFishPath[fishid].Add(pathid);
            AddFishMiniShoal();
        }

        // Lowers the live count used by the shoal, small and middle caps, never going below 0.
        if (_mapFishtypeNum.ContainsKey(fishid))
        {
            _mapFishtypeNum[fishid]--;
            if (_mapFishtypeNum[fishid] < 0)
            {
                _mapFishtypeNum[fishid] = 0;
            }
        }
    }

    /// <summary>
    /// Starts the staggered fill of all limited categories.
    /// </summary>
    void AddFish()
    {
        StartCoroutine(_AddFish());
    }
    /// <summary>
    /// Starts each fill coroutine one interval apart so the categories do not all appear in the
    /// same frame.
    /// </summary>
    IEnumerator _AddFish()
    {
        StartCoroutine(_AddFishMiniShoal());
        yield return new WaitForSeconds(interval);
        StartCoroutine(_AddFishSmallShoal());
        yield return new WaitForSeconds(interval);
        StartCoroutine(_AddFishSmall());
        yield return new WaitForSeconds(interval);
        StartCoroutine(_AddFishMiddle());
        yield return new WaitForSeconds(interval);
        StartCoroutine(_AddFishGold());
        yield return new WaitForSeconds(interval);
        StartCoroutine(_AddFishKing());
    }
	
	/// <summary>
	/// Spawns one fish per interval until the count reaches the rules limit; a failed spawn still
	/// counts towards the limit.
	/// </summary>
	IEnumerator _AddFishMiniShoal()
	{
        while (_num_fish_miniShoal < _limit_num_fish_miniShoal)
        {
            AddFishMiniShoal();
            _num_fish_miniShoal++;
			yield return new WaitForSeconds(interval);
        }
	}

    IEnumerator _AddFishSmallShoal()
    {
        while (_num_fish_smallShoal < _limit_num_fish_smallShoal)
        {
            AddFishSmallShoal();
            _num_fish_smallShoal++;
            yield return new WaitForSeconds(interval);
        }
    }
	
	IEnumerator _AddFishSmall()
	{
        while (_num_fish_small < _limit_num_fish_small)
        {
            AddFishSmall();
            _num_fish_small++;
			yield return new WaitForSeconds(interval);
        }
	}

    IEnumerator _AddFishMiddle()
    {
        while (_num_fish_middle < _limit_num_fish_middle)
        {
            AddFishMiddle();
            _num_fish_middle++;
            yield return new WaitForSeconds(interval);
        }
    }
    /// <summary>
    /// Spawns at once, then starts a fresh copy of itself after a random delay inside the rules
    /// range, so big fish keep coming for the object's whole life.
    /// </summary>
    IEnumerator _AddFishBig()
    {
        AddFishBig();
        // Float Random.Range includes both bounds, so a "20~40" rule waits between 20 and 40
        // seconds.
        float waitTime = UnityEngine.Random.Range(_fish_big_interval1, _fish_big_interval2);
        yield return new WaitForSeconds(waitTime);
        StartCoroutine(_AddFishBig());
    }
    IEnumerator _AddFishGold()
    {
        // The target count is drawn once when the coroutine starts, not per fish.
        int _limit_num_fish_gold = UnityEngine.Random.Range(_limit_num_fish_gold1, _limit_num_fish_gold2);
        while (_num_fish_gold < _limit_num_fish_gold)
        {
            AddFishGold();
            _num_fish_gold++;
            yield return new WaitForSeconds(interval);
        }
    }
    IEnumerator _AddFishKing()
    {
        int _limit_num_fish_king = UnityEngine.Random.Range(_limit_num_fish_king1, _limit_num_fish_king2); 
        while (_num_fish_king < _limit_num_fish_king)
        {
            AddFishKing();
            _num_fish_king++;
            yield return new WaitForSeconds(interval);
        }
    }
    /// <summary>
    /// Waits before the first spawn too, so the first boss appears one full interval after Start.
    /// </summary>
    IEnumerator _AddFishBoss()
    {
        yield return new WaitForSeconds(_fish_boss_interval);
        AddFishBoss();
        StartCoroutine(_AddFishBoss());
    }

    /// <summary>
    /// Same wait-then-spawn-then-restart cycle as the boss timer, using the bomb interval.
    /// </summary>
    IEnumerator _AddFishFullSreenBoom()
    {
        yield return new WaitForSeconds(_fish_fullSreenBoom_interval);
        AddFishFullScreenBoom();
        StartCoroutine(_AddFishFullSreenBoom());
    }

    /// <summary>
    /// Picks a type by starting at a random pool index and wrapping around until a type with a free
    /// path is found; with pool 1, 2, 3, 35 and start 2 it tries 3, 35, 1, 2. It then takes a
    /// random free path, removes it, spawns, and counts the live fish, dropping the type from the
    /// pool once three are live.
    /// </summary>
    void AddFishMiniShoal()
    {
        List<int> _fishPathList = null;
        int _fishType=0;
        bool found = false;
        // With an empty pool the range is (0, 0), the loop body never runs, and the error branch
        // returns without spawning.
        int nRandomStart = UnityEngine.Random.Range(0,_list_fish_miniShoal.Count);
        for (int i = 0; !found && i < _list_fish_miniShoal.Count; i++)
        {
            _fishType = _list_fish_miniShoal[(nRandomStart + i) % _list_fish_miniShoal.Count];
            var value = mapShoal[7];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishPathList) && _fishPathList.Count > 0;
        }
        
        if (found == false)
        {
            Debuger.LogError("can not find mini fish ");
            return;
        }
        // A random free path id, removed below so that no two fish use the same solo path at once.
        int _fishpathindex = _fishPathList[new System.Random().Next(_fishPathList.Count)];
        var fishmap = mapShoal[7];
        fishmap.mapFishPath[_fishType].Remove(_fishpathindex);
		

        newFish(Global.themeIndex, _fishpathindex);
        if (!_mapFishtypeNum.ContainsKey(_fishType))
        {
            _mapFishtypeNum.Add(_fishType, 1);
        }
        else
        {
            _mapFishtypeNum[_fishType]++;
            // The count starts at 1 on the first spawn, so the third live fish of a type removes
            // it from the pool.
            if (_mapFishtypeNum[_fishType] >= 3)
            {
                _list_fish_miniShoal.Remove(_fishType);
            }
        }
    }
    void AddFishSmallShoal()
    {
        List<int> _fishPathList = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_smallShoal.Count);
        for (int i = 0; !found && i < _list_fish_smallShoal.Count; i++)
        {
            _fishType = _list_fish_smallShoal[(nRandomStart + i) % _list_fish_smallShoal.Count];
            var value = mapShoal[0];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishPathList) && _fishPathList.Count > 0;
        }            

        if (found == false)
        {
            Debuger.LogError("can not find small fish");
            return;
        }
        int _fishpathindex = _fishPathList[new System.Random().Next(_fishPathList.Count)];
        var fishmap = mapShoal[0];
        fishmap.mapFishPath[_fishType].Remove(_fishpathindex);
        newFish(Global.themeIndex, _fishpathindex);
        if (!_mapFishtypeNum.ContainsKey(_fishType))
        {
            _mapFishtypeNum.Add(_fishType, 1);
        }
        else
        {
            _mapFishtypeNum[_fishType]++;
            if (_mapFishtypeNum[_fishType] >= 3)
            {
                _list_fish_smallShoal.Remove(_fishType);
            }
        }
    }
    void AddFishSmall()
    {
        List<int> _fishPathList = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_small.Count);
        for (int i = 0; !found && i < _list_fish_small.Count; i++)
        {
            _fishType = _list_fish_small[(nRandomStart + i) % _list_fish_small.Count];
            var value = mapShoal[1];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishPathList) && _fishPathList.Count > 0;
        }

        if (found == false)
        {
            Debuger.LogError("can not find small fish");
            return;
        }
        int _fishpathindex = _fishPathList[new System.Random().Next(_fishPathList.Count)];
        var fishmap = mapShoal[1];
        fishmap.mapFishPath[_fishType].Remove(_fishpathindex);
        newFish(Global.themeIndex, _fishpathindex);
        if (!_mapFishtypeNum.ContainsKey(_fishType))
        {
            _mapFishtypeNum.Add(_fishType, 1);
        }
        else
        {
            _mapFishtypeNum[_fishType]++;
            // Small fish allow four live fish of one type before the type leaves the pool.
            if (_mapFishtypeNum[_fishType] >= 4)
            {
                _list_fish_small.Remove(_fishType);
            }
        }
    }
    void AddFishMiddle()
    {
        List<int> _fishPathList = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_middle.Count);
        for (int i = 0; !found && i < _list_fish_middle.Count; i++)
        {
            _fishType = _list_fish_middle[(nRandomStart + i) % _list_fish_middle.Count];
            var value = mapShoal[2];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishPathList) && _fishPathList.Count > 0;
        }

        if (found == false)
        {
            Debuger.LogError("can not find middle fish");
            return;
        }
        int _fishpathindex = _fishPathList[new System.Random().Next(_fishPathList.Count)];
        var fishmap = mapShoal[2];
        fishmap.mapFishPath[_fishType].Remove(_fishpathindex);

        newFish(Global.themeIndex, _fishpathindex);
        // Types 10 and 43 leave the pool after every spawn and are not counted, so another one
        // appears only after RemoveFish returns the type.
        if (_fishType == 10 || _fishType == 43)
        {
            _list_fish_middle.Remove(_fishType);
        }
        else if (!_mapFishtypeNum.ContainsKey(_fishType))
        {
            _mapFishtypeNum.Add(_fishType, 1);
        }
        else
        {
            _mapFishtypeNum[_fishType]++;
            if (_mapFishtypeNum[_fishType] >= 3)
            {
                _list_fish_middle.Remove(_fishType);
            }
        }
    }
    /// <summary>
    /// Draws a big fish type weighted by _mapBigFishCount, then removes that type from the pool
    /// until its path expires, so each big type is on screen at most once.
    /// </summary>
    void AddFishBig()
    {
        // With weights 13:2 and 18:1 the list is 13, 13, 18, so when both have free paths a random
        // start picks 13 two times in three.
        List<int> _list_fish_bigRandam = new List<int>();
        foreach (int i_fish in _list_fish_big)
        {
            int count = _mapBigFishCount[i_fish];
            for (int i_count = count; i_count > 0; i_count--)
            {
                _list_fish_bigRandam.Add(i_fish);
            }
        }

        List<int> _fishpathlist = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_bigRandam.Count);
        for (int i = 0; !found && i < _list_fish_bigRandam.Count; i++)
        {
            _fishType = _list_fish_bigRandam[(nRandomStart + i) % _list_fish_bigRandam.Count];
            var fishmap = mapShoal[3];
            found = fishmap.mapFishPath.TryGetValue(_fishType, out _fishpathlist) && _fishpathlist.Count > 0;
        }

        if (!found)
        {
            Debuger.LogError("can not find big fish");
            return;
        }

        int _fishpathindex = _fishpathlist[new System.Random().Next(_fishpathlist.Count)];

        // Taking the type out of the pool, and not only the path, is what limits big fish to one
        // of each type.
        _list_fish_big.Remove(_fishType);
        var value = mapShoal[3];
        value.mapFishPath[_fishType].Remove(_fishpathindex);
        newFish(Global.themeIndex, _fishpathindex);
    }
    /// <summary>
    /// Gold fish are not counted or taken out of the pool; only free paths limit how many of one
    /// type can be live.
    /// </summary>
    void AddFishGold()
    {

        List<int> _fishpathlist = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_gold.Count);
        for (int i = 0; !found && i < _list_fish_gold.Count; i++)
        {
            _fishType = _list_fish_gold[(nRandomStart + i) % _list_fish_gold.Count];
            var value = mapShoal[4];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishpathlist) && _fishpathlist.Count > 0;
        }
        

        if (!found)
        {
            Debuger.LogError("can not find gold fish");
            return;
        }

        int _fishpathindex = _fishpathlist[new System.Random().Next(_fishpathlist.Count)];

        var value2 = mapShoal[4];
        value2.mapFishPath[_fishType].Remove(_fishpathindex);
        newFish(Global.themeIndex, _fishpathindex);
    }
    /// <summary>
    /// Same scheme as gold: random start over the pool, one free path taken, type left in the pool.
    /// </summary>
    void AddFishKing()
    {

        List<int> _fishpathlist = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_king.Count);
        for (int i = 0; !found && i < _list_fish_king.Count; i++)
        {
            _fishType = _list_fish_king[(nRandomStart + i) % _list_fish_king.Count];
            var value = mapShoal[5];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishpathlist) && _fishpathlist.Count > 0;
        }
        

        if (!found)
        {
            Debuger.LogError("can not find king fish");
            return;
        }

        int _fishpathindex = _fishpathlist[new System.Random().Next(_fishpathlist.Count)];

        var fishmap = mapShoal[5];
        fishmap.mapFishPath[_fishType].Remove(_fishpathindex);
        newFish(Global.themeIndex, _fishpathindex);
    }
    /// <summary>
    /// Cycles through the boss types without repeats: each spawn takes its type out, and an empty
    /// pool is refilled from the array. Boss paths are chosen but not removed, so one path can
    /// serve many bosses.
    /// </summary>
    void AddFishBoss()
    {
        if (_list_fish_boss.Count == 0)
        {
            _list_fish_boss = new List<int>(_fish_boss);
        }

        List<int> _fishpathlist = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_boss.Count);
        for (int i = 0; !found && i < _list_fish_boss.Count; i++)
        {
            _fishType = _list_fish_boss[(nRandomStart + i) % _list_fish_boss.Count];
            var value= mapShoal[6];
            found = value.mapFishPath.TryGetValue(_fishType, out _fishpathlist);
        }
       

        if (!found)
        {
            Debuger.LogError("can not find boss");
            return;
        }

        int _fishpathindex = _fishpathlist[new System.Random().Next(_fishpathlist.Count)];

        // Removing the type here and refilling when the pool is empty makes every boss type appear
        // once before any repeats.
        _list_fish_boss.Remove(_fishType);
        newFish(Global.themeIndex, _fishpathindex);
    }
    /// <summary>
    /// Same cycle as the boss spawner for the single bomb type, refilling the pool after each use.
    /// </summary>
    void AddFishFullScreenBoom()
    {
        if (_list_fish_fullScreenBoom.Count == 0)
        {
            _list_fish_fullScreenBoom = new List<int>(_fish_fullScreenBoom);
        }

        List<int> _fishpathlist = null;
        int _fishType = 0;
        bool found = false;
        int nRandomStart = UnityEngine.Random.Range(0, _list_fish_fullScreenBoom.Count);
        for (int i = 0; !found && i < _list_fish_fullScreenBoom.Count; i++)
        {
            _fishType = _list_fish_fullScreenBoom[(nRandomStart + i) % _list_fish_fullScreenBoom.Count];
            // Category 8 exists only if some solo path lists a bomb type; without it nothing is
            // found and the spawn is logged and skipped.
            if (mapShoal.ContainsKey(8))
            {
                found = mapShoal[8].mapFishPath.TryGetValue(_fishType, out _fishpathlist);
            }

        }
        if (!found)
        {
            Debuger.LogError("can not find boom");
            return;
        }

        int _fishpathindex = _fishpathlist[new System.Random().Next(_fishpathlist.Count)];

        _list_fish_fullScreenBoom.Remove(_fishType);
        newFish(Global.themeIndex, _fishpathindex);
    }

    /// <summary>
    /// Registers a live fish and adds its rate to its _fish_king_rate slot and to _fish_total_rate;
    /// a duplicate id is logged and returns before any sums change.
    /// </summary>
    void AddFishToList(int nFishID, int nFishType, int nFishRate, int nCannonLevel,int uid,float leftTime)
    {
        FishesInfo fishesInfo = new FishesInfo();
        fishesInfo.nID = nFishID;
        fishesInfo.nFishType = nFishType;
        fishesInfo.nFishRate = nFishRate;
        fishesInfo.nCannonLevel = nCannonLevel;
        fishesInfo.uid = uid;
        fishesInfo.liftTime = leftTime;
        if (!mapFishInfo.ContainsKey(nFishID))
        {
            mapFishInfo.Add(nFishID, fishesInfo);
        }
        else
        {
            Debuger.LogError("Fish id=" + nFishID + "has been exist");
            return;
        }
        // The fallback to _fish_king_pair lets ordinary paired types add to the same slot as their
        // king.
        int index = Array.IndexOf(_fish_king, nFishType);
        if (index == -1)
        {
            index = Array.IndexOf(_fish_king_pair, nFishType);
        }
        if (index != -1)
        {
            _fish_king_rate[index] += nFishRate;
        }
        _fish_total_rate += nFishRate;
    }

    /// <summary>
    /// Undoes AddFishToList: subtracts the rate from the slot and the total and forgets the fish;
    /// an unknown id is only logged.
    /// </summary>
    void RemoveFishInList(int nFishID)
    {
        if (mapFishInfo.ContainsKey(nFishID))
        {
            FishesInfo fishesInfo = mapFishInfo[nFishID];
            int nFishType = fishesInfo.nFishType;
            int nFishRate = fishesInfo.nFishRate;
            int index = Array.IndexOf(_fish_king, nFishType);
            
            if (index == -1)
            {
				index = Array.IndexOf(_fish_king_pair, nFishType);				
            }
            
			if (index != -1)
            {
                _fish_king_rate[index] -= nFishRate;
            }
            _fish_total_rate -= nFishRate;
            mapFishInfo.Remove(nFishID);
        }
        else
        {
            Debuger.Log("Can not find fish id=" + nFishID);
        }
    }
    //
    public SocketListener socketListener;
    /// <summary>
    /// Outgoing JSON replies, passed to socketListener in order on the next Update.
    /// </summary>
    List<string> sendMessageList = new List<string>();
    /// <summary>
    /// Incoming client JSON, queued by SendMessage and processed in order on the next Update.
    /// </summary>
    List<string> receiveMessageList = new List<string>();
    PathMap fishPathMap;
    float recordTime;
    /// <summary>
    /// Each frame: pass queued replies on, process incoming messages (their replies go out next
    /// frame), log scores once a second, then age bullets, paths and fish. Each ageing loop removes
    /// at most one item per frame and breaks at once, because removing from a dictionary during
    /// enumeration would break the enumerator.
    /// </summary>
    void Update()
    {
        // Without a listener the replies stay queued until one is assigned.
        while (socketListener != null && sendMessageList.Count > 0)
        {
            string message = sendMessageList[0];
            sendMessageList.RemoveAt(0);
            if (message != null)
            {
                socketListener.SocketReceiveMessage(message);
            }
        }

        // Replies queued while these messages are handled wait for the next frame's flush above.
        while (receiveMessageList.Count > 0)
        {
            string message = receiveMessageList[0];
            receiveMessageList.RemoveAt(0);
            if (message != null)
            {
                ProcessReceiveMessage(message);
            }
        }
        //
        recordTime += Time.deltaTime;
        // The timer resets to 0 rather than subtracting 1, so a score line comes every second or a
        // little more.
        if (recordTime > 1.0f)
        {
            recordTime = 0;
            Dictionary<int, PlayerInfo>.Enumerator iteratorPlayer = playersInfo.GetEnumerator();
            while (iteratorPlayer.MoveNext())
            {
                PlayerInfo playerInfo = iteratorPlayer.Current.Value;
                //
                playerInfo.scoreData += playerInfo.nScore + "\r\n";
            }
        }

        // Only the first expired bullet found is removed this frame; others expire on later
        // frames.
        Dictionary<int, BulletInfo>.Enumerator iteratorBullet= mapBulletInfo.GetEnumerator();
        while (iteratorBullet.MoveNext())
        {
            BulletInfo bulletInfo = iteratorBullet.Current.Value;
            bulletInfo.liftTime -= Time.deltaTime;
            if (bulletInfo.liftTime < 0)
            {
                PlayerInfo playerInfo;
                if (playersInfo.TryGetValue(bulletInfo.uid, out playerInfo))
                {
                    // An expired crazy bullet ends crazy mode for its owner; a dummy player, one
                    // not holding the local uid, gets a random cannon switch three seconds later.
                    if (bulletInfo.isCrazy)
                    {
                        playerInfo.nCrazyID = 0;
                        if (bulletInfo.uid.ToString()!=ZentezaUser.Instance.uid)
                        {
                            StartCoroutine(waitSwitchCannon(bulletInfo.uid));
                        }
                    }
                }
                mapBulletInfo.Remove(iteratorBullet.Current.Key);
                break;
            }
        }

        // While a lock countdown runs, path expiry, the array timer and fish lifetimes are all
        // paused; when it ends, locktimeout is sent.
        if (locktime > 0)
        {
            locktime -= Time.deltaTime;
            if (locktime <= 0)
            {
                locktime = -1;
                locktimeout();
            }
        }
        else
        {
            // A negative timer means a fish array is on screen; solo path expiry pauses until it
            // rises back to 0.
            if (fishArrayTime < 0)
            {
                fishArrayTime += Time.deltaTime;
                if (fishArrayTime >= 0)
                {
                    fishArrayTime = 0;
                    // The array's path is dropped from mapPath directly, so it never reaches
                    // RemoveFish and no solo pool is refilled for it.
                    mapPath.Remove(fishPathMap.id);
                }

            }
            else
            {
                //
                Dictionary<int, PathMap>.Enumerator iteratorPath = mapPath.GetEnumerator();
                // Solo path timers; an expired path returns its id to its pool through RemoveFish,
                // which may spawn a replacement.
                while (iteratorPath.MoveNext())
                {
                    PathMap pathMap = iteratorPath.Current.Value;
                    pathMap.liftTime -= Time.deltaTime;
                    if (pathMap.liftTime < 0)
                    {
                        RemoveFish(pathMap.fishtype, pathMap.pathid);
                        mapPath.Remove(iteratorPath.Current.Key);
                        break;
                    }
                }

                fishArrayTime += Time.deltaTime;
                // After more than 300 seconds a random array from 1 to Count is started and the
                // timer is set to minus 90% of its lifetime: 60 s gives -54, pausing solo path
                // expiry for 54 s.
                if (fishArrayTime > 300)
                {
                    // The int range excludes its upper bound, so keys 1 to Count can be picked.
                    int key = UnityEngine.Random.Range(1, fishArrayPaths.Count + 1);
                    fishPathMap= newFish(-1, key);
                    if (fishPathMap != null)
                    {
                        // A null result leaves the timer above 300, so another random array is
                        // tried on the next frame.
                        fishArrayTime = -(fishPathMap.liftTime * 0.9f);
                    }
                    else
                    {
                        Debuger.LogError("can not fish array id="+key);
                    }
                }
            }
            

            //
            Dictionary<int, FishesInfo>.Enumerator iteratorFish = mapFishInfo.GetEnumerator();
            // Fish lifetimes are counted separately from paths; an expired fish leaves the
            // registry, at most one per frame.
            while (iteratorFish.MoveNext())
            {
                FishesInfo fishInfo = iteratorFish.Current.Value;
                float ratio = 1;
                // Frozen fish age at 30% speed: 2 s of freeze cost only 0.6 s of lifetime.
                if (fishInfo.frozenTime>0)
                {
                    fishInfo.frozenTime -= Time.deltaTime;
                    ratio = 0.3f;
                }
                fishInfo.liftTime -= Time.deltaTime * ratio;
                if (fishInfo.liftTime < 0)
                {
                    RemoveFishInList(fishInfo.nID);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Entry point for client messages; it only queues, so handling always happens on the next
    /// Update. It has the same name and signature as Unity's Component.SendMessage(string), so
    /// calls through a BYServer reference reach this method.
    /// </summary>
    public void SendMessage(string message)
    {
        receiveMessageList.Add(message);
    }

    /// <summary>
    /// Routes on the "type" and "tag" fields; any other combination is ignored.
    /// </summary>
    void ProcessReceiveMessage(string message)
    {
        JSONObject messageObj = new JSONObject(message);
        string type = messageObj["type"].str;
        string tag = messageObj["tag"].str;
        if (type=="game")
        {
            if (tag=="ready")
            {
                ProcessEnter();
            }
        }
        else if (type=="fish")
        {
            if (tag == "shoot")
            {
                ProcessShootMessage(messageObj);
            }
            else if (tag == "hit")
            {
                ProcessHit(messageObj);
            }
            else if (tag=="catchsweep")
            {
                ProcessCatchsweep(messageObj);
            }
            else if (tag=="crazy")
            {
                ProcessCrazy(messageObj);
            }
            else if (tag=="crazyhit")
            {
                ProcessCrazyHit(messageObj);
            }
            else if (tag=="switch_cannon")
            {
                ProcessSwitchCannon(messageObj);
            }
            else if (tag == "effects")
            {
                ProcessAuxiliaryEffects(messageObj);
            }
        }
    }

    /// <summary>
    /// Every outgoing message goes through this queue so that it is sent from Update in order.
    /// </summary>
    void PushMessage(string message)
    {
        sendMessageList.Add(message);
    }

    /// <summary>
    /// Answers the client's ready message with the desk settings and one member entry per seat; the
    /// first seat in the list is the local player and starts at cannon level 1000. It then sends
    /// npc_control.
    /// </summary>
    void ProcessEnter()
    {
        JSONObject enter = new JSONObject();
        enter.AddField("type", "game");
        enter.AddField("tag", "enter");
        JSONObject body= new JSONObject();
        enter.AddField("body", body);

        JSONObject deskInfo = new JSONObject();
        JSONObject memberInfos= new JSONObject(JSONObject.Type.ARRAY);
        body.AddField("deskinfo", deskInfo);
        body.AddField("memberinfos", memberInfos);


        deskInfo.AddField("max_bullet_multiple", 9900);
        deskInfo.AddField("min_bullet_multiple", 1000);
        deskInfo.AddField("level_type", 0);
        deskInfo.AddField("exchange_count", 10000);
        deskInfo.AddField("top_money", 1000000000);
        deskInfo.AddField("unit_money", 10000000);//默认单位
        deskInfo.AddField("init_money", 0);//默认初始换算金币数
        deskInfo.AddField("exchange_ratio_userscore", 1);//积分兑换比例
        //
        deskInfo.AddField("bomb_range_height", 400);
        deskInfo.AddField("bomb_range_width", 400);
        //
        int[] _positions;
        // Seats come from BYRoomServer's desk bits unless playerCount asks for that many shuffled
        // seats.
        if (playerCount <= 0)
        {
            _positions = getPostion();
        }
        else
        {
            _positions = RandomPostion(playerCount);
        }

        for (int i = 0; i < _positions.Length; i++)
        {
            int position = _positions[i];
            // Only index 0 is the local player, so the seat order chosen above decides which seat
            // is the player's.
            JSONObject memInfo = RandomMemInfo(position, i==0);
            memberInfos.Add(memInfo);
        }
        PushMessage(enter.ToString());
        npcControl();
    }
    //
    int[] getPostion()
    {
        // The low four bits of the desk value mark occupied seats and the next four mark the local
        // player's seat. With 0x25 the local seat is 1 (bit 5) and the others are 0 and 2, giving
        // 1, 0, 2; with no high bit set, -1 ends up first.
        int deskPosition = BYRoomServer.getDeskPosition();
        int deskOccupy = deskPosition >> 4;
        int testPosition = -1;
        List<int> lastPosition = new List<int>();
        // At the index that sets testPosition, the else branch is skipped, so the local seat is
        // not listed twice.
        for (int i = 0; i < 4; i++)
        {
            if (testPosition == -1 && (deskOccupy & (1 << i)) != 0)
            {
                testPosition = i;
            }
            else if ((deskPosition & (1 << i)) != 0)
            {
                lastPosition.Add(i);
            }
        }
        lastPosition.Insert(0, testPosition);
        return lastPosition.ToArray();
    }
    /// <summary>
    /// Returns a random ordering of the seats 0 to n-1.
    /// </summary>
    int[] RandomPostion(int nPositionCount)
    {
        int[] original = new int[nPositionCount];
        for (int i = 0; i < nPositionCount; i++)
        {
            original[i] = i;
        }

        List<int> rst = new List<int>();
        // Each step draws from the still unused front part and moves the last unused value into
        // the gap, so every seat appears exactly once: for n = 3, drawing 1 then 0 then 0 gives 1,
        // 0, 2.
        for (int i = 0; i < nPositionCount; i++)
        {
            int random = UnityEngine.Random.Range(0, nPositionCount - i);
            rst.Add(original[random]);
            original[random] = original[nPositionCount - 1 - i];
        }
        
        return rst.ToArray();
    }

    /// <summary>
    /// 随机炮筒倍率。
    /// 90%的概率出现1000~9000倍炮筒
    /// 10%的概率出现9900倍炮筒
    /// </summary>
    /// <returns></returns>
    int RandomCannonLevel()
    {
        // Range(0, 10) yields 0 to 9; 0 becomes 9900 (a 10% chance) and 1 to 9 become 1000 to
        // 9000.
        int nCannonLevel = UnityEngine.Random.Range(0, 10);
        if (nCannonLevel == 0)
        {
            nCannonLevel = 9900;
        }
        else
        {
            nCannonLevel *= 1000;
        }

        return nCannonLevel;
    }

    /// <summary>
    /// 随机炮筒类型
    /// </summary>
    /// <returns></returns>
    int RandomCannonType()
    {
        // When playerCount is 0 or below the value is 0, so only normal cannon types are returned;
        // otherwise about 5% of draws give a special type.
        float randomValue = playerCount<=0? 0:UnityEngine.Random.Range(0f, 1f);
        if (randomValue < 0.95f)
        {
            int low = UnityEngine.Random.Range(0, normalCannon.Length);
            return normalCannon[low];
        }
        else
        {
            int high = UnityEngine.Random.Range(0, specialCannon.Length);
            return specialCannon[high];
        }
    }

    /// <summary>
    /// 随机生成6位ID
    /// </summary>
    /// <returns></returns>
    int RandomUID()
    {
        int nUID;
        do
        {
            // The int range excludes its maximum, so ids run from 100000 to 999998, and ids
            // already in playersInfo are drawn again.
            nUID = UnityEngine.Random.Range(100000, 999999);
        }
        while (playersInfo.ContainsKey(nUID));
        return nUID;
    }

    /// <summary>
    /// Reuses the player already at this seat or creates one with a 10,000,000 starting score and a
    /// new uid. The cannon type is drawn again on each call and not stored on the player.
    /// </summary>
    JSONObject RandomMemInfo(int pos,bool isSelf)
    {
        PlayerInfo allpoints = null;
        Dictionary<int, PlayerInfo>.Enumerator iterator = playersInfo.GetEnumerator();
        while (iterator.MoveNext())
        {
            if (iterator.Current.Value.nPosition == pos)
            {
                allpoints = iterator.Current.Value;
                break;
            }
        }
        if (allpoints==null)
        {
            int nCannonLevel = isSelf?1000: RandomCannonLevel();
            int nUID = RandomUID();
            int nScore = 10000000;
            allpoints = new PlayerInfo(nUID, nScore, nCannonLevel, pos);
            playersInfo.Add(nUID, allpoints);
        }
        int cannonType = RandomCannonType();
        //
        if (isSelf)
        {
            // Records the seat's uid as the local user's, which the switch-cannon, effects and
            // crazy-bullet code compare against.
            ZentezaUser.Instance.uid = allpoints.nUID.ToString();
        }
        JSONObject memInfo = new JSONObject();
        memInfo.AddField("cannon_level", allpoints.nCannonLevel);
        memInfo.AddField("uid", allpoints.nUID);
        memInfo.AddField("money", 0);
        memInfo.AddField("bag_money", UnityEngine.Random.Range(10000, 99999));
        memInfo.AddField("into_money", UnityEngine.Random.Range(10000, 99999));
        memInfo.AddField("is_staff", 0);
        memInfo.AddField("client_address", "广东省深圳市");
        memInfo.AddField("winning", "43");
        memInfo.AddField("score", allpoints.nScore);//积分数量
        memInfo.AddField("vip_level", 0);
        memInfo.AddField("avatar_img", string.Empty);
        memInfo.AddField("lose_times", 139);
        memInfo.AddField("win_times", 108);
        memInfo.AddField("mobile_type", 0);
        memInfo.AddField("avatar_no", UnityEngine.Random.Range(1, 18));
        //
        JSONObject cannons = new JSONObject(JSONObject.Type.ARRAY);
        cannons.Add(1);
        memInfo.AddField("cannons", cannons);
        memInfo.AddField("nickname", "遗忘水晶");
        memInfo.AddField("active_point", 0);
        memInfo.AddField("level", 0);
        memInfo.AddField("cannon_type", cannonType);
        memInfo.AddField("exp", 42);
        memInfo.AddField("position", pos);
        memInfo.AddField("is_dummy", !isSelf);

        return memInfo;
    }

    /// <summary>
    /// Seats a new dummy player at a random free seat out of four and announces it with a come
    /// message.
    /// </summary>
    void comePlayer()
    {
        int[] players = new int[] { 0, 1, 2, 3 };
        List<int> empty = new List<int>(players);
        Dictionary<int, PlayerInfo>.Enumerator iterator = playersInfo.GetEnumerator();
        while (iterator.MoveNext())
        {
            PlayerInfo playerInfo= iterator.Current.Value;
            if (empty.Contains(playerInfo.nPosition))
            {
                empty.Remove(playerInfo.nPosition);
            }
        }
        // The list holds the free seats, so the draw is an index into that list and the next line
        // turns it into a seat number.
        int index = UnityEngine.Random.Range(0, empty.Count());
        index = empty[index];

        JSONObject come = new JSONObject();
        come.AddField("type", "game");
        come.AddField("tag", "come");
        JSONObject body = new JSONObject();
        come.AddField("body", body);

        JSONObject memInfo =RandomMemInfo(index, false);

        body.AddField("memberinfo", memInfo);
        PushMessage(come.ToString());
    }

    /// <summary>
    /// Forgets the player and tells the client which uid left.
    /// </summary>
    void leavePlayer(int uid)
    {
        playersInfo.Remove(uid);
        JSONObject come = new JSONObject();
        come.AddField("type", "game");
        come.AddField("tag", "leave");
        come.AddField("body", uid);
        PushMessage(come.ToString());
    }

    /// <summary>
    /// Starts one path from the solo table, or from the array table when pathtype is -1: it
    /// registers a PathMap with a new instance id, adds one fish per entry of the path's fish list
    /// with a fresh id and a rate, and sends newfish. It returns null after logging when the path
    /// id is unknown.
    /// </summary>
    PathMap newFish(int pathtype, int pathid)
    {
        PathInfo pathInfo;
        Dictionary<int, PathInfo> targetPath = pathtype == -1 ? fishArrayPaths : infoPaths;
        if (!targetPath.TryGetValue(pathid, out pathInfo))
        {
            Debuger.LogError("can not find path id=" + pathid);
            return null;
        }
        string[] parts = pathInfo.szFishId.Split(',');
        string arrayFishID = string.Empty;
        //
        pathID++;
        PathMap pathMap = new PathMap();
        // Array paths also go into mapPath; Update removes them when fishArrayTime returns to 0,
        // and solo path expiry does not run before then.
        mapPath.Add(pathID, pathMap);
        pathMap.liftTime = pathInfo.liftTime;
        pathMap.fishtype = pathInfo.fishType;
        pathMap.pathid = pathid;
        pathMap.id = pathID;
        for (int i = 0; i < parts.Length; i++)
        {
            s_nFishID++;
            int fishID = 0;
            int.TryParse(parts[i],out fishID);
            FishInfo fishInfo = FishDefine.getFishInfo(fishID);
            int randomRate = 0;
            // A fixed rate is used as it stands; a rate written "a~b" is drawn inclusively, so
            // "20~30" gives 20 to 30 because of the +1 on the exclusive upper bound.
            if (!int.TryParse(fishInfo.rate,out randomRate)) {
                string[] rates = fishInfo.rate.Split('~');
                int start = 0;
                int end = 0;
                if (rates.Length > 0)
                {
                    int.TryParse(rates[0], out start);
                }
                if (rates.Length > 1)
                {
                    int.TryParse(rates[1], out end);
                }
                randomRate = UnityEngine.Random.Range(start, end + 1);
            }
            // Every fish in the path gets the path's lifetime, and its uid and cannon level stay 0
            // until a bomb hit sets them.
            AddFishToList(s_nFishID, fishID, randomRate, 0, 0, pathInfo.liftTime);
            arrayFishID += s_nFishID;
            if (i != parts.Length - 1)
            {
                arrayFishID += ",";
            }
        }

        //
        // The client reads [ids, path id, theme] for a solo path and [ids, -1, array id] for an array.
        string fishData = "{ \"type\":\"fish\", \"tag\":\"newfish\", \"body\":[[" + arrayFishID + "], " + (pathtype == -1 ? pathtype + "," + pathid : pathid + "," + pathtype) + "] }";
        PushMessage(fishData);
        return pathMap;
    }

    /// <summary>
    /// Sends npc_control with body 1 right after the enter message.
    /// </summary>
    void npcControl()
    {
        JSONObject npccontorl = new JSONObject();
        npccontorl.AddField("type", "fish");
        npccontorl.AddField("tag", "npc_control");
        npccontorl.AddField("body", 1);
        PushMessage(npccontorl.ToString());
    }
    /// <summary>
    /// Echoes the client's effect type and three values back with the local uid in front.
    /// </summary>
    void ProcessAuxiliaryEffects(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int type = (int)body[0].n;
        int val1 = (int)body[1].n;
        int val2 = (int)body[2].n;
        int val3 = (int)body[3].n;
        //
        JSONObject effects = new JSONObject();
        effects.AddField("type", "fish");
        effects.AddField("tag", "effects");
        body = new JSONObject(JSONObject.Type.ARRAY);
        effects.AddField("body", body);
        int uid = 0;
        // A uid that does not parse sends 0 as the uid.
        int.TryParse(ZentezaUser.Instance.uid, out uid);
        body.Add(uid);
        body.Add(type);
        body.Add(val1);
        body.Add(val2);
        body.Add(val3);
        PushMessage(effects.ToString());
    }

    void ProcessShootMessage(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int gunID = (int)body[1].n;
        int type = (int)body[2].n;
        float angle = body[3].f;
        float x=body[4].f;
        int gunLevel = (int)body[5].n;
        int id = (int)body[6].n;
        //
        int consume = gunLevel;
        // A normal shot costs its level once; the special branch below overrides the level and the
        // cost.
        BYRoomServer.BetInType betInType = BYRoomServer.BetInType.Fish;
        PlayerInfo playerInfo;
        if (playersInfo.TryGetValue(uid,out playerInfo))
        {
            // Special cannons always fire at 9900 and cost nine times that (89100 per shot), add
            // nine special shots for ProcessHitRate to spend, and count as three shots for stage
            // progress.
            if (Array.Exists(specialCannon, cannontype=>cannontype== type))
            {
                gunLevel = 9900;
                consume = gunLevel * 9;
                betInType = BYRoomServer.BetInType.Special;
                playerInfo.nSpecialCount += 9;
                playerInfo.nShootCount += 3;
            }
            else {
                playerInfo.nShootCount += 1;
            }
            bulletID++;
            PlayerInfo.CannonCrazy cannonCrazy=playerInfo.getCrazyInfo(type);
            // During crazy mode nCrazyID is set, so shots add no energy, leave the stored cannon
            // level alone and cost nothing.
            if (playerInfo.nCrazyID <= 0)
            {
                float increase=1f;
                CannonInfo cannon;
                if (mapCannonInfo.TryGetValue(type,out cannon))
                {
                    increase = cannon.getCrazyValue();
                }
                cannonCrazy.setCrazyValue(gunLevel, increase);
                playerInfo.nCannonLevel = gunLevel;
                playerInfo.betOut(consume, betInType);
            }

            BulletInfo bullet = new BulletInfo();
            bullet.uid = uid;
            bullet.bulletRate = gunLevel;
            bullet.bulletType = type;
            // A normal bullet lives 20 s; if no hit message arrives in that time, Update drops it.
            bullet.liftTime = 20;
            bullet.isCrazy = false;
            bullet.bulletid = bulletID;
            mapBulletInfo.Add(bulletID, bullet);
            JSONObject shoot = new JSONObject();
            shoot.AddField("type", "fish");
            shoot.AddField("tag", "shoot");
            body = new JSONObject(JSONObject.Type.ARRAY);
            shoot.AddField("body", body);
            body.Add(bulletID);
            body.Add(uid);
            body.Add(gunID);
            body.Add(type);
            body.Add(angle);
            body.Add(x);
            body.Add(gunLevel);
            body.Add(id);
            body.Add(0);
            // The reply carries the energy after this shot so the client can show the bar.
            body.Add(cannonCrazy.nowEnergy);
            body.Add(cannonCrazy.needEnergy);
            // No crystals here: crystal type -1 and count 0 (the client reads items 11 and 12).
            body.Add(-1);
            body.Add(0);
            PushMessage(shoot.ToString());

        }

    }

    /// <summary>
    /// Handles the client's report of a bomb blast: the bomb fish must still be registered and
    /// carry the uid and level set by SendBombFish. A king or type 49 bomb kills every listed live
    /// fish; other bombs roll each fish at double rate. Victims pay fish rate times the bomb's
    /// level.
    /// </summary>
    void ProcessCatchsweep(JSONObject messageObj)
    {
        List<FishesInfo> hitFishes = new List<FishesInfo>();
        //
        JSONObject body = messageObj["body"];
        int id = (int)body[0].n;
        int fishid = (int)body[1].n;
        List<JSONObject> overFishs = body[2].list;

        //
        FishesInfo boomFishes;
        // An unknown or already removed bomb id is ignored with a warning, so each bomb can be
        // resolved once.
        if (!mapFishInfo.TryGetValue(fishid, out boomFishes))
        {
            Debuger.LogWarning("can not find bomb fish id = " + fishid);
            return;
        }
        BYRoomServer.FishDieRecord fishDieRecord= BYRoomServer.getFishDieRecord(boomFishes.nFishType);
        RemoveFishInList(fishid);
        PlayerInfo playerInfo;
        if (!playersInfo.TryGetValue(boomFishes.uid, out playerInfo))
        {
            Debuger.LogError("can not find player="+ boomFishes.uid);
            return;
        }
        // King and type 49 bombs skip the kill roll entirely.
        bool isKing = Array.Exists(_fish_king, i => i == boomFishes.nFishType)||boomFishes.nFishType==49;
        for (int i = 0; i < overFishs.Count; i++)
        {
            int fishType = (int)overFishs[i].n;
            FishesInfo overFish;
            if (mapFishInfo.TryGetValue(fishType, out overFish))
            {
                // The extra argument doubles the fish's kill probability inside isFishDead.
                if (isKing ||isFishDead(playerInfo.nCurrentGrade, overFish.nFishType,2))
                {
                    hitFishes.Add(overFish);
                }
            }
            else
            {
                Debuger.LogWarning("can not find fish id=" + fishType);
            }
        }
        // The level recorded by SendBombFish, so payouts follow the bullet that triggered the
        // bomb, not the player's current cannon.
        int nCannonLevel = boomFishes.nCannonLevel;
        if (hitFishes.Count > 0)
        {
            int nPayout = 0;
            JSONObject catchsweepresult = new JSONObject();
            catchsweepresult.AddField("type", "fish");
            catchsweepresult.AddField("tag", "catchsweepresult");
            body = new JSONObject();
            catchsweepresult.AddField("body", body);
            body.Add(boomFishes.uid);
            body.Add(fishid);

            JSONObject verifiedFishs =new JSONObject(JSONObject.Type.ARRAY);
            body.Add(verifiedFishs);
            for (int i = 0; i < hitFishes.Count; i++)
            {
                JSONObject fish = new JSONObject(JSONObject.Type.ARRAY);
                FishesInfo fishesInfo = hitFishes[i];
                if (fishesInfo.nFishType == 43)
                {
                    locktime = 10;
                }
                // A rate 5 fish caught by a level 1000 bomb pays 5000.
                int nScore = fishesInfo.nFishRate * nCannonLevel;
                nPayout += nScore;
                fish.Add(fishesInfo.nID);
                fish.Add(nScore);
                verifiedFishs.Add(fish);
                RemoveFishInList(fishesInfo.nID);
                BYRoomServer.FishDieRecord fishDieRecord2 = BYRoomServer.getFishDieRecord(fishesInfo.nFishType);
                fishDieRecord2.nDieCount++;
                // The whole blast payout is added to the bomb fish's record, while each victim's
                // own record counts the death.
                fishDieRecord.nBetIn += nScore;
            }
            playerInfo.betIn(nPayout, BYRoomServer.BetInType.Fish);
            body.AddField("score", playerInfo.nScore);
            PushMessage(catchsweepresult.ToString());
        }
    }

    /// <summary>
    /// Switches cannons only for the local user's uid; the reply and energy update go out through
    /// SwitchCannon.
    /// </summary>
    void ProcessSwitchCannon(JSONObject messageObj)
    {
        List<JSONObject> body = messageObj["body"].list;
        int nCannonType = (int)body[0].n;
        int nCannonLevel = (int)body[1].n;
        //
        int uid;
        // If the stored uid does not parse, the request is dropped.
        if (int.TryParse(ZentezaUser.Instance.uid, out uid))
        {
            SwitchCannon(uid, nCannonLevel, nCannonType);
        }
    }


    /// <summary>
    /// A fish counts as a bomb if its type is in the bomb list, the king list or the boss list.
    /// </summary>
    bool isBombFish(int nFishType)
    {

       if( Array.IndexOf( _fish_boom_fish, nFishType)!=-1)
        {
            return true;
        }

       if( Array.IndexOf( _fish_king, nFishType)!=-1)
        {
            return true;
        }

       if( Array.IndexOf( _fish_boss, nFishType)!=-1)
       {
        return true;
       }

       return false;
    }
    /// <summary>
    /// Pays for the bomb fish itself at once, records on it the bullet's level and the player, and
    /// sends catchsweep so that the client reports the fish caught in the blast, which
    /// ProcessCatchsweep then pays.
    /// </summary>
    void SendBombFish(PlayerInfo playerInfo,BulletInfo bulletInfo,FishesInfo fishes,bool isCrazy)
    {
        // These two fields are what ProcessCatchsweep later uses to find the player and the level
        // for the blast payout.
        fishes.nCannonLevel = bulletInfo.bulletRate;
        fishes.uid = playerInfo.nUID;
        JSONObject catchsweepresult = new JSONObject();
        catchsweepresult.AddField("type", "fish");
        catchsweepresult.AddField("tag", "catchsweep");
        JSONObject body = new JSONObject();
        catchsweepresult.AddField("body", body);

        body.AddField("uid", playerInfo.nUID);
        JSONObject fishid = new JSONObject(JSONObject.Type.ARRAY);
        body.AddField("fishid", fishid);

        // The bomb fish pays rate times bullet level, like any other catch.
        int nScore = fishes.nFishRate * bulletInfo.bulletRate;
        fishid.Add(fishes.nID);
        fishid.Add(nScore);
        BYRoomServer.BetInType betInType;
        if (isCrazy)
        {
            betInType = BYRoomServer.BetInType.Crazy;
        }else if(Array.Exists(specialCannon, cannon => cannon == bulletInfo.bulletType))
        {
            betInType = BYRoomServer.BetInType.Special;
        }
        else
        {
            betInType = BYRoomServer.BetInType.Fish;
        }
        // The bet type follows the bullet: crazy first, then special cannon types, otherwise a
        // normal catch.
        playerInfo.betIn(nScore, betInType);
        body.AddField("score", playerInfo.nScore);
        PushMessage(catchsweepresult.ToString());
    }

    /// <summary>
    /// Gives a dummy player a random new cannon three seconds after its crazy mode ends.
    /// </summary>
    IEnumerator waitSwitchCannon(int uid)
    {
        yield return new WaitForSeconds(3);

        int nCannonLevel = RandomCannonLevel();

        int nCannonType = RandomCannonType();

        SwitchCannon(uid, nCannonLevel, nCannonType);
    }

    /// <summary>
    /// Stores the new level when the player exists, but sends the switch_cannon message and the
    /// energy update in either case.
    /// </summary>
    void SwitchCannon(int uid, int nCannonLevel,int nCannonType)
    {
        PlayerInfo playerInfo;
        if (playersInfo.TryGetValue(uid,out playerInfo))
        {
            playerInfo.nCannonLevel = nCannonLevel;
        }
        JSONObject switchcannon = new JSONObject();
        switchcannon.AddField("type", "fish");
        switchcannon.AddField("tag", "switch_cannon");
        JSONObject body= new JSONObject(JSONObject.Type.ARRAY);
        switchcannon.AddField("body", body);

        body.Add(uid);
        
        body.Add(nCannonLevel);
        body.Add(nCannonType);

        PushMessage(switchcannon.ToString());
        energy(uid, nCannonLevel, nCannonType);
    }

    /// <summary>
    /// Rescales the player's energy for the cannon type to the new level and sends the new and
    /// needed values; an unknown uid is logged and nothing is sent.
    /// </summary>
    void energy(int uid, int nCannonLevel,int nCannonType)
    {

        PlayerInfo playerInfo;
        if (!playersInfo.TryGetValue(uid, out playerInfo))
        {
            Debuger.LogError("can not find player id=" + uid);
            return;
        }
        PlayerInfo.CannonCrazy cannonCrazy= playerInfo.getCrazyInfo(nCannonType);
        // An increase of 0 applies only the level rescale, so 300 energy at level 1000 becomes 100
        // after switching to 3000.
        cannonCrazy.setCrazyValue(nCannonLevel, 0);
        JSONObject fishcrazyinfo = new JSONObject();
        fishcrazyinfo.AddField("type", "fish");
        fishcrazyinfo.AddField("tag", "energy");
        JSONObject body = new JSONObject(JSONObject.Type.ARRAY);
        fishcrazyinfo.AddField("body", body);
        body.Add(uid);
        body.Add(nCannonType);
        body.Add(cannonCrazy.nowEnergy);
        body.Add(cannonCrazy.needEnergy);
        PushMessage(fishcrazyinfo.ToString());
    }

    /// <summary>
    /// Tells the client that the lock started by catching type 43 has ended.
    /// </summary>
    void locktimeout()
    {
        JSONObject lockTimeout = new JSONObject();
        lockTimeout.AddField("type", "fish");
        lockTimeout.AddField("tag", "locktimeout");

        PushMessage(lockTimeout.ToString());
    }

    /// <summary>
    /// Starts crazy mode when the player's energy for this cannon type is full: a crazy bullet with
    /// a 10 s lifetime is registered, its id is stored in nCrazyID, and a crazy message is sent.
    /// Without full energy nothing is sent.
    /// </summary>
    void ProcessCrazy(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int type = (int)body[1].n;
        //
        PlayerInfo playerInfo;
        if (playersInfo.TryGetValue(uid,out playerInfo))
        {
            // Every request is counted in the room record, even one that fails for lack of energy.
            BYRoomServer.increaseCrazyCount();
            PlayerInfo.CannonCrazy cannonCrazy = playerInfo.getCrazyInfo(type);
            if (cannonCrazy.tryEnableCrazyValue())
            {
                bulletID++;
                playerInfo.nCrazyID = bulletID;
                BulletInfo bullet = new BulletInfo();
                bullet.uid = uid;
                bullet.bulletRate = playerInfo.nCannonLevel;
                bullet.bulletType = type;
                // Ten seconds matches the duration sent to the client; Update then clears nCrazyID
                // when the bullet expires.
                bullet.liftTime = 10;
                bullet.isCrazy = true;
                mapBulletInfo.Add(bulletID, bullet);
                JSONObject fishcrazyinfo = new JSONObject();
                fishcrazyinfo.AddField("type", "fish");
                fishcrazyinfo.AddField("tag", "crazy");
                body = new JSONObject(JSONObject.Type.ARRAY);
                fishcrazyinfo.AddField("body", body);
                body.Add(bulletID);
                body.Add(uid);
                body.Add(type);
                body.Add(10f);

                PushMessage(fishcrazyinfo.ToString());
            }

        }


    }

    /// <summary>
    /// Resolves hits by a crazy bullet. The bullet stays registered, so it can score repeatedly
    /// until it expires; unknown or non-crazy bullets are ignored without a log.
    /// </summary>
    void ProcessCrazyHit(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int bulletid = (int)body[1].n;
        List<JSONObject> hitfish = body[2].list;

        BulletInfo bullet;
        if (!mapBulletInfo.TryGetValue(bulletid, out bullet))
        {
            return;
        }
        if (!bullet.isCrazy)
        {
            return;
        }

        PlayerInfo playerInfo;
        if (!playersInfo.TryGetValue(bullet.uid, out playerInfo))
        {
            Debuger.LogError("can not find player=" + bullet.uid);
        }
        else
        {
            ProcessHitRate(hitfish, bullet, playerInfo,true);
        }
    }

    /// <summary>
    /// Resolves a normal bullet's hit list once: the bullet is removed before the kill rolls, so a
    /// second report with the same id only logs an error.
    /// </summary>
    void ProcessHit(JSONObject messageObj)
    {
        //

        JSONObject body = messageObj["body"];
        int bulletid = (int)body[0].n;
        List<JSONObject> hitfish = body[1].list;
        BulletInfo bullet;
        if (!mapBulletInfo.TryGetValue(bulletid, out bullet))
        {
            Debuger.LogError("can not find bulletID=" + bulletid);
            return;
        }

        PlayerInfo playerInfo;
        if (!playersInfo.TryGetValue(bullet.uid, out playerInfo))
        {
            Debuger.LogError("can not find player=" + bullet.uid);
        }
        else
        {
            mapBulletInfo.Remove(bulletid);
            ProcessHitRate(hitfish, bullet, playerInfo, false);
        }
    }

    /// <summary>
    /// Rolls kills for the fish a bullet touched and pays the ones that die in one explode message.
    /// Special cannons spend special shots per fish; normal cannons share one bullet's odds among
    /// up to three fish. Bomb types are paid through SendBombFish instead.
    /// </summary>
    void ProcessHitRate(List<JSONObject> fishesID,BulletInfo bulletInfo, PlayerInfo playerInfo, bool isCrazy)
    {
        if (fishesID.Count <= 0)
        {
            return;
        }

        List<FishesInfo> hitFishes = new List<FishesInfo>();
        bool isSpecialFishes = false;
        // Special cannons sort the live fish by rate ascending, so cheap fish use up the special
        // shots first; fish of equal rate keep their report order.
        if (Array.Exists(specialCannon, cannon=>cannon==bulletInfo.bulletType))
        {
            isSpecialFishes = true;
            List<FishesInfo> lstSortedFish = new List<FishesInfo>();
            
            for (int i = 0; i < fishesID.Count; i++)
            {
                int nFishID = (int)fishesID[i].n;

                FishesInfo fishesInfo ;
                if (mapFishInfo.TryGetValue(nFishID,out fishesInfo))
                {
                    int index = 0;
                    // The strict comparison places a fish after others of equal rate, which keeps
                    // the sort stable.
                    for (; index < lstSortedFish.Count; index++)
                    {
                        if (lstSortedFish[index].nFishRate > fishesInfo.nFishRate)
                        {
                            break;
                        }
                    }
                    lstSortedFish.Insert(index, fishesInfo);
                }
            }
            
            CannonInfo cannonCountInfo = getSpecialCannonCount(bulletInfo.bulletType);
            // Stops once the player's special shots run out, so later, higher-rate fish may get no
            // roll at all.
            for (int i = 0; i < lstSortedFish.Count && playerInfo.nSpecialCount>0; i++)
            {
                FishesInfo fishesInfo = lstSortedFish[i];
                int gunCount=0;
                // The budget depends on fish rate: up to 3 uses rate3, 4 to 9 uses rate9, above 9
                // uses rate10; with the defaults a rate 5 fish gets three rolls.
                if (fishesInfo.nFishRate <= 3)
                {
                    gunCount = cannonCountInfo.rate3;
                }else if (fishesInfo.nFishRate <= 9)
                {
                    gunCount = cannonCountInfo.rate9;
                }else
                {
                    gunCount = cannonCountInfo.rate10;
                }
                BYRoomServer.FishDieRecord fishDieRecord = BYRoomServer.getFishDieRecord(fishesInfo.nFishType);
                bool fishDead = false;
                // Each roll spends one special shot and records one bullet level of bet out for
                // the fish, stopping at the first kill.
                while (!fishDead && gunCount > 0 && playerInfo.nSpecialCount>0)
                {
                    fishDead = isFishDead(playerInfo.nCurrentGrade, fishesInfo.nFishType);
                    gunCount--;
                    playerInfo.nSpecialCount--;
                    fishDieRecord.nBetOut += bulletInfo.bulletRate;
                }
                if (fishDead)
                {
                    fishDieRecord.nDieCount++;
                    fishDieRecord.nBetIn += fishesInfo.nFishRate * bulletInfo.bulletRate;
                    // Bomb types pay immediately and start a catchsweep; other kills wait for the
                    // shared explode reply.
                    if (isBombFish(fishesInfo.nFishType))
                    {
                        SendBombFish(playerInfo, bulletInfo, fishesInfo, isCrazy);
                    }
                    else
                    {
                        hitFishes.Add(fishesInfo);
                    }
                }
            }
        }
        else
        {
            int hitFishCount = 0;
            // Range(1, 4) yields 1 to 3, the most live fish this bullet can touch; ids not in the
            // registry are skipped and do not count.
            int randomCount = UnityEngine.Random.Range(1, 4);
            List<FishesInfo> randomFishes = new List<FishesInfo>();
            for (int i = 0; i < fishesID.Count && hitFishCount < randomCount; i++)
            {
                int nFishID = (int)fishesID[i].n;

                FishesInfo fishesInfo;
                if (mapFishInfo.TryGetValue(nFishID, out fishesInfo))
                {
                    randomFishes.Add(fishesInfo);
                    hitFishCount++;
                    // Bullet type 4 freezes every fish it touches for 2 seconds, whether it dies
                    // or not.
                    if (bulletInfo.bulletType==4)
                    {
                        fishesInfo.frozenTime = 2;
                    }
                }
            }
            // A bullet whose list held no live fish banks its rate as loss for later bullets.
            if (randomFishes.Count<=0)
            {
                playerInfo.nLossBetOut += (int)bulletInfo.bulletRate;
            }
            else {
                float nRate = 1;
                // When the banked loss covers this bullet, it is used up and every share's kill
                // chance is doubled.
                if (playerInfo.nLossBetOut >= bulletInfo.bulletRate)
                {
                    playerInfo.nLossBetOut -= (int)bulletInfo.bulletRate;
                    nRate = 2;
                }
                for (int i = 0; i < randomFishes.Count; i++)
                {
                    // The first fish gets 1 - 0.25 * (n - 1) and each other fish 0.25: with three
                    // fish the shares are 0.5, 0.25 and 0.25, adding up to 1.
                    float _nRate = i == 0 ? 1 - (randomFishes.Count - 1) * 0.25f : 0.25f;
                    _nRate *= nRate;
                    FishesInfo fishesInfo = randomFishes[i];
                    BYRoomServer.FishDieRecord fishDieRecord = BYRoomServer.getFishDieRecord(fishesInfo.nFishType);
                    // Each fish's record counts its share of the bullet as bet out, truncated to
                    // an int.
                    fishDieRecord.nBetOut += (int)(_nRate * bulletInfo.bulletRate);
                    if (isFishDead(playerInfo.nCurrentGrade, fishesInfo.nFishType, _nRate))
                    {
                        fishDieRecord.nDieCount++;
                        fishDieRecord.nBetIn += fishesInfo.nFishRate * bulletInfo.bulletRate;
                        if (isBombFish(fishesInfo.nFishType))
                        {
                            SendBombFish(playerInfo, bulletInfo, fishesInfo, isCrazy);
                        }
                        else
                        {
                            hitFishes.Add(fishesInfo);
                        }
                    }
                }
            }
        }
        // Each non-bomb kill pays rate times bullet level and is removed from the registry; the
        // summed payout is credited once and the new score is sent.
        if (hitFishes.Count > 0)
        {
            int nPayout = 0;
            JSONObject explode = new JSONObject();
            explode.AddField("type", "fish");
            explode.AddField("tag", "explode");

            JSONObject body = new JSONObject();
            explode.AddField("body", body);
            body.AddField("uid", bulletInfo.uid);

            JSONObject fishes = new JSONObject(JSONObject.Type.ARRAY);
            body.AddField("fish", fishes);
            for (int i = 0; i < hitFishes.Count; i++)
            {
                JSONObject fish = new JSONObject(JSONObject.Type.ARRAY);
                FishesInfo fishesInfo = hitFishes[i];
                // Catching type 43 starts a 10 second lock that pauses Update's path, array and
                // fish timers.
                if (fishesInfo.nFishType == 43)
                {
                    locktime = 10;
                }
                int nScore = fishesInfo.nFishRate * bulletInfo.bulletRate;
                nPayout += nScore;
                fish.Add(fishesInfo.nID);
                fish.Add(nScore);
                fishes.Add(fish);
                RemoveFishInList(fishesInfo.nID);
            }
            // Crazy takes priority over the special cannon type when choosing the bet type for the
            // payout.
            BYRoomServer.BetInType betInType;
            if (isCrazy)
            {
                betInType = BYRoomServer.BetInType.Crazy;
            }else if (isSpecialFishes)
            {
                betInType = BYRoomServer.BetInType.Special;
            }
            else
            {
                betInType = BYRoomServer.BetInType.Fish;
            }
            playerInfo.betIn(nPayout, betInType);
            body.AddField("score", playerInfo.nScore);
            PushMessage(explode.ToString());
        }
    }
}
