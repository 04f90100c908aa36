/*
 * Runs one fish-shooting table on the client. It receives JSON messages from a transport chosen in
 * Start: a WindowsProcess on PC, a local BYServer offline, or the game socket otherwise.
 * SocketReceiveMessage routes each message by its "tag" through ProcesserMap to a Process*
 * handler. Handlers update the players in mPlayers, the fish in FishList and mFishes, the pending
 * bullets in bulletList, and the effects and UI panels. Outgoing requests are built as JSON
 * strings and sent through DoSendPackage. ProcessEnter has to run before the other handlers,
 * because it names each seat's GameObject after its uid, and PlayerWithId finds players by that
 * name.
 */
using DG.Tweening;
using Altelix.Debuger;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The overrides of the Game base class (SocketReady, SocketReceiveMessage, SocketDisconnect,
/// OnClickBack) tie this table to the connection life cycle. Everything else is driven by the
/// handlers registered in ProcesserRegister.
/// </summary>
public class BYMaster : Game
{
    /// <summary>
    /// Used twice: as the starting value of countDown when State is set to Stop, and as the number
    /// of seconds ShowTimeAlert counts down before leaving the table.
    /// </summary>
    private const int LeaveTimeOut = 30;     // 30秒内没有发射子弹，就离开  
    /// <summary>
    /// Hit drops a Server_Bullet from bulletList once lClientTime has moved more than this many
    /// seconds past the time AddBullet stamped on it. The check runs only when Hit runs, so an
    /// expired bullet can stay in the list until the next shoot message arrives.
    /// </summary>
    private const float BulletTimeOut = 10f;   // 10秒内没有接到表示子弹碰到了鱼的提示，就销毁  

    /// <summary>
    /// 服务器的子弹
    /// </summary>
    public List<Server_Bullet> bulletList;
    /// <summary>
    /// Panel for the local player. ProcessEnter fills it with that player's info and the desk's
    /// bullet multiple range, and ProcessSwitchCannon keeps its current multiple in step with the
    /// server.
    /// </summary>
    public Self self;

    /// <summary>
    /// 游戏摄像机
    /// </summary>
    private Camera mCamera;
    /// <summary>
    /// UI摄像机
    /// </summary>
    private Camera uCamera;

    /// <summary>
    /// pause心跳
    /// </summary>
    private int pauseCount;

    /// <summary>
    /// 自己，其他玩家、机器人的对象
    /// </summary>
    public GameObject[] mPlayers;

    /// <summary>
    /// 金币产出初始位置
    /// </summary>
    private Vector3 mWordPosition;

    /// <summary>
    /// 金币层
    /// </summary>
    public Transform vCoin;

    /// <summary>
    /// 金币预设体
    /// </summary>
    private GameObject kCoinPrefab;



    /// <summary>
    /// 进入动画提示
    /// </summary>
    public GameObject kAlertEnter;

    /// <summary>
    /// 时间不足动画提示
    /// </summary>
    public GameObject kAlertTime;

    /// <summary>
    /// 余额不足动画提示
    /// </summary>
    public GameObject kAlertMoney;

    /// <summary>
    /// 客户端原子时钟  
    /// </summary>
    private float LClientAtomicTime;
    /// <summary>
    /// 游戏开始后，客户端原子时钟自增长  
    /// </summary>
    private float lClientTime;

    /// <summary>
    /// 最后发射子弹成功的间隔时间，如果超出一定的时间，就会自动销毁  
    /// </summary>
    private float lFireSucessInterval;

    /// <summary>
    /// 最后收到消息的时间
    /// </summary>
    private float lDontReceiveTime;

    /// <summary>
    /// 兑换比例  
    /// </summary>
    [HideInInspector]
    public int exchange_count;

    /// <summary>
    /// 界面金币变动提示  
    /// </summary>
    [HideInInspector]
    public UILabel ShowUpOrDown;

    /// <summary>
    /// 三叉戟控制面板
    /// </summary>
    private GameObject panel_Ice;
    /// <summary>
    /// Prefab that OpenIcePanel spawns from the object pool at the world origin, just before the
    /// ice panel is shown.
    /// </summary>
    public GameObject effectIce;


    /// <summary>
    /// Has one child per seat, named by player.playerIndex. SpecialFish puts the winning cup of
    /// each player under that player's child.
    /// </summary>
    public Transform vCup;
    private GameObject cupPrefab;
    /// <summary>
    /// Effect spawned in SpecialFish at the dead fish's position, projected to 10 units in front of
    /// the camera, whenever the fish has a winning value.
    /// </summary>
    private GameObject mDieExplode;

    /// <summary>
    /// Floating score prefab. SpawnCoin places it over a dead fish, and the task-award variant
    /// places it at a fixed point.
    /// </summary>
    private GameObject scorePrefab;

    /// <summary>
    /// Pooled effect that the list-based boomEffect spawns at the exploding fish before chaining to
    /// other fish.
    /// </summary>
    private GameObject boomEffPrefab;

    /// <summary>
    /// Number fonts for score labels. Own kills use font1, or font2 when the fish's coinNumberType
    /// is above 0. Other players' kills use font3. The task award also uses font1.
    /// </summary>
    private UIFont font1;
    private UIFont font2;
    private UIFont font3;

    /// <summary>
    /// Template that AddFishToScren spawns at (-4, 0, -20) when a newfish message carries path type
    /// -1. The spawned copy gets a back reference to this object.
    /// </summary>
    public CutWave cutWave;

    /// <summary>
    /// Created on first use from Panel_shoalTip and parented to the match UI. It is reused
    /// afterwards, and each wave shows it again and replays its tween.
    /// </summary>
    private GameObject shoalTip;
    /// <summary>
    /// Created on first use by _rageCountDown, and only for the local player's crazy mode.
    /// </summary>
    private GameObject crazyCountDown;

    /// <summary>
    /// Crazy-mode background. SetCrazyEffectActive shows and hides it.
    /// </summary>
    public GameObject effect_crazyBg;


    /// <summary>
    /// Map instance created by SpawnScene in ProcessEnter. SceneLighting walks its renderers, so it
    /// must exist before any crazy mode starts for the local player.
    /// </summary>
    private GameObject _currentScene;
    private GameObject _nextScene;
    /// <summary>
    /// A value of 0 is replaced with 13 in ProcessEnter before the map is loaded.
    /// </summary>
    private int sceneNo;//场景编号；

    /// <summary>
    /// 公告面板
    /// </summary>
    public GameObject notice;

    /// <summary>
    /// 公告label
    /// </summary>
    public UILabel noticeLabel;
    /// <summary>
    /// 公告滚动tween
    /// </summary>
    public TweenPosition noticeTweenP;

    /// <summary>
    /// Queue of bulletin texts. The head is the text on screen. tpOnFinished removes it, then shows
    /// the next one or slides the panel away.
    /// </summary>
    private List<string> noticeList = new List<string>();

    public static float FishPauseDuration;
    
    /// <summary>
    /// Money per unit from the desk info. A negative value on the wire is a fraction: -4 becomes
    /// 1/4 = 0.25, while 4 stays 4.
    /// </summary>
    [HideInInspector]
    public float mUnitMoney = 0;

    /// <summary>
    /// 鱼阵的游戏对象数组
    /// </summary>
    private List<GameObject> mFishes = new List<GameObject>();

    /// <summary>
    /// Maps uid to seat index. ProcessEnter and ProcessCome add entries; ProcessLeave removes them,
    /// even when no player object matches.
    /// </summary>
    public Dictionary<string, int> playerSeatIndex;

    /// <summary>
    /// Fish registered through AddFish; each one removes itself when its OnDead fires. FishWithId
    /// and FishWithNearTouch also drop destroyed entries they run into.
    /// </summary>
    public List<Game_Fish> FishList;

    /// <summary>
    /// Capped through AddBullet: once it holds more than 40 entries, the oldest bullet is asked to
    /// recycle before a new one is added.
    /// </summary>
    public List<Game_Bullet> BulletList;

    /// <summary>
    /// Seconds left on the current task, set by ProcessNewTask. Update counts it down and shows the
    /// whole seconds while it is above 0.
    /// </summary>
    private float _taskFinishTime;

    /// <summary>
    /// Number of players currently in crazy mode. It goes up for each crazy message that is
    /// accepted, and down when a player leaves while their cannon is still crazy.
    /// </summary>
    private int _crazyCount = 0;
    /// <summary>
    /// Length of the local player's crazy mode. _rageCountDown divides by it each frame, and a
    /// newer crazy message overwrites it.
    /// </summary>
    private float _crazyDuration;

    /// <summary>
    /// Maps the client path type of a newfish message to the suffix of a scene path set. For
    /// example, type 15 loads "Solo1". For a key not listed here, TryGetValue leaves the suffix
    /// null, so the name becomes just "Solo" unless Global.Test forces "1".
    /// </summary>
    private Dictionary<int, string> pathTypeMap = new Dictionary<int, string>()
    {
        { 13,"6"},
        { 15,"1"},
        { 16,"2"},
        { 17,"3"},
        { 18,"4"},
        { 19,"5"},
        { 20,"8"},
        { 6,"6"},
        { 7,"6"},
        { 0,"0"},
    };


    /// <summary>
    /// Source of ClientID for fired bullets. SendFire uses it and then increments it. Because it is
    /// static, the numbering goes on across table instances within the same process.
    /// </summary>
    private static int fireBulletNumber = 1;

    private UI_Match uiMatch;
    private GameObject dropPrefab;
    public GameObject dropParent;

    private GameObject fishSound;

    public GameObject coinPos;
    public GameObject panel_error;
    public UILabel labelError;

    [HideInInspector]
    public Dictionary<int, int> propMap;

    /// <summary>
    /// Read and written both by the main thread and by the MonitorState background thread.
    /// </summary>
    private GameState _state;
    private Thread monitorThread;
    /// <summary>
    /// Seconds left before MonitorState times out. It is reset to LeaveTimeOut whenever State
    /// becomes Stop.
    /// </summary>
    private int countDown;

    private UILabel gameDebugLb;
    private UIInput inputFishRate;
    private GameObject debugPanel;
    private UILabel resultLb1;

    /// <summary>
    /// Original _Color values captured by SceneLighting(true), in renderer order.
    /// SceneLighting(false) reads them back by that same order.
    /// </summary>
    private List<Color> Colors;

    [HideInInspector]
    public MatchManager match;

    private int receiveBulletNumber;

    protected void Awake()
    {
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }

    /// <summary>
    /// Closes the score log opened by RecordScore, whose loop otherwise keeps the file open.
    /// </summary>
    protected void OnDestroy()
    {
        if (sw != null)
        {
            sw.Close();
            sw = null;
        }
    }


    private void Start()
    {
        // Cameras cached here: mCamera for picking fish and projecting positions, uCamera for
        // turning the mouse position into viewport coordinates in SendFire.
        mCamera = Camera.main;
        uCamera = UICamera.mainCamera;
        uiMatch = FKBY_Singleton<UI_Match>.Instance;

        pauseCount = 1;

        playerSeatIndex = new Dictionary<string, int>();
        FishList = new List<Game_Fish>();
        // Static back reference so FishPathManager can reach this table.
        FishPathManager.byMaster = this;

        bulletList = new List<Server_Bullet>();

        // The handler map must exist before any transport starts, because SocketReceiveMessage
        // looks up every incoming tag in it.
        ProcesserRegister();

        // On PC, messages arrive from a WindowsProcess component, and the back button is hidden.
        // The ready message is sent at once, without waiting for a socket.
        if (Global.platform == Global.PlatformType.PlatformPC)
        {
            windowProcess = gameObject.AddComponent<WindowsProcess>();
            windowProcess.init();
            windowProcess.messageListener = SocketReceiveMessage;
            uiMatch.button_back.SetActive(false);
            DoSendPackage = windowProcess.SendPackage;
            DoSendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
        }
        else if (Global.platform == Global.PlatformType.PlatformOffline)
        {
            byServer = gameObject.AddComponent<BYServer>();
            byServer.socketListener = this;
            DoSendPackage = byServer.SendMessage;
            DoSendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
        }
        else
        {
            // Online mode uses the base SendPackage and opens the game socket. In MATCH mode the
            // enter message was already received and kept in Match_Global.messageObj, so it is
            // replayed here directly.
            DoSendPackage = SendPackage;

            StartGameSocket();

            if (Global.gameMode == Global.GameMode.MATCH)
            {
                ProcessEnter(Match_Global.messageObj);
            }
        }

        // ProcessEnter destroys the LoadingPanel. If that panel is still there after 15 seconds,
        // CheckEnterMessage treats the enter message as missing.
        Invoke("CheckEnterMessage", 15f);

        // Prefabs are fetched once here and reused by the coin, score, death and explosion effects
        // later on.
        kCoinPrefab = PoolDefine.getPrefab("coin");
        scorePrefab = PoolDefine.getPrefab("addScore");
        mDieExplode = PoolDefine.getPrefab("dieEffect");

        fishSound = PoolDefine.getPrefab("fishSound");

        cupPrefab = PoolDefine.getPrefab("cupPrefab");
        boomEffPrefab = PoolDefine.getPrefab("boomEffect");


        bosstimePrefab = BYResourceManager.LoadAsset("Pool", "Boss_Time", false) as GameObject;
        rewardPrefab = BYResourceManager.LoadAsset("Pool", "BossReward", true) as GameObject;
        dsRewardPrefab = BYResourceManager.LoadAsset("Pool", "BossReward", false) as GameObject;

        // Each font asset is a GameObject that carries a UIFont component, so the component is
        // taken from the loaded object.
        font1 = (BYResourceManager.LoadAsset("Atlas_Module_Font", "Number_fishScore", true) as GameObject).GetComponent<UIFont>();
        font2 = (BYResourceManager.LoadAsset("Atlas_Module_Font", "Number_fishScore2", true) as GameObject).GetComponent<UIFont>();
        font3 = (BYResourceManager.LoadAsset("Atlas_Module_Font", "Number_fishScore3", true) as GameObject).GetComponent<UIFont>();


        // Empty child created as a parent node, kept in SoundNode.
        GameObject go = new GameObject("soundNode");
        go.transform.parent = this.transform;
        SoundNode = go.transform;
    }

    /// <summary>
    /// Rebuilds the tag-to-handler map from scratch. A tag is dispatched only if it is a key here.
    /// When a DNTGManager sits on the same object, it receives the map and this instance after all
    /// entries below have been added.
    /// </summary>
    public void ProcesserRegister()
    {
        ProcesserMap = new Dictionary<string, Action<JSONObject>>();
        ProcesserMap.Add("enter", ProcessEnter);
        ProcesserMap.Add("come", ProcessCome);
        ProcesserMap.Add("leave", ProcessLeave);
        ProcesserMap.Add("newfish", ProcessNewFish);
        ProcesserMap.Add("levelbegin", Processlevelbegin);
        ProcesserMap.Add("shoot", ProcessShoot);
        ProcesserMap.Add("switch_cannon", ProcessSwitchCannon);
        ProcesserMap.Add("hit", ProcessHit);
        ProcesserMap.Add("catchsweep", ProcessCatchsweep);
        ProcesserMap.Add("catchsweepresult", ProcessCatchsweepresult);
        ProcesserMap.Add("locktimeout", ProcessLocktimeout);
        ProcesserMap.Add("explode", ProcessExplode);
        ProcesserMap.Add("newtask", ProcessNewTask);
        ProcesserMap.Add("taskupdate", ProcessTaskUpdate);
        ProcesserMap.Add("taskfinish", ProcessTaskFinish);
        ProcesserMap.Add("taskfail", ProcessTaskFail);

        ProcesserMap.Add("effects", ProcessAuxiliaryEffects);
        ProcesserMap.Add("crazy", ProcessCrazy);
        ProcesserMap.Add("energy", ProcessEnergy);

        ProcesserMap.Add("mypool", ProcessMyHandselPool);
        ProcesserMap.Add("pool", ProcessHandselTotal);

        ProcesserMap.Add("unitgrow_start", ProcessUnitgrowStart);
        ProcesserMap.Add("unitgrowtip", ProcessUnitgrowTip);
        ProcesserMap.Add("newranks", ProcessNewRanks);
        ProcesserMap.Add("sendaward", ProcessSendAward);
        ProcesserMap.Add("waitingstep2", ProcessWaitingStep2);

        ProcesserMap.Add("itemdrop", ProcessItemDorp);

        ProcesserMap.Add("npc_control", ProcessNpcControl);

        ProcesserMap.Add("fish_group", ProcessFishGroup);
        ProcesserMap.Add("lockon", ProcessLockon);

        ProcesserMap.Add("control_info", ProcessGameDebug);
        ProcesserMap.Add("debugresult", ProcessDebugResult);

        // 动态抢庄
        DNTGManager dntg = GetComponent<DNTGManager>();
        if (dntg != null) dntg.init(ProcesserMap, this);
    }

    /// <summary>
    /// Advances the client clock every frame. Outside client mode it also runs three timers: idle
    /// firing, the current task and the network watchdog.
    /// </summary>
    private void Update()
    {
        lClientTime += Time.deltaTime;

        // The idle timer is reset by ProcessShoot whenever the local player's shot is confirmed.
        if (!Global.IsClient)
        {
            // init  
            lFireSucessInterval += Time.deltaTime;

            // alert
            if (!kAlertTime.activeSelf && lFireSucessInterval > 60 && Global.gameMode == Global.GameMode.SINGLE)
            {
                // Started by name so that ProcessShoot can stop it with
                // StopCoroutine("ShowTimeAlert"). While kAlertTime is active, the condition fails,
                // so only one instance is running.
                StartCoroutine("ShowTimeAlert");
            }

            if (_taskFinishTime > 0)
            {
                _taskFinishTime -= Time.deltaTime;
                uiMatch.UpdateTaskTime((int)_taskFinishTime);
            }

            // Reset by every incoming message. After 60 seconds of silence an exit tip is offered
            // and the timer restarts. ExitTip ignores repeats while its panel is already showing.
            lDontReceiveTime += Time.deltaTime;
            if (lDontReceiveTime > 60)
            {
                ExitTip("主人，您的网络出现问题了哦！");
                lDontReceiveTime = 0;
            }
        }
    }

    void OnDrawGizmos()
    {
    }

    void OnApplicationPause()
    {
    }

    /// <summary>
    /// Stores the table's play state. Stop and Play also control the background timeout thread.
    /// </summary>
    public GameState State
    {
        get
        {
            return _state;
        }
        // Setting Stop starts a background countdown of LeaveTimeOut seconds. Setting Play stops
        // it. Any other value leaves a running countdown untouched.
        set
        {
            if (value == GameState.Stop)
            {
                //开始监控
                countDown = LeaveTimeOut;
                // Each Stop starts a new thread and overwrites the field; a thread that is no
                // longer the field's ends without timing out.
                monitorThread = new Thread(MonitorState);
                monitorThread.IsBackground = true;
                monitorThread.Start();

                Debuger.Log("Stop");
            }
            else if (value == GameState.Play)
            {
                //停止监控
                if (monitorThread != null && monitorThread.IsAlive)
                {
                    // Clearing the field is how the running MonitorState learns it has been
                    // replaced. It sees the mismatch at its next check, within one second, and
                    // returns without timing out.
                    monitorThread = null;
                }

                Debuger.Log("Play");
            }

            _state = value;
        }
    }

    /// <summary>
    /// Runs on a background thread. It sleeps one second per tick, so countDown 30 means about 30
    /// seconds. If it is not replaced, it sets the state to TimeOut and disconnects the socket from
    /// this thread.
    /// </summary>
    private void MonitorState()
    {
        while (countDown > 0)
        {
            Thread.Sleep(1000);
            // Checked after each sleep, so a thread that was replaced or cleared stops before it
            // can decrement the shared countDown.
            if (monitorThread != Thread.CurrentThread)
                return;
            countDown--;
        }

        _state = GameState.TimeOut;
        SocketManager.Instance.Disconnect("Connect time out");
    }

    public enum GameState
    {
        None,
        Play,
        Stop,
        TimeOut
    }

    /// <summary>
    /// PC builds skip the socket disconnect here, because their messages come through the
    /// WindowsProcess.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (Global.platform != Global.PlatformType.PlatformPC)
        {
            ExitGame();
        }
    }

    /// <summary>
    /// Detaches the listener from SocketManager before disconnecting; BackToSelect and OnClickBack
    /// use the same order.
    /// </summary>
    public void ExitGame()
    {
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Exit from the game.");
    }

    /// <summary>
    /// Each time the socket becomes ready, the server is asked again for the table state, which the
    /// server answers with the enter message.
    /// </summary>
    public override void SocketReady()
    {
        base.SocketReady();
        DoSendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
    }

    /// <summary>
    /// Entry point for all incoming messages, whatever the transport. Only "tag" selects the
    /// handler; "type" appears only in the log line for unknown tags.
    /// </summary>
    public override void SocketReceiveMessage(string message)
    {
        // Resets the watchdog that Update checks.
        lDontReceiveTime = 0;
        // The base handler is not run on PC, where messages come from the WindowsProcess.
        if (Global.platform != Global.PlatformType.PlatformPC)
        {
            base.SocketReceiveMessage(message);
        }

        JSONObject messageObj = new JSONObject(message);
        string type = messageObj["type"].str;
        string tag = messageObj["tag"].str;
        Action<JSONObject> process = null;
        if (ProcesserMap.TryGetValue(tag, out process))
        {
            process(messageObj);
        }
        else
        {
            Debuger.Log("SocketReceiveMessage:Can't find type=" + type + ", tag=" + tag);
        }
    }

    /// <summary>
    /// 处理Processor进入的事件
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessEnter(JSONObject messageObj)
    {
        // Builds the table from the enter message. It sets cannon guns, desk rates and players
        // (the local one is wired to self), builds the prop map, picks and spawns the map, starts
        // the music and removes the loading panel.
        Debug.LogError(messageObj.ToString());


        // Off mobile, the special gun comes from the room type, which must parse as an integer.
        if (Global.platform != Global.PlatformType.PlatformMoble)
        {
            Global.SetSpecialGunId(int.Parse(SocketConnectInfo.Instance.roomType));
        }

        // Only the first field of the colon-separated gun list is used: "3:5" gives gun 3. Every
        // seat's cannon starts with that gun.
        int gunId = int.Parse(Global.gunArray.Split(':')[0]);

        foreach (GameObject player in mPlayers)
        {
            player.GetComponent<Player>().kCannon.Init(gunId);
        }

        JSONObject body = messageObj["body"];

        JSONObject deskInfo = body["deskinfo"];

        exchange_count = (int)deskInfo["exchange_count"].n;

       mUnitMoney = deskInfo["unit_money"].f;
        if (mUnitMoney < 0)
            mUnitMoney = 1f / Mathf.Abs(mUnitMoney);

        List<JSONObject> playerOthersInfoList = body["memberinfos"].list;

        // Must run before the loop below, because it may swap entries in mPlayers and so change
        // which GameObject each server position maps to.
        VisualPosition(playerOthersInfoList);

        foreach (JSONObject playerOtherInfo in playerOthersInfoList)
        {
            int pos = (int)playerOtherInfo["position"].n;
            GameObject playerObject = mPlayers[pos];
            Player player = playerObject.GetComponent<Player>();
            player.LoadPlayerInfo(playerOtherInfo);
            // The GameObject is renamed to the uid; PlayerWithId finds players by this name.
            playerObject.name = player.uid;

            if (ZentezaUser.Instance.uid.Equals(player.uid))//这个是自己
            {
                // Kept as the spawn origin for the local player's coins.
                mWordPosition = playerObject.transform.position;

                //将自己作为炮台金币层
                player.kCannon.coinEnd = coinPos;

                //自己的位置
                player.kCannon.self = self;

                self.LoadInfo(player, playerOtherInfo, null);

                self.SetSelfOnClick(player.kCannonLevel, player.gameObject);

                Transform weapon = self.panel_weapon.transform.GetChild(0);  //得到自己的本生武器
                // Moves the weapon panel inward at the edge seats: x = 110 at seat 0, -110 at the
                // last seat, and 0 anywhere else.
                if (pos == 0)
                {
                    weapon.localPosition = new Vector3(110, weapon.localPosition.y, weapon.localPosition.z);
                }
                else if (pos == mPlayers.Length - 1)
                {
                    weapon.localPosition = new Vector3(-110, weapon.localPosition.y, weapon.localPosition.z);
                }
                else
                {
                    weapon.localPosition = new Vector3(0, weapon.localPosition.y, weapon.localPosition.z);
                }

                // Only the PC build copies the profile from the message. score and money are taken
                // as JSON text, and the nickname has its quotes removed.
                if (Global.platform == Global.PlatformType.PlatformPC)
                {
                    ZentezaUser zentezaUser = ZentezaUser.Instance;
                    zentezaUser.bagMoney = playerOtherInfo["score"].ToString();
                    zentezaUser.avatarNo = (int)playerOtherInfo["avatar_no"].n;
                    zentezaUser.nickname = playerOtherInfo["nickname"].ToString().Replace("\"", string.Empty);
                    Debuger.Log(zentezaUser.nickname);
                    zentezaUser.bankMoney = playerOtherInfo["money"].ToString();
                    zentezaUser.level = (int)playerOtherInfo["level"].n;
                }

                uiMatch.UpdateInfo();
            }
            else//不是自己
            {
                // Other players' coins fly to their own seat object, not to the shared coin
                // position.
                player.kCannon.coinEnd = playerObject;
                player.SetOtherInfo(playerOtherInfo);
            }

            playerSeatIndex[player.uid] = pos;
            player.OnSetActive(true);
        }

        // The desk sets the allowed bullet multiple range, and the local cannon starts at the
        // minimum.
        self.max_bullet_multiple_ = (int)deskInfo["max_bullet_multiple"].n;
        self.min_bullet_multiple_ = (int)deskInfo["min_bullet_multiple"].n;
        self.current_bullet_mulriple_ = (int)deskInfo["min_bullet_multiple"].n;
        self.SetDifference();
        self.SetMultiple();
        self.gameObject.SetActive(true);//显示自己炮台

        //处理道具列表
        if (body.HasField("myprops"))
        {
            propMap = new Dictionary<int, int>();
            List<JSONObject> proplist = body["myprops"].list;
            if (proplist != null)
            {
                foreach (JSONObject prop in proplist)
                {
                    if (prop.IsNull)
                        continue;

                    propMap.Add((int)prop[0].n, (int)prop[1].n);
                }
            }
        }

        //初始化场景
        int level_type = (int)deskInfo["level_type"].n;

        // The scene comes from Global.sceneIndex. gameTest forces scene 1 and a random theme of
        // 18, 20 or 21. DNTG_Game then picks 20 or 21 at random and overrides both. A result of 0
        // falls back to 13.
        sceneNo = Global.sceneIndex;
        themeIndex = Global.themeIndex;

        if (Global.gameTest)
        {
            sceneNo = 1;
            int[] list = new int[] { 18, 20, 21 };
            themeIndex = list[UnityEngine.Random.Range(0, list.Length)];
        }

        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            int[] list = new int[] { 20, 21 };
            sceneNo = list[UnityEngine.Random.Range(0, list.Length)];
        }

        if (sceneNo == 0)
        {
            sceneNo = 13;
        }

        // Loads the prefab "Map/map0" plus the number, so 13 loads "Map/map013".
        _currentScene = SpawnScene(sceneNo);

        //播放背景音乐
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {

            string name = GetNextBGMusic();
            Global.instance.StartMuisc(name, 0.9f);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            Global.instance.StartMuisc("theme" + themeIndex, 0.9f);
        }

        GameObject loadingPanel = GameObject.Find("LoadingPanel");
        if (loadingPanel != null)
            Destroy(loadingPanel);
    }

    private int themeIndex;

    /// <summary>
    /// ProcessEnter()时,如果自己不是第一个上来的话，玩家顺序需要调换一下，1：手动调整，2：换位置
    /// </summary>
    /// <param name="memberInfos"></param>
    private void VisualPosition(List<JSONObject> memberInfos)
    {
        // Moves the local player's seat object into the first four slots of mPlayers. If the
        // server seat is 4 or higher, it swaps with a random slot from 0 to 3 and stops. For
        // example, own seat 5 with random 2 swaps mPlayers[2] and mPlayers[5], so seat 5 is drawn
        // on the object that was at index 2.
        foreach (JSONObject membetInfo in memberInfos)
        {
            int pos = (int)membetInfo["position"].n;
            string uid = membetInfo["uid"].ToString();
            if (uid.Equals(ZentezaUser.Instance.uid) && pos > 3)
            {
                int randomNum = UnityEngine.Random.Range(0, 4);
                GameObject tempTank = mPlayers[randomNum];
                mPlayers[randomNum] = mPlayers[pos];
                mPlayers[pos] = tempTank;
                return;
            }
        }
    }

    private GameObject SpawnScene(int level)
    {
        // Loads the map prefab, instantiates it, and returns the new instance.
        GameObject sceneObj = BYResourceManager.LoadAsset("Map", "Map/map0" + level + ".prefab", false) as GameObject;
        GameObject sceneItem = GameObject.Instantiate(sceneObj);

        // With effects turned off, the fish offset animation is disabled and the first particle
        // system found in the map is stopped. GetComponentInChildren returns only one of each.
        if (!Global.Effect)
        {
            var fishOffsetAnim = (FishOffsetAnim)sceneItem.GetComponentInChildren(typeof(FishOffsetAnim));
            if (fishOffsetAnim != null)
            {
                fishOffsetAnim.enabled = false;
            }

            var particleSys = (ParticleSystem)sceneItem.GetComponentInChildren(typeof(ParticleSystem));
            if (particleSys != null)
            {
                particleSys.Stop();
            }
        }

        return sceneItem;
    }

    /// <summary>
    /// 接收其他玩家的进入消息
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessCome(JSONObject messageObj)
    {
        // Sets up a newly seated player the same way as the other-player branch of ProcessEnter.
        // The seat object takes the uid as its name and joins playerSeatIndex. After registration,
        // self.sendAuxiliaryEffects is called.
        JSONObject body = messageObj["body"];
        JSONObject playerOtherInfo = body["memberinfo"];

        int pos = (int)playerOtherInfo["position"].n;

        GameObject playerObject = mPlayers[pos];
        Player player = playerObject.GetComponent<Player>();
        player.LoadPlayerInfo(playerOtherInfo);
        playerObject.name = player.uid;

        player.OnSetActive(true);

        playerSeatIndex[player.uid] = pos;

        player.SetOtherInfo(playerOtherInfo);

        this.self.sendAuxiliaryEffects();
    }

    /// <summary>
    /// 收到离开的消息
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessLeave(JSONObject messageObj)
    {
        // The body is the uid as JSON text. The seat is hidden and reset, and if the player was
        // still in crazy mode, the crazy count goes down.
        string uid = messageObj["body"].ToString();

        Player player = PlayerWithId(uid);
        if (player != null)
        {
            player.OnSetActive(false);
            player.ReSet();
            if (player.kCannon.isCrazy)
            {
                _crazyCount--;
            }
        }
        playerSeatIndex.Remove(uid);
    }

    /// <summary>
    /// body[0] equal to "0" means the fish group is ending. Otherwise a wait message is shown for
    /// body[1] seconds.
    /// </summary>
    private void ProcessFishGroup(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        bool isCome = body[0].ToString().Equals("0") ? false : true;
        float time = body[1].f;

        if (isCome)
        {
            UIHelper.ShowMessage("鱼阵中，请等待", time);
        }
    }

    /// <summary>
    /// Sets or clears another player's locked fish. It does nothing while NpcControl is true, which
    /// is its default. A fish matches when its GameObject name equals the id text.
    /// </summary>
    private void ProcessLockon(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();
        string fishId = body[1].ToString();
        bool isLock = body[2].ToString().Equals("1") ? true : false;

        Player player = PlayerWithId(uid);
        if (player != null && !NpcControl)
        {
            if (!isLock)
            {
                player.kCannon.SetCurrentFish(null);
            }
            else
            {
                foreach (Game_Fish fish in FishList)
                {
                    if (fish != null && fish.name.Equals(fishId))
                    {
                        player.kCannon.SetCurrentFish(fish);
                        break;
                    }
                }
            }
        }
    }

    private Boss_zhangyu zyBoss;

    /// <summary>
    /// The body is the number of seconds until the boss appears.
    /// </summary>
    private void ProcessBossComing(JSONObject messageObj)
    {
        int time = (int)messageObj["body"].n;
        SpwanCountDown(time);
    }

    private GameObject bosstimePrefab;
    private GameObject rewardPrefab;
    private GameObject dsRewardPrefab;
    public UIGrid bossGrid;

    /// <summary>
    /// Shows the time as mm:ss, so 125 shows "02:05". Once per second it counts down. It stops
    /// early if the object has been destroyed, and recycles the object when the count reaches 0.
    /// </summary>
    IEnumerator BossComingCountDown(GameObject go, int countDownTime)
    {
        UILabel lb = go.transform.FindChild("time").GetComponent<UILabel>();
        lb.text = (countDownTime / 60).ToString("00") + ":" + (countDownTime % 60).ToString("00");

        while (true)
        {
            if (go == null)
            {
                yield break;
            }

            if (countDownTime == 0)
            {
                go.Recycle();
                yield break;
            }

            yield return new WaitForSeconds(1f);
            countDownTime--;
            lb.text = (countDownTime / 60).ToString("00") + ":" + (countDownTime % 60).ToString("00");
        }
    }

    /// <summary>
    /// Each call adds a new timer under bossGrid, with its local position and scale reset. Setting
    /// repositionNow makes the grid lay the timers out again.
    /// </summary>
    public void SpwanCountDown(int time)
    {
        GameObject go = bosstimePrefab.Spawn(bossGrid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        UISprite spBoss = go.transform.FindChild("boss").GetComponent<UISprite>();
        spBoss.spriteName = "boss";

        bossGrid.repositionNow = true;

        StartCoroutine(BossComingCountDown(go, time));
    }

    /// <summary>
    /// Starts the boss timer, spawns the boss and registers it with AddFish. Its GameObject is
    /// named by ID so FishWithId can find it. zyBoss keeps only the most recent boss.
    /// </summary>
    private void ProcessBoss(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        //bossfishid, id, bossid, [bossisfishid,...], time, retainTime

        int fishId = (int)body[0].n;
        int ID = (int)body[1].n;
        int bossID = (int)body[2].n;
        List<JSONObject> ids = body[3].list;
        int restTime = (int)body[4].n;
        int duration = (int)body[5].n;

        SpwanCountDown(restTime);

        GameObject go = FishDefine.getFish(fishId);
        zyBoss = (Instantiate(go) as GameObject).GetComponent<Boss_zhangyu>();
        zyBoss.fishId = fishId;
        zyBoss.ID = ID;
        zyBoss.name = ID.ToString();
        AddFish(zyBoss);

        UIHelper.bossTip(fishId);
    }

    private void ProcessBossShoot(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];

        int ID = (int)body[0].n;
        int eff = (int)body[1].n;
    }

    /// <summary>
    /// Needs zyBoss to be set already by ProcessBoss, because the reward effect and its position
    /// come from it.
    /// </summary>
    private void ProcessBossReward(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];

        int fishID = (int)body[0].n;
        int ID = (int)body[1].n;
        int rewardID = (int)body[2].n;
        int rewardNum = (int)body[3].n;

        zyBoss.RewardEffect();

        BossReward(fishID.ToString(), ID, rewardID, zyBoss.GetFishPos());
    }

    /// <summary>
    /// Spawns a reward label at the fish's UI position. It moves for 2 seconds to a point 0.4 of
    /// the player's y scale above the player, then shrinks for 1 second and goes back to the pool.
    /// Nothing is shown if no seat has that uid.
    /// </summary>
    public void BossReward(string uid, int id, int num, Vector3 vec)
    {
        Player player = PlayerWithId(uid);
        if (player != null)
        {
            Vector3 vecUI = UIHelper.WorldToUI(vec);
            GameObject rewardObj = rewardPrefab.Spawn(vCoin);
            rewardObj.transform.FindChild("num").GetComponent<UILabel>().text = num.ToString();

            UISprite por = rewardObj.transform.FindChild("name").GetComponent<UISprite>();

            // The icon atlas is loaded on every call, before the sprite is set.
            UIAtlas iconAtlas = (BYResourceManager.LoadAsset("Atlas_GameUI", "GameUI.prefab") as GameObject).GetComponent<UIAtlas>();
            por.atlas = iconAtlas;

            por.spriteName = "boss";

            rewardObj.transform.position = vecUI;
            rewardObj.transform.localScale = Vector3.one;

            Vector3 target = player.transform.position;
            target.y += 0.4f * player.transform.localScale.y;
            AudioHelper.getInstance().PlayEffectSound("ui_winning1");
            rewardObj.transform.DOMove(target, 2).OnComplete(
                () =>
                {
                    rewardObj.transform.DOScale(Vector3.zero, 1).OnComplete(
                        () =>
                        {
                            rewardObj.Recycle();
                        }
                    );
                }
            );
        }
    }

    /// <summary>
    /// Same flight as BossReward, using dsRewardPrefab and keeping the prefab's own icon.
    /// </summary>
    public void DSReward(string uid, int id, int num, Vector3 vec)
    {
        Player player = PlayerWithId(uid);

        if (player == null)
        {
            return;
        }

        Vector3 vecUI = UIHelper.WorldToUI(vec);
        GameObject rewardObj = dsRewardPrefab.Spawn(vCoin);
        rewardObj.transform.FindChild("num").GetComponent<UILabel>().text = num.ToString();
        rewardObj.transform.position = vecUI;
        rewardObj.transform.localScale = Vector3.one;

        Vector3 target = player.transform.position;
        target.y += 0.4f * player.transform.localScale.y;
        AudioHelper.getInstance().PlayEffectSound("ui_winning1");
        rewardObj.transform.DOMove(target, 2).OnComplete(
            () =>
            {
                rewardObj.transform.DOScale(Vector3.zero, 1).OnComplete(
                    () =>
                    {
                        rewardObj.Recycle();
                    }
                );
            }
        );
    }

    /// <summary>
    /// Tolerates a null message, because it never reads it; AddFishToScren relies on this when it
    /// clears the boss at a fish wave.
    /// </summary>
    private void ProcessBossLeave(JSONObject messageObj)
    {
        if (zyBoss != null)
        {
            zyBoss.Leave();
            zyBoss.OnDead();
            zyBoss.RecycleColliders();
        }
    }

    /// <summary>
    /// Builds one formatted line of control statistics per entry, separated by blank lines. The
    /// label is found by its scene path once, then cached.
    /// </summary>
    private void ProcessGameDebug(JSONObject messageObj)
    {
        List<JSONObject> debuginfo = messageObj["body"].list;

        string content = string.Empty;
        foreach (JSONObject info in debuginfo)
        {
            string cStep = info["step"].ToString();
            string cLevel = info["level"].ToString();
            string bullet_num = info["bullet_num"].ToString();
            string cost_money = info["cost_money"].ToString();
            string win_money = info["win_money"].ToString();
            string reward_value = info["reward_value"].ToString();
            string real_reward = info["real_reward"].ToString();

            string bullet_score = info["bullet_score"].ToString();
            string bomb_pool = info["bomb_pool"].ToString();
            string newbee = info["newbee"].ToString();

            //增加的命中率
            string desk_state_bonus = info["desk_state_bonus"].ToString();
            string control_level_bonus = info["control_level_bonus"].ToString();
            string desk_member_bonus = info["desk_member_bonus"].ToString();
            string begin_bonus = info["begin_bonus"].ToString();
            string newbee_bonus = info["newbee_bonus"].ToString();
            string rate_bonus = info["rate_bonus"].ToString();

            string desc_state = info["desk_state"].ToString();

            content += string.Format("总玩手数:{0},当前阶段:{1},当前控制等级:{2},当前返奖率:{3},实际返奖率:{4},桌子状态命中率增加:{5},个人玩分:{6},个人赢分:{7},个人状态命中率增加:{8},随机命中率:{9},初始命中率:{10},新人命中率:{11},当前有效命中率增加:{12},桌子状态:{13},上次射击倍率:{14},炸弹彩金:{15},新手点数:{16}", bullet_num, cStep, cLevel, reward_value, real_reward, desk_state_bonus, cost_money, win_money, control_level_bonus, desk_member_bonus, begin_bonus, newbee_bonus, rate_bonus, desc_state, bullet_score, bomb_pool, newbee);

            content += "\r\n\r\n";
        }

        if (gameDebugLb == null)
        {
            GameObject obj = GameObject.Find("UI Root/Panel_Game/test_gameDebug");
            obj.SetActive(true);
            gameDebugLb = obj.GetComponent<UILabel>();
        }
        gameDebugLb.text = content;
    }

    /// <summary>
    /// Asks the server for control_info, which ProcessGameDebug answers.
    /// </summary>
    private void SendGameDebugRequest()
    {
        string sendMsg = "{\"type\":\"game_debug\", \"tag\":\"control_info\", \"body\":0}";
        DoSendPackage(sendMsg);
    }

    /// <summary>
    /// Clears the result grid, asks for a fish-rate test and shows the start button. RecordScore is
    /// stopped by name before it is started, so only one copy is writing.
    /// </summary>
    public void SendTestFishRate()
    {
        Transform grid = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/Grid").transform;
        foreach (Transform tra in grid)
        {
            Destroy(tra.gameObject);
        }

        string sendMsg = "{\"type\":\"game_debug\", \"tag\":\"test_fishrate\", \"body\":[]}";
        DoSendPackage(sendMsg);

        GameObject.Find("UI Root/Panel_Game/btn_testStart").SetActive(true);

        StopCoroutine("RecordScore");
        StartCoroutine("RecordScore");
    }

    /// <summary>
    /// Logs the local player's score every 5 seconds to a file named after the username in
    /// streamingAssetsPath. FileMode.Create empties an existing file first. Each line is flushed as
    /// soon as it is written.
    /// </summary>
    IEnumerator RecordScore()
    {
        if (sw != null)
        {
            sw.Close();
            sw = null;
        }
        fs = new FileStream(Application.streamingAssetsPath + "/" + ZentezaUser.Instance.username + ".txt", FileMode.Create, FileAccess.Write);

        sw = new StreamWriter(fs, Encoding.UTF8);
        string msg = string.Empty;
        while (true)
        {
            msg = self.player.Score.ToString();
            sw.WriteLine(msg);
            sw.Flush();
            yield return new WaitForSeconds(5);
        }
    }

    public void SendGetDebugResult()
    {
        string sendMsg = "{\"type\":\"game_debug\", \"tag\":\"debugresult\", \"body\":[]}";
        DoSendPackage(sendMsg);
    }

    private System.IO.FileStream fs;
    private System.IO.StreamWriter sw;
    /// <summary>
    /// Shows the test totals, adding the crazy-mode amounts to cost and win. One row is cloned from
    /// the hidden "info" template for each fish.
    /// </summary>
    private void ProcessDebugResult(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string cost_money = body["cost_money"].ToString();
        string win_money = body["win_money"].ToString();
        string reward = body["reward"].ToString();
        string real_reward = body["real_reward"].ToString();
        string crazy_win = body["crazy_win"].ToString();
        string crazy_cost = body["crazy_cost"].ToString();

        string content = string.Format("测试期间消耗的分:{0},测试期间赢的分:{1},总返奖率:{2},实际返奖率:{3},狂暴赢的分:{4},狂暴消耗的分:{5}", (float.Parse(cost_money) + float.Parse(crazy_cost)), (float.Parse(win_money) + float.Parse(crazy_win)), reward, real_reward, crazy_win, crazy_cost);

        List<JSONObject> list = body["fishes"].list;

        if (resultLb1 == null)
        {
            GameObject obj = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/1");
            resultLb1 = obj.GetComponent<UILabel>();
        }
        UIGrid grid = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/Grid").GetComponent<UIGrid>();
        foreach (Transform tra in grid.transform)
        {
            Destroy(tra.gameObject);
        }

        GameObject info = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/info");
        foreach (JSONObject metaInfo in list)
        {
            int id = (int)metaInfo[0].n;
            int num = (int)metaInfo[1].n;
            string score = metaInfo[2].ToString();
            string bonus = metaInfo[3].ToString();

            Transform infoObj = GameObject.Instantiate(info).transform;
            infoObj.FindChild("1").GetComponent<UILabel>().text = id + FishDefine.getFishInfo(id).name;
            infoObj.FindChild("2").GetComponent<UILabel>().text = num.ToString();
            infoObj.FindChild("3").GetComponent<UILabel>().text = score;
            infoObj.FindChild("4").GetComponent<UILabel>().text = bonus;
            // Column 5 is bonus divided by score: bonus 30 over score 120 gives 0.25. A score of 0
            // gives Infinity, or NaN when the bonus is also 0.
            infoObj.FindChild("5").GetComponent<UILabel>().text = ((float.Parse(bonus) / float.Parse(score))).ToString();
            infoObj.SetParent(grid.transform);
            infoObj.localScale = Vector3.one;
            infoObj.localPosition = Vector3.zero;
            infoObj.gameObject.SetActive(true);
        }

        grid.repositionNow = true;
        resultLb1.text = content;
    }

    /// <summary>
    /// Finds the panel once by path and caches it, then flips it on and off.
    /// </summary>
    public void ShowHideDebugPanel()
    {
        if (debugPanel == null)
        {
            debugPanel = GameObject.Find("UI Root/Panel_Game/PanelGameDebug");
        }

        debugPanel.SetActive(!debugPanel.activeSelf);
    }

    /// <summary>
    /// body is [uid, score, money]. The change label shows the money value even when no seat
    /// matches.
    /// </summary>
    private void ProcessBuy(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();

        Player p = PlayerWithId(uid);
        if (p != null)
        {
            p.Score = (int)body[1].n;
            p.money = (int)body[2].n;
        }

        ShowUpOrDown.text = body[2].n.ToString();
    }

    /// <summary>
    /// body is [uid, money]. The player's score goes to 0.
    /// </summary>
    private void ProcessSell(JSONObject messageObj)
    {

        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();

        Player p = PlayerWithId(uid);
        if (p != null)
        {
            p.Score = 0;
            p.money = (int)body[1].n;
        }

        ShowUpOrDown.text = body[1].n.ToString();
    }

    /// <summary>
    /// 鱼新增
    /// </summary>
    private void ProcessNewFish(JSONObject messageObj)
    {
        // The body is the fish-info array that AddFishToScren reads by index.
        AddFishToScren(messageObj["body"], true);
    }

    /// <summary>
    /// 场景开始
    /// </summary>
    /// <param name="messageObj"></param>
    private void Processlevelbegin(JSONObject messageObj)
    {
    }

    /// <summary>
    /// body is [uid, speed, autoShoot, lockKing, lockBig], each 0 or 1. The local player's own echo
    /// is ignored. Any flag equal to 1 turns on the skill effect on that player's seat.
    /// </summary>
    private void ProcessAuxiliaryEffects(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int isSpeed = (int)body[1].n;
        int isAutoShoot = (int)body[2].n;
        int isLockFishKing = (int)body[3].n;
        int isLockBigFish = (int)body[4].n;

        if (!ZentezaUser.Instance.uid.Equals(uid.ToString()))
        {
            Player player = PlayerWithId(uid.ToString());
            if (isSpeed == 1 || isAutoShoot == 1 || isLockFishKing == 1 || isLockBigFish == 1)
            {
                player.SetSkillEffect(true);
            }
            else
            {
                player.SetSkillEffect(false);
            }
        }
    }

    /// <summary>
    /// The flag order matches what ProcessAuxiliaryEffects reads from index 1 onward.
    /// </summary>
    public void SendAuxiliaryEffects(int isSpeed, int isAutoShoot, int isLockFishKing, int isLockBigFish)
    {
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"effects\", \"body\":[" + isSpeed + "," + isAutoShoot + "," + isLockFishKing + "," + isLockBigFish + "]}";
        DoSendPackage(sendMsg);
    }


    /// <summary>
    /// 暴屏
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessCrazy(JSONObject messageObj)
    {
        // body is [crazyId, uid, bulletType, seconds]. A player already in crazy mode is ignored.
        // The local player gets the countdown panel, crazy music, a darker scene and vibration.
        // Other players get the "kuanghuan" effect for their weapon's crazy mode.
        JSONObject body = messageObj["body"];
        string _crazyid = body[0].ToString();
        int uid = (int)body[1].n;
        int bulletType = (int)body[2].n;
        float time = body[3].f;


        Player player = PlayerWithId(uid.ToString());
        if (player.kCannon.isCrazy)
        {
            return;
        }

        player.StartCrazy(_crazyid, time);

        if (ZentezaUser.Instance.uid.Equals(uid.ToString()))
        {
            //自己的效果
            _crazyDuration = time;
            StartCoroutine(_rageCountDown(bulletType));

            Global.instance.CrazyMusic(true);
            SceneLighting(true);

            UIHelper.VibrateEffect();
        }
        else
        {
            GameObject crazyObj = player.transform.Find("kuanghuan").gameObject;
            crazyObj.SetActive(true);
            string objName = "fkzzd";

            // crazyMode 1, 2 and 3 select "fkzzd", "sry" and "ltwj". Any other value keeps
            // "fkzzd".
            WeaponInfo info = WeaponDefine.getWeaponInfo(bulletType);
            if (info.crazyMode == 1)
            {
                objName = "fkzzd";
            }
            else if (info.crazyMode == 2)
            {
                objName = "sry";
            }
            else if (info.crazyMode == 3)
            {
                objName = "ltwj";
            }

            Transform tContent = crazyObj.transform.FindChild("content");
            Transform tTemp = tContent.FindChild(objName);
            // A missing effect child is spawned from the pool once and named after the effect, so
            // later messages find it by name.
            if (tTemp == null)
            {
                GameObject temp = BYResourceManager.LoadAsset("Pool", objName, false) as GameObject;
                if (temp != null)
                {
                    tTemp = temp.Spawn(tContent).transform;
                    tTemp.name = objName;
                    tTemp.parent = tContent;
                    tTemp.localPosition = Vector3.zero;
                    tTemp.localEulerAngles = Vector3.zero;
                    tTemp.localScale = Vector3.one;
                }
            }

            foreach (Transform tra in tContent)
            {
                if (tra.name.Equals(objName))
                {
                    tra.gameObject.SetActive(true);
                }
                else
                {
                    tra.gameObject.SetActive(false);
                }
            }

            StartCoroutine(waitDisable(crazyObj));
        }

        _crazyCount++;
        Debuger.LogWarning("crazyStart");
    }

    /// <summary>
    /// Hides the object after the longest startLifetime of its particle systems. If there are no
    /// particle systems, Max throws on the empty list.
    /// </summary>
    IEnumerator waitDisable(GameObject go)
    {
        List<float> fTime = new List<float>();

        ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss)
        {
            fTime.Add(ps.startLifetime);
        }

        yield return new WaitForSeconds(fTime.Max());

        go.SetActive(false);
    }

    /// <summary>
    /// Creates the countdown panel on first use and shows the content for the weapon's crazy mode.
    /// The fill drops from 1 to 0 over _crazyDuration seconds: with 10 seconds it turns red at
    /// 0.25, after 7.5 seconds, and the panel hides and resets at 0.
    /// </summary>
    IEnumerator _rageCountDown(int bulletType)
    {
        if (crazyCountDown == null)
        {
            crazyCountDown = Instantiate((GameObject)BYResourceManager.LoadAsset("Atlas_GameCommon", "Panel_rageCountDown.prefab", true)) as GameObject;
            crazyCountDown.transform.parent = uiMatch.transform;
            crazyCountDown.transform.localScale = Vector3.one;
            crazyCountDown.transform.localPosition = Vector3.zero;
        }

        float _value = 1;
        UISprite sp_countDown = crazyCountDown.transform.Find("countDown/fill").GetComponent<UISprite>();

        crazyCountDown.SetActive(true);

        string objName = "fkzzd";

        WeaponInfo info = WeaponDefine.getWeaponInfo(bulletType);
        if (info.crazyMode == 1)
        {
            objName = "fkzzd";
        }
        else if (info.crazyMode == 2)
        {
            objName = "sry";
        }
        else if (info.crazyMode == 3)
        {
            objName = "ltwj";
        }

        Transform content = crazyCountDown.transform.FindChild("content");
        foreach (Transform tra in content)
        {
            if (tra.name.Equals(objName))
            {
                tra.gameObject.SetActive(true);
            }
            else
            {
                tra.gameObject.SetActive(false);
            }
        }

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (_value <= 0)
            {
                crazyCountDown.SetActive(false);
                sp_countDown.fillAmount = 1;
                sp_countDown.color = Color.white;
                yield break;
            }
            else
            {
                if (_value <= 0.25f)
                {
                    sp_countDown.color = Color.red;
                }
                sp_countDown.fillAmount = _value;
            }
            _value -= Time.deltaTime / _crazyDuration;
        }
    }

    /// <summary>
    /// true tweens every renderer that has a _Color to dark gray (0.3) over 1 second and records
    /// the original colours. false tweens them back by index, in the same renderer order. Colors is
    /// only appended to, so a restore reads the values from the earliest true call.
    /// </summary>
    public void SceneLighting(bool state)
    {
        Renderer[] list = _currentScene.GetComponentsInChildren<Renderer>();
        int index = 0;
        foreach (Renderer r in list)
        {
            if (state)
            {
                if (Colors == null)
                {
                    Colors = new List<Color>();
                }

                if (r.material.HasProperty("_Color"))
                {
                    Colors.Add(r.material.GetColor("_Color"));
                    r.material.DOColor(new Color(0.3f, 0.3f, 0.3f), 1);
                }
            }
            else
            {
                if (r.material.HasProperty("_Color"))
                {
                    r.material.DOColor(this.Colors[index], 1);
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// body is [uid, gunType, current, total]. The bar shows current over total, so 30 of 120 fills
    /// 0.25. Match mode skips it.
    /// </summary>
    private void ProcessEnergy(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int gunType = (int)body[1].n;

        Player player = PlayerWithId(uid + "");
        if (Global.gameMode != Global.GameMode.MATCH)
        {
            float current = body[2].f;
            float total = body[3].f;
            float percent = current / total;

            player.SetCrazyEnergy(percent);
        }
    }

    /// <summary>
    /// PC skips both pool messages. Elsewhere the body is the local player's pool score.
    /// </summary>
    private void ProcessMyHandselPool(JSONObject messageObj)
    {
        if (Global.platform == Global.PlatformType.PlatformPC)
        {
            return;
        }

        JSONObject body = messageObj["body"];

        int score = (int)body.n;

        uiMatch.UpdateMyHandsPool(score);
    }

    /// <summary>
    /// Only the money field of the body is passed to the UI.
    /// </summary>
    private void ProcessHandselTotal(JSONObject messageObj)
    {
        if (Global.platform == Global.PlatformType.PlatformPC)
        {
            return;
        }

        JSONObject body = messageObj["body"];

        JSONObject moneyObj = body["money"];
        int total = (int)moneyObj.n;

        JSONObject msg = body["msg"];

        uiMatch.UpdateTotalPool(total);
    }

    /// <summary>
    /// Handled only when Global.Test is set. body is [fishId, itemId, data, count]. The count is
    /// added to the bag total, and that total, not the dropped count, is passed on: bag 3 plus drop
    /// 2 passes 5.
    /// </summary>
    private void ProcessItemDorp(JSONObject messageObj)
    {
        if (!Global.Test)
        {
            return;
        }

        int fishId = (int)messageObj["body"][0].f;
        int itemId = (int)messageObj["body"][1].f;
        string zipData = messageObj["body"][2].str;
        int num = (int)messageObj["body"][3].f;
        num = BagData.GetItemNumByItemID(itemId) + num;
        BagData.SetItemNum(itemId, num);

        Msg.KindType itemType;
        FishDefine.GetItemTypeById(itemId, out itemType);

        Game_Fish fish = FishWithId(fishId.ToString());

        SpawnItemDrop(itemId, num, fish);
    }

    /// <summary>
    /// 收到自己或者其他玩家发射子弹的消息
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessShoot(JSONObject messageObj)
    {
        // body index 0 is the server bullet id, 1 the uid, 2 the client id, 9 and 10 the energy
        // current and total, 11 the crystal type (-1 for none) and 12 the crystal count.
        JSONObject body = messageObj["body"];
        int ID = (int)body[0].n;
        int uid = (int)body[1].n;
        int clientID = (int)body[2].n;
        int crystalType = (int)body[11].n;
        int crystal = (int)body[12].n;

        Player player = PlayerWithId(uid.ToString());

        #region 服务器返回的子弹

        // Attaches the server id to the pending bullet that has the same ClientID. Hit sends a
        // normal hit only once this id is above 0.
        for (int i = 0; i < bulletList.Count; i++)
        {
            Server_Bullet item = bulletList[i];
            if (item.ClientID == clientID)
            {
                item.ID = ID;
                break;
            }
        }
        #endregion

        // Each shoot message also flushes pending hits and expires old bullets.
        Hit();

        if (ZentezaUser.Instance.uid.Equals(uid.ToString()))//是自己发射的子弹
        {
            // A confirmed own shot resets the idle timer and closes the idle alert and the error
            // panel.
            lFireSucessInterval = 0;
            if (kAlertTime.activeSelf)
            {
                StopCoroutine("ShowTimeAlert");
                kAlertTime.SetActive(false);
            }

            if (panel_error.activeSelf)
            {
                panel_error.SetActive(false);
            }
        }
        else//别人发射的子弹
        {
            // Other players' shots are replayed from the message body, because only the local
            // cannon fires from input.
            player.CannonFire(body);
        }

        if (crystalType != -1)//水晶
        {
            player.SetCrystalNum(crystal);
        }

        //更新暴能
        if (Global.gameMode != Global.GameMode.MATCH)
        {
            float current = body[9].f;
            float total = body[10].f;
            float percent = current / total;
            player.SetCrazyEnergy(percent);
        }
    }

    /// <summary>
    /// 切换炮台
    /// 这地方有点烦，需求是服务器发什么炮台Id，就切换什么炮台
    /// 然而，子弹属性需要单独计算，所以，不得不根据服务器发来的炮台Id剥离处理子弹属性
    /// {"type":"fish", "tag":"switch_cannon", "body":["53",26,53]}
    /// body[1] 26 表示前台传递过去的gunLevel，而body[2]53表示后台根据炮台等级计算出的gunID。前台实际应该使用的是body[2]!!!!
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessSwitchCannon(JSONObject messageObj)
    {
        // The body is [uid, level, type]. DNTG NPC cannons recompute their type from their big gun
        // type and the level, rather than using the sent type.
        Debug.LogError(messageObj.ToString());

        JSONObject body = messageObj["body"];
        string uidRep = body[0].ToString();

        //处理自己的炮台
        int cannonLevel = (int)body[1].n;
        int cannonType = (int)body[2].n;
        Player player = PlayerWithId(uidRep);
        if (player != null)
        {
            player.CannonLevel = cannonLevel;
            if (player.kCannon.Npc && PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                cannonType = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, cannonLevel);
            }

            player.kCannon.ChangeGun(cannonType);
        }

        //处理自己的炮台
        if (ZentezaUser.Instance.uid.Equals(uidRep))
        {
            self.current_bullet_mulriple_ = cannonLevel;
            self.SetMultiple();
            self.changeSliderValue();
        }

    }

    /// <summary>
    /// True by default. A npc_control body other than "0" keeps it true. While it is true,
    /// ProcessLockon ignores lock messages.
    /// </summary>
    public bool NpcControl = true;

    private void ProcessNpcControl(JSONObject messageObj)
    {
        NpcControl = messageObj["body"].ToString().Equals("0") ? false : true;
    }
    /// <summary>
    /// 收到鱼被子弹击中的消息
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessHit(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int playerId = (int)body[0].n;
        int fishId = (int)body[1].n;
    }

    /// <summary>
    /// 收到自己或者其他玩家集火/炸弹地的消息，十字线爆炸地方消灭整个鱼的消息，左上角刷出金额
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessExplode(JSONObject messageObj)
    {
        // body is an object with uid, score and a fish list of [id, award] pairs. The score is
        // applied before any fish dies. A first entry of "null" means no fish. Fish die even for
        // an unknown uid, but only a known player gets the special effects and coins.
        JSONObject body = messageObj["body"];
        string uid = body["uid"].ToString();
        Int64 score = (Int64)body["score"].n;

        Player player = PlayerWithId(uid);
        if (player != null)
        {
            player.Score = score;

            if (ZentezaUser.Instance.uid.Equals(uid))
            {
                self.SetCurrentCoin(score); //设置自己全局的钱
            }
        }

        List<JSONObject> fishObj = body["fish"].list;
        if (fishObj[0].ToString().Equals("null"))
        {
            return;
        }

        for (int i = 0; i < fishObj.Count; i++)
        {
            string id = fishObj[i][0].ToString();
            Game_Fish fish = FishWithId(id);
            if (fish != null)
            {
                fish.FishDead();

                if (player == null)
                {
                    continue;
                }

                int awardMoney = (int)fishObj[i][1].n;
                // Passes isBomb false, so only the non-bomb branch of SpecialFish can fire here:
                // freeze for fish 43 and stand-still for fish 52.
                SpecialFish(fish, uid, awardMoney, false);

                if (awardMoney > 0)
                {
                    SpawnCoin(fish, awardMoney, player, uid);
                }
            }
        }
    }

    /// <summary>
    /// 鱼死亡
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessCatchsweep(JSONObject messageObj)
    {
        // A single catch: fishid is [id, pay]. The score is applied first. The fish dies and then
        // goes through SpecialFish as a bomb, which may chain more hits.
        JSONObject body = messageObj["body"];

        string uid = body["uid"].ToString();

        List<JSONObject> fishInfo = body["fishid"].list;

        string fishID = fishInfo[0].ToString();

        int fishPay = (int)fishInfo[1].n;


        Int64 score = (Int64)body["score"].n;

        Player player = PlayerWithId(uid);
        if (player != null)
        {
            player.Score = score;

            if (ZentezaUser.Instance.uid.Equals(uid))
            {
                self.SetCurrentCoin(score); //设置自己全局的钱
            }
        }

        Game_Fish fish = FishWithId(fishID);

        JSONObject fishObj = body["fish"];

        if (fish != null)
        {
            fish.FishDead();

            if (player == null)
            {
                return;
            }

            SpecialFish(fish, uid, fishPay, true);

            if (fishPay > 0)
            {
                SpawnCoin(fish, fishPay, player, uid);
            }
        }
    }

    /// <summary>
    /// 爆炸收到其他玩家的被炸死的鱼，有炸弹时候会收到重复的消息
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessCatchsweepresult(JSONObject messageObj)
    {
        // body is [sitterUid, uid, fishes, score]. The score, the deaths and the coins all go to
        // the sitter. SpecialFish is not called here, so these kills start no further chains.
        JSONObject body = messageObj["body"];
        string sitterUid = body[0].ToString();
        string uid = body[1].ToString();
        List<JSONObject> fishes = body[2].list;
        Int64 score = (Int64)body[3].n;

        Player player = PlayerWithId(sitterUid);
        if (player != null)
        {
            player.Score = score;

            if (ZentezaUser.Instance.uid.Equals(sitterUid))
            {
                self.SetCurrentCoin(score); //设置自己全局的钱
            }
        }

        if (fishes[0].ToString().Equals("null"))
        {
            return;
        }

        for (int j = 0; j < fishes.Count; j++)
        {
            string id = fishes[j][0].ToString();
            int awardMoney = (int)fishes[j][1].n;

            Game_Fish fish = FishWithId(id);
            if (fish != null)
            {
                fish.FishDead();

                if (player == null)
                {
                    continue;
                }

                SpawnCoin(fish, awardMoney, player, sitterUid);
            }
        }
    }

    private void ProcessLocktimeout(JSONObject messageObj)
    {
        // Resumes every paused fish path and hides the freeze panel. It never reads the message,
        // so AddFishToScren calls it with null.
        foreach (GameObject go in mFishes)
        {
            if (go != null)
            {
                CutsceneController cc = go.GetComponent<CutsceneController>();
                if (cc)
                {
                    cc.CutsceneContinue();
                }
            }
        }

        HidenIcePanel();
    }

    /// <summary>
    /// 收到打中锁定鱼的通知
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessHitlk(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string fishId = body[0].ToString();
        string onTarget = body[1].ToString();
        string uid = body[2].ToString();
    }

    public string GetNextBGMusic(bool isCurrent = false)
    {
        // An empty list returns "". isCurrent returns the current entry without moving. Otherwise
        // the index advances modulo the length, so with two themes it alternates theme21, theme20,
        // theme21.
        if (bgm == null || bgm.Length == 0)
        {
            return string.Empty;
        }

        if (isCurrent)
        {
            return bgm[bgMusicIndex];
        }
        else
        {
            bgMusicIndex++;
            bgMusicIndex = bgMusicIndex % bgm.Length;
            return bgm[bgMusicIndex];
        }
    }

    private int bgMusicIndex;
    private string[] bgm = { "theme20", "theme21" };

    /// <summary>
    /// 增加一条新路径 
    /// </summary>
    /// <param name="fishInfo"></param>
    /// <param name="isBirth"></param>
    private void AddFishToScren(JSONObject fishInfo, bool isBirth = true)
    {
        // A new path ends an active freeze first. A path type of -1 starts a fish-wave transition;
        // any other type spawns a normal path.
        if (panel_Ice != null && panel_Ice.activeSelf)
        {
            ProcessLocktimeout(null);
        }

        List<JSONObject> soles = fishInfo[0].list;
        int pathType = (int)fishInfo[1].n;
        int clientType = (int)fishInfo[2].n;

        if (pathType == -1)
        {
            Debuger.LogWarning(fishInfo.ToString());

            if (shoalTip == null)
            {
                shoalTip = Instantiate((GameObject)BYResourceManager.LoadAsset("Atlas_GameCommon", "Panel_shoalTip.prefab", true)) as GameObject;
                shoalTip.transform.parent = uiMatch.transform;
                shoalTip.transform.localScale = Vector3.one;
                shoalTip.transform.localPosition = Vector3.zero;
            }

            shoalTip.SetActive(true);
            TweenPosition tp = shoalTip.GetComponent<TweenPosition>();
            if (tp != null)
            {
                tp.ResetToBeginning();
                tp.PlayForward();
                EventDelegate.Add(tp.onFinished, delegate ()
                {
                    shoalTip.SetActive(false);
                });
            }

            // The cannons stay flagged as in a wave until eyecatchEnd clears them, which
            // SpawnArray does.
            CutWave wave = cutWave.Spawn<CutWave>(new Vector3(-4, 0, -20));
            wave.byMaster = this;
            wave.SetArrayInfo(clientType, soles);

            foreach (GameObject player in mPlayers)
            {
                player.GetComponent<Player>().kCannon.IsCutWave = true;
            }

            foreach (GameObject go in mFishes)
            {
                if (go != null)
                {
                    CutsceneController cc = go.GetComponent<CutsceneController>();
                    if (cc)
                    {
                        cc.CutseneSpeedUp(5f, 0.2f);
                    }
                }
            }
            if (Global.gameTest)
            {
                int[] list = new int[] { 18, 20, 21 };
                List<int> temp = new List<int>(list);

                // Picks a new theme other than the current one: from current 20 the pick is 18 or
                // 21.
                temp.Remove(themeIndex);   // 去掉上次背景音乐索引
                themeIndex = temp[UnityEngine.Random.Range(0, temp.Count)];
            }

            if (PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                string name = GetNextBGMusic();
                Global.instance.StartMuisc(name, 0.9f);
            }

            ProcessBossLeave(null);
        }
        else
        {
            string pathId = string.Empty;
            // Example: client type 16 maps to "2", so the path set "Solo2" is loaded before path
            // pathType is requested from it.
            if (!pathTypeMap.TryGetValue(clientType, out pathId))
            {
                Debuger.LogError(string.Format("not found pathtype with {0}", clientType));
            }

            if (Global.Test)
                pathId = "1";

            FishPathManager.loadScenePath("Solo" + pathId);
            // Each path object the path manager produces is tracked in mFishes, so pauses,
            // speed-ups and resumes reach it.
            FishPathManager.getPathWithID("Solo" + pathId, pathType, soles, (GameObject go) =>
            {
                AddPathToList(go);
            });
        }
    }

    public void AddPathToList(GameObject fish)
    {
        // Walks backwards so RemoveAt does not skip the entry that slides into a removed slot.
        // Destroyed objects compare equal to null in Unity.
        for (int i = mFishes.Count - 1; i >= 0; i--)
        {
            if (mFishes[i] == null)
            {
                mFishes.RemoveAt(i);
            }
        }

        mFishes.Add(fish);
    }

    /// <summary>
    /// Lets every cannon act normally again after a wave.
    /// </summary>
    public void eyecatchEnd()
    {
        foreach (GameObject player in mPlayers)
        {
            player.GetComponent<Player>().kCannon.IsCutWave = false;
        }
    }

    /// <summary>
    /// Applies the same speed change to every live tracked path that has a CutsceneController.
    /// </summary>
    public void FishSpeedUp(float speed, float time)
    {
        if (mFishes == null || mFishes.Count <= 0)
        {
            return;
        }

        foreach (GameObject go in mFishes)
        {
            if (go == null)
            {
                continue;
            }
            CutsceneController cc = go.GetComponent<CutsceneController>();
            if (cc == null)
            {
                continue;
            }
            cc.CutseneSpeedUp(speed, time);
        }
    }

    /// <summary>
    /// Ends the wave state, builds the fish array, and schedules its cleanup. If no array object
    /// comes back, nothing is scheduled.
    /// </summary>
    public void SpawnArray(int _pathid, List<JSONObject> _soles)
    {
        eyecatchEnd();
        GameObject _go = FishPathManager.getFishArrayWithID("Array", _pathid, _soles);
        if (_go == null)
            return;

        StartCoroutine(waitFishArray(_go));
    }

    /// <summary>
    /// Waits for the longest active cutscene plus the longest inactive one, then destroys the fish
    /// and recycles the array. For example, 20 s active and 8 s inactive gives 28 s. Cutscenes with
    /// no children are skipped, and having no active cutscene with children makes Max throw.
    /// </summary>
    IEnumerator waitFishArray(GameObject go)
    {
        Cutscene[] _cutscene = go.GetComponentsInChildren<Cutscene>(true);

        List<float> inactiveCutsceneTimes = new List<float>();
        List<float> enabledCutsceneTimes = new List<float>();

        foreach (Cutscene cutscene in _cutscene)
        {
            if (cutscene.transform.childCount < 1)
            {
                continue;
            }

            if (cutscene.gameObject.activeSelf)
            {
                enabledCutsceneTimes.Add(cutscene.GetTotalTime());
            }
            else
            {
                inactiveCutsceneTimes.Add(cutscene.GetTotalTime());
            }
        }

        float maxTime = enabledCutsceneTimes.Max();
        if (inactiveCutsceneTimes.Count > 0)
        {
            maxTime += inactiveCutsceneTimes.Max();
        }
        yield return new WaitForSeconds(maxTime);

        Game_Fish[] fishs = go.GetComponentsInChildren<Game_Fish>(true);
        foreach (Game_Fish fish in fishs)
        {
            fish.DestroyObject(fish.gameObject);
        }

        ObjectPoolExtensions.Recycle(go);
    }

    /// <summary>
    /// 处理服务器广播
    /// </summary>
    /// <param name="messageObj"></param>
    #region 服务器广播

    private void ProcessBulletin(JSONObject messageObj)
    {
        // Queues the bulletin text. If the scroll tween is idle, the panel slides down to -75 in 1
        // second and then shows the head of the queue.
        JSONObject body = messageObj["body"];
        string content = body["content"].ToString();

        noticeList.Add(content);

        if (!noticeTweenP.enabled)
        {
            notice.transform.DOLocalMoveY(-75, 1).OnComplete(refreshNotice);
        }
    }

    private void refreshNotice()
    {
        noticeLabel.text = noticeList[0];
        // Starts and ends the scroll just beyond each side. A label 400 wide scrolls from 415 to
        // -415 over 12 seconds.
        float from = noticeLabel.width * 0.5f + 215;
        float to = -from;

        noticeTweenP.ResetToBeginning();
        noticeTweenP.from = new Vector3(from, 0, 0);
        noticeTweenP.to = new Vector3(to, 0, 0);
        noticeTweenP.duration = 12;

        noticeTweenP.PlayForward();
    }

    public void tpOnFinished()
    {
        // Drops the text just shown. The next one scrolls in, or, when the queue is empty, the
        // panel slides back to 0.
        noticeList.RemoveAt(0);
        if (noticeList.Count > 0)
        {
            refreshNotice();
        }
        else
        {
            notice.transform.DOLocalMoveY(0, 1).OnComplete(checkNotice);
        }
    }

    private void checkNotice()
    {
        // Texts that arrived while the panel slid up bring it back down.
        if (noticeList.Count > 0)
        {
            notice.transform.DOLocalMoveY(-75, 1).OnComplete(refreshNotice);
        }
    }

    #endregion

    /// <summary>
    /// 比赛开始，开始发射子弹
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessUnitgrowStart(JSONObject messageObj)
    {
        // body is [seconds, count]. Both go to MatchManager.Unitgrow after the countdown message.
        JSONObject body = messageObj["body"];
        int min = (int)body[0].n;
        int cn = (int)body[1].n;

        UIHelper.ShowMessage(string.Format("加注倒计时{0}s", min), 2.0f);

        match.Unitgrow(min, cn);
    }

    private void ProcessUnitgrowTip(JSONObject messageObj)
    {
        // The body is the number of seconds until the bet rises.
        int s = (int)messageObj["body"].n;

        UIHelper.ShowMessage(s + "s后加注", 2);
    }

    /// <summary>
    /// 更新排行
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessNewRanks(JSONObject messageObj)
    {
        // Shows at most the first five ranks, numbered from 1. Every entry, shown or not, is
        // checked for the local uid at index 3, so the player's own line is updated even below
        // fifth place.
        JSONObject body = messageObj["body"];
        List<JSONObject> ranks = body["ranks"].list;

        int max = 5;
        if (ranks.Count < max)
            max = ranks.Count;

        for (int i = 0; i < ranks.Count; i++)
        {
            JSONObject rankInfo = ranks[i];
            if (i < max)
            {
                string name = rankInfo[0].str;
                int coin = (int)rankInfo[1].n;
                int bets = (int)rankInfo[2].n;

                match.SetNewRanks(name, coin, bets, i + 1);
            }

            int uid = (int)rankInfo[3].n;
            if (ZentezaUser.Instance.uid.Equals(uid.ToString()))
            {
                int coin = (int)rankInfo[1].n;
                int count = (int)body["cn"].n;
                match.SetSelfRank(coin, count);
            }
        }
    }

    /// <summary>
    /// 比赛领奖
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessSendAward(JSONObject messageObj)
    {
        // Shows the award panel for the rank, then detaches this object from SocketManager's
        // listener.
        JSONObject body = messageObj["body"];
        int item = (int)body["item"].n;
        string reason = body["reason"].str;
        string award = body["award"].str;
        int count = (int)body["cn"].n;
        bool gotticket = body["gotticket"].b;
        List<JSONObject> top10 = body["top10"].list;
        int rank = (int)body["rank"].n;
        string datetime = body["datetime"].str;

        match.ShowMatchAwardPanel(rank, award);

        SocketManager.Instance.socketListener = null;
    }

    /// <summary>
    /// 第一节比赛结束，提示自己名次。
    /// </summary>
    /// <param name="messageObj"></param>
    private void ProcessWaitingStep2(JSONObject messageObj)
    {


        // body is [rank, secondsLeft]. The time left is stored in Match_Global before the
        // countdown starts and the next stage begins.
        JSONObject body = messageObj["body"];

        int rank = (int)body[0].n;
        int leftTime = (int)body[1].n;

        UIHelper.ShowMessage(string.Format("第一阶段获得第{0}名", rank), 3.0f);

        Match_Global.leftTime = leftTime;
        match.StartMatchCountDown();

        PlatformGameDefine.game.StartGame();
    }

    /// <summary>
    /// 加分（调试）
    /// </summary>
    /// <param name="score"></param>
    public void SendBuyBullets(int score)
    {
        // The score is written straight into the JSON as a number.
        DoSendPackage("{\"type\":\"fish\", \"tag\":\"buy\", \"body\":" + score + "}");
    }

    /// <summary>
    /// 0分（调试）
    /// </summary>
    public void SendSellBullets()
    {
        DoSendPackage("{\"type\":\"fish\", \"tag\":\"sell\"}");
    }

    /// <summary>
    /// 发送炮台修改
    /// </summary>
    public void SendSwitchCannon(int cannonType, int cannonLevel)
    {
        // The request body order is [type, level]. The server's switch_cannon reply sends [uid,
        // level, type].
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"switch_cannon\", \"body\":[" + cannonType + "," + cannonLevel + "]}";
        Debug.LogError(sendMsg);
        DoSendPackage(sendMsg);
    }

    /// <summary>
    /// 请求添加任务
    /// </summary>
    public void SendNewTask()
    {
        // Always asks for task level 0.
        var taskLevel = "" + 0;
        string message = "{\"type\":\"fish\", \"tag\":\"newtask\", \"body\":" + taskLevel + "}";
        Debuger.Log(message);
        DoSendPackage(message);
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    /// <param name="FishVecctor"></param>
    /// <param name="lockFishID"></param>
    public void SendFire(Vector3 FishVecctor, int lockFishID, Server_Bullet bullet)
    {
        // The aim point is the mouse position in the UI camera's viewport (0 to 1), formatted with
        // the invariant culture so the decimal mark is always '.'. The FishVecctor argument is not
        // read.
        string fishX = string.Empty;
        string fishY = "0";

        Vector3 fishV = Input.mousePosition;
        fishV = uCamera.ScreenToViewportPoint(fishV);
        fishX = fishV.x.ToString(CultureInfo.InvariantCulture);
        fishY = fishV.y.ToString(CultureInfo.InvariantCulture);


        // The ClientID is set before sending. ProcessShoot matches it only if the same
        // Server_Bullet is already in bulletList through AddBullet.
        bullet.ClientID = fireBulletNumber++;

        // Bullet types 5 to 9 are always sent at the desk's maximum multiple.
        if (bullet.Type > 4 && bullet.Type < 10)
        {
            bullet.Multiple = self.max_bullet_multiple_.ToString();
        }

        // The body is [uid, clientId, type, x, y, multiple, lockFishId, 0]. Player shots end with
        // 0, and NPC shots from SendNpcShoot end with 1.
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + bullet.uid + "," + bullet.ClientID + "," + bullet.Type + "," + fishX + "," + fishY + "," + bullet.Multiple + "," + lockFishID + ",0]}";

        DoSendPackage(sendMsg);
    }

    public void SendCrazyZhuanPan(Vector2 viewPos, Game_Gun gun)
    {
        string lockFishID = "-1";
        // A crazy turntable shot sends client id 0, type -1 and no lock. This body has no trailing
        // flag.
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + gun.Uid + ",0,-1," + viewPos.x.ToString(CultureInfo.InvariantCulture) + "," + viewPos.y.ToString(CultureInfo.InvariantCulture) + "," + gun.Multiple + "," + lockFishID + "]}";
        DoSendPackage(sendMsg);
    }

    public void SendNpcShoot(string uid, int type, string multiple, List<int> fishsID)
    {
        // Joins the hit fish ids with commas, unless the current boss is among them. In that case
        // only the boss id is sent: [4, 7, 9] with boss 7 sends "7", and without the boss it sends
        // "4,7,9".
        string lockFishID = string.Empty;

        for (int i = 0; i < fishsID.Count; i++)
        {
            if ((zyBoss != null) && (fishsID[i] == zyBoss.ID))
            {
                lockFishID = zyBoss.ID.ToString();
                break;
            }
            lockFishID += fishsID[i].ToString();
            if (i != fishsID.Count - 1)
            {
                lockFishID += ",";
            }
        }

        string sendMsg = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + uid + ",0," + type + ",0,0," + multiple + ",[" + lockFishID + "],1]}";
        DoSendPackage(sendMsg);
    }

    public void SendNpcLockFish(string uid, string fishid, int isLock)
    {
        // The body is [uid, fishId, isLock]. The server echoes it as a lockon message.
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"lockon\", \"body\":[" + uid + "," + fishid + "," + isLock + "]}";
        DoSendPackage(sendMsg);
    }

    #region 客户端的时候

    /// <summary>
    /// The bullet is stamped with the current client clock; Hit measures BulletTimeOut from this
    /// stamp.
    /// </summary>
    public void AddBullet(Server_Bullet bullet)
    {
        bullet.fishingMaster = this;
        bullet.TimeOut = lClientTime;
        bulletList.Add(bullet);
    }

    private float ConvertToRedForServer(float clientRad)
    {
        // Mirrors an angle across the vertical: 30 degrees becomes 180 - 30 = 150 degrees,
        // returned in radians.
        float tDeg = clientRad * Mathf.Rad2Deg;
        tDeg = 180 - tDeg;
        float newRad = tDeg * Mathf.Deg2Rad;

        return newRad;
    }

    #endregion
    public void Hit()
    {
        // First pass, over bullets that touched fish. NPC bullets always report through
        // SendNpcShoot. Own crazy bullets report through SendCrazyHit. Own normal bullets wait
        // until ProcessShoot has set their server id. Other players' bullets are never reported,
        // so only the timeout removes them.
        for (int i = 0; i < bulletList.Count; i++)
        {
            Server_Bullet bullet = bulletList[i];

            if (bullet.ShootedFish)
            {
                if (bullet.Npc)
                {
                    SendNpcShoot(bullet.uid, bullet.Type, bullet.Multiple, bullet.ShootedFishs);
                    bullet.Deleted = true;
                }
                else if (ZentezaUser.Instance.uid.Equals(bullet.uid))
                {
                    if (bullet.isCrazy)
                    {
                        SendCrazyHit(bullet.uid, bullet.Crazyid, bullet.ShootedFishs);
                        bullet.Deleted = true;
                    }
                    else
                    {
                        if (bullet.ID > 0)
                        {
                            SendHitMessage(bullet.ID, bullet.ShootedFishs);
                            bullet.Deleted = true;
                        }
                    }
                }
            }
        }

        // Second pass, backwards, removes bullets that were reported or have waited more than
        // BulletTimeOut seconds.
        for (int i = bulletList.Count - 1; i >= 0; i--)
        {
            Server_Bullet bullet = bulletList[i];
            if (bullet.Deleted || (lClientTime - bullet.TimeOut > BulletTimeOut))
            {
                bulletList.Remove(bullet);
            }
        }
    }

    public void SendHitMessage(int bulletId, List<int> fishs)
    {
        // Builds [bulletId,[f1,f2,...]]; an empty fish list gives [bulletId,[]].
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"hit\", \"body\":[" + bulletId + ",[";
        for (int i = 0; i < fishs.Count; i++)
        {
            if (i == fishs.Count - 1)
            {
                sendMsg += fishs[i];
            }
            else
            {
                sendMsg += fishs[i] + ",";
            }
        }
        sendMsg += "]]}";

        DoSendPackage(sendMsg);

    }

    public void SendHitBomb(string uid, string bombID, List<Game_Fish> fishsID)
    {
        // Only the local player's bombs are reported, and only when at least one fish was caught.
        // Fish are identified by their GameObject names, which are their ids.
        if (!ZentezaUser.Instance.uid.Equals(uid))
        {
            return;
        }

        if (fishsID.Count < 1)
        {
            return;
        }

        string sendMsg = "{\"type\":\"fish\", \"tag\":\"catchsweep\", \"body\":[" + uid + "," + bombID + ",[";

        for (int i = 0; i < fishsID.Count; i++)
        {
            sendMsg += fishsID[i].name;
            if (i != fishsID.Count - 1)
            {
                sendMsg += ",";
            }
        }
        sendMsg += "]]}";
        DoSendPackage(sendMsg);
    }

    public void SendCrazy(string uid, int _bulletType)
    {
        // Asks to start crazy mode with the given bullet type; the server answers with a crazy
        // message.
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"crazy\", \"body\":[" + uid + "," + _bulletType + "]}";
        DoSendPackage(sendMsg);
    }

    public void SendCrazyHit(string uid, string _crazyid, List<int> fishsID)
    {
        // Only the local player reports crazy hits. An empty list still sends [uid,crazyId,[]].
        if (!ZentezaUser.Instance.uid.Equals(uid))
        {
            return;
        }

        string sendMsg = "{\"type\":\"fish\", \"tag\":\"crazyhit\", \"body\":[" + uid + "," + _crazyid + ",[";

        for (int i = 0; i < fishsID.Count; i++)
        {
            sendMsg = sendMsg + fishsID[i];
            if (i != fishsID.Count - 1)
            {
                sendMsg += ",";
            }
        }

        sendMsg += "]]}";
        DoSendPackage(sendMsg);
    }

    public void SendSkill(string tag, int id)
    {
        // The id is sent as a bare number. SendSkillBreak below sends the uid as a quoted string.
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"" + tag + "\", \"body\":" + id + "}";
        Debug.LogError(sendMsg);
        DoSendPackage(sendMsg);
    }

    public void SendSkillBreak(string tag, string uid)
    {
        string sendMsg = "{\"type\":\"fish\", \"tag\":\"" + tag + "\", \"body\":\"" + uid + "\"}";
        Debug.LogError(sendMsg);
        DoSendPackage(sendMsg);
    }

    private void ProcessNewTask(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        // Starts the task countdown that Update shows every frame.
        _taskFinishTime = body["finishtime"].f;
        uiMatch.NewTask(body);
    }

    private void ProcessTaskUpdate(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        uiMatch.UpdateTask(body);
    }

    private void ProcessTaskFinish(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        uiMatch.TaskComplete(body, true);
    }

    private void ProcessTaskFail(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        uiMatch.TaskComplete(body, false);
    }

    /// <summary>
    /// Plays the task coin effect and adds the award to the local player's score right away.
    /// </summary>
    public void GetTaskAward(int award)
    {
        Player player = PlayerWithId(ZentezaUser.Instance.uid);
        SpawnCoin(award);
        player.Score += award;
    }

    public Player PlayerWithId(string uid)
    {
        // Searches every seat object, shown or hidden, by GameObject name. A missing uid returns
        // null, and a null uid throws.
        foreach (GameObject playerObject in mPlayers)
        {
            if (uid.Equals(playerObject.name))
            {
                return playerObject.GetComponent<Player>();
            }
        }
        return null;
    }

    public Game_Fish FishWithId(string fishId)
    {
        int count = FishList.Count;
        // Searches from the newest fish backwards and removes destroyed entries on the way. The
        // first match from the end is returned.
        for (int i = count - 1; i >= 0; i--)
        {
            Game_Fish fish = FishList[i];
            if (!fish)
            {
                Debuger.LogError("fish is null");
                FishList.RemoveAt(i);
            }
            else if (fishId.Equals(fish.gameObject.name))
            {
                return fish;
            }
        }
        return null;
    }

    public Game_Fish FishWithNearTouch(Game_Fish currentFish = null)
    {
        // While the pointer is over UI, the caller's fish is returned unchanged. Mobile checks the
        // first touch; other platforms check the cursor.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (UICamera.GetTouch(0).isOverUI)
            {
                return currentFish;
            }
        }
        else if (UICamera.isOverUI)
        {
            return currentFish;
        }

        Vector3 touchPos = Input.mousePosition;
        // The touch and each fish are projected onto the same plane, at the camera's distance from
        // z = 0, so they can be compared in world units.
        touchPos.z = -mCamera.transform.position.z;
        touchPos = mCamera.ScreenToWorldPoint(touchPos);

        for (int i = FishList.Count - 1; i >= 0; i--)
        {
            Game_Fish fish = FishList[i];
            if (!fish)
            {
                Debuger.LogError("fish is null");
                FishList.RemoveAt(i);
                continue;
            }

            Vector3 fishPos = mCamera.WorldToScreenPoint(fish.GetFishPos());
            fishPos.z = -mCamera.transform.position.z;
            fishPos = mCamera.ScreenToWorldPoint(fishPos);

            Vector2 offset = touchPos - fishPos;
            // Taken as a Vector2, so z is ignored. The first fish from the newest end within 1
            // world unit (squared length below 1) wins.
            if (offset.sqrMagnitude < 1f)
            {
                return fish;
            }
        }
        return currentFish;
    }

    public Game_Fish FishWithTouch(out Transform click, Game_Fish currentFish = null)
    {
        click = null;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (UICamera.GetTouch(0).isOverUI)
            {
                return currentFish;
            }
        }
        else if (UICamera.isOverUI)
        {
            return currentFish;
        }

        Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
        float distance = mCamera.farClipPlane - mCamera.nearClipPlane;
        // Casts through every collider along the camera's full depth range, and keeps only hits on
        // the Fish layer.
        RaycastHit[] hits = Physics.RaycastAll(ray, distance);
        if (hits == null || hits.Length == 0)
        {
            return currentFish;
        }

        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Fish"))
            {
                continue;
            }

            click = hit.transform;
            // currentFish is overwritten here. When there are hits but none qualifies, the method
            // returns the last candidate it examined, possibly null, instead of the caller's fish.
            currentFish = GetRootCompont<Game_Fish>(click);
            if (currentFish != null && currentFish.isViewInCam(1, 1))
            {
                return currentFish;
            }
        }

        click = null;
        return currentFish;
    }

    /// <summary>
    /// Searches the transform and its children first. If nothing is found, it walks all ancestors
    /// and keeps the topmost one that has the component. For example, a collider on a fish's child
    /// finds the Game_Fish on its parent.
    /// </summary>
    public T GetRootCompont<T>(Transform current) where T : Component
    {
        if (current == null)
        {
            return null;
        }

        T component = current.GetComponentInChildren<T>();
        if (component == null)
        {
            for (Transform parent = current.parent; parent != null; parent = parent.parent)
            {
                T found = parent.GetComponent<T>();
                if (found != null)
                {
                    component = found;
                }
            }
        }
        return component;
    }

    private void PlayEffectMusic(int effectIndex)
    {
    }

    IEnumerator ShowEnterAlert(Player player)
    {
        // The offsets scale with the player's own y: at y = -3 the enter alert sits at 1.1 × y =
        // -3.3 and the money alert at 0.6 × y = -1.8. The enter alert stays visible for 20
        // seconds.
        Vector3 position = player.transform.position;
        position.y += player.transform.position.y * 0.1f;
        kAlertEnter.transform.position = position;

        position.y -= player.transform.position.y * 0.5f;
        kAlertMoney.transform.position = position;

        kAlertEnter.SetActive(true);
        yield return new WaitForSeconds(20f);
        kAlertEnter.SetActive(false);
    }

    IEnumerator ShowTimeAlert()
    {
        // Shows a countdown of LeaveTimeOut seconds. If ProcessShoot does not stop it first, PC
        // gets an exit tip and other platforms leave the table.
        kAlertTime.SetActive(true);
        UILabel timeLabel = kAlertTime.transform.Find("Time").GetComponentInChildren<UILabel>();

        int seconds = LeaveTimeOut;
        while (seconds > 0)
        {
            timeLabel.text = string.Empty + seconds;
            yield return new WaitForSeconds(1f);
            seconds--;
        }

        if (Global.platform == Global.PlatformType.PlatformPC)
        {
            ExitTip("30秒都不发射子弹？主人您太累了，休息一下吧！");
        }
        else
        {
            OnClickBack();
        }
    }

    public void ExitTip(string content)
    {
        // Ignored in match mode and while the error panel is already open. Its OK button leads to
        // OnClickBack.
        if (Global.gameMode == Global.GameMode.MATCH || panel_error.activeSelf)
        {
            return;
        }

        panel_error.SetActive(true);
        labelError.text = content;
        UIEventListener.Get(panel_error.transform.FindChild("Button_OK").gameObject).onClick = ButtonErrorQuitHandle;
    }

    private bool isDisconnect;

    /// <summary>
    /// Only records the disconnect; OnClickBack uses the flag to choose which scene to load.
    /// </summary>
    public override void SocketDisconnect(string disconnectInfo)
    {
        isDisconnect = true;
    }

    public void ButtonErrorQuitHandle(GameObject go)
    {
        // Only the OK button does anything; the cancel name is accepted but leaves everything as
        // it is.
        if (go.name.Equals("Button_OK"))
        {
            OnClickBack();
        }
        else if (go.name.Equals("Button_Canel"))
        {
        }
    }

    public void ButtonErrorBackToSelect(GameObject go)
    {
        BackToSelect();
    }

    IEnumerator Reconnect()
    {
        SocketManager socketManager = SocketManager.Instance;
        // Yielding a plain object makes the coroutine wait one frame before connecting.
        yield return socketManager;
        socketManager.Connect(SocketConnectInfo.Instance);

        BYResourceManager.StartGame();
    }

    private void CheckEnterMessage()
    {
        // A LoadingPanel still present means ProcessEnter never ran. A UICamera is added to the
        // panel's camera so its error button can be clicked, and the table is marked disconnected.
        GameObject loadingPanel = GameObject.Find("LoadingPanel");
        if (loadingPanel != null)
        {
            loadingPanel.GetComponentInChildren<Camera>().gameObject.AddComponent<UICamera>();

            GameObject obj = loadingPanel.transform.FindChild("Panel_error").gameObject;
            obj.SetActive(true);
            isDisconnect = true;

            UIEventListener.Get(obj.transform.FindChild("Button_OK").gameObject).onClick = ButtonErrorQuitHandle;
        }
    }

    /// <summary>
    /// Disconnects and refreshes the user info. It then loads the login scene under gameTest and
    /// the game select scene otherwise.
    /// </summary>
    private void BackToSelect()
    {
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Quit from the playing game.");

        ZentezaUserUpdate.Instance.UpdateInfoNow();

        if (Global.gameTest)
        {
            BYResourceManager.LoadLevel("FKBY_Login");
        }
        else
        {
            BYResourceManager.LoadLevel("FKBY_Select");
        }
    }

    /// <summary>
    /// Leaves the table in a way that depends on the platform. Independent builds disconnect and
    /// load the desk list, or the select scene if the socket was lost or the mode is MATCH. PC only
    /// detaches the listener and quits the application.
    /// </summary>
    public override void OnClickBack()
    {
        GameObject loadingPanel = GameObject.Find("LoadingPanel");
        if (loadingPanel != null)
            Destroy(loadingPanel);

        if (Global.platform == Global.PlatformType.PlatformMoble)
        {
            Cursor.visible = true;
            Global.DestroyDontDesObj();
            base.OnClickBack();
        }
        else if (Global.platform == Global.PlatformType.PlatformIndependent)
        {
            SocketConnectInfo.Instance.roomFixseat = true;
            socketManager.socketListener = null;
            socketManager.Disconnect("Exit from the game.");
            if (Global.gameMode == Global.GameMode.SINGLE)
            {
                if (!isDisconnect)
                {
                    BYResourceManager.LoadLevel("FKBY_Desks");
                }
                else
                {
                    BYResourceManager.LoadLevel("FKBY_Select");
                }
            }
            else if (Global.gameMode == Global.GameMode.MATCH)
            {
                BYResourceManager.LoadLevel("FKBY_Select");
            }
        }
        else if (Global.platform == Global.PlatformType.PlatformPC)
        {
            socketManager.socketListener = null;
            Application.Quit();
        }
    }

    #region 特效及其他

    /// <summary>
    /// 进入锁定状态
    /// </summary>
    public void FishListStop()
    {
        //暂停鱼的移动
        foreach (GameObject go in mFishes)
        {
            // Pauses every tracked path. ProcessLocktimeout resumes them.
            if (go != null)
            {
                CutsceneController cc = go.GetComponent<CutsceneController>();
                if (cc)
                {
                    cc.CutscenePause();
                }
            }
        }
    }

    /// <summary>
    /// 锁定鱼成功时，冰冻所有鱼
    /// </summary>
    public void OpenIcePanel()
    {
        // Does nothing while a freeze or stand-still panel is up. Otherwise the ice effect plays
        // first and the panel follows 0.1 seconds later.
        if (panel_Ice != null && panel_Ice.activeSelf)
        {
            return;
        }

        GameObject effect = ObjectPool.Spawn(this.effectIce, Vector3.zero);

        StartCoroutine(SetIcePanel(effect, 0.1f));
    }

    IEnumerator SetIcePanel(GameObject effect, float time)
    {
        yield return new WaitForSeconds(time);

        // panel_Ice may hold the stand-still panel from SpecialFish, which has no countDown child.
        // That panel is destroyed and replaced with the ice panel.
        if (panel_Ice != null && panel_Ice.transform.FindChild("countDown") == null)
        {
            Destroy(panel_Ice);
            panel_Ice = null;
        }

        if (panel_Ice == null)
        {
            panel_Ice = Instantiate((GameObject)BYResourceManager.LoadAsset("Atlas_GameCommon", "panel_Ice.prefab", true)) as GameObject;
            panel_Ice.transform.parent = uiMatch.transform;
            panel_Ice.transform.localScale = Vector3.one;
            panel_Ice.transform.localPosition = Vector3.zero;
        }
        panel_Ice.SetActive(true);

        // Started by name so SpecialFish can stop it with StopCoroutine("_iceCountDown").
        StartCoroutine("_iceCountDown");
    }

    /// <summary>
    /// The fill drops by deltaTime × 0.75 / 6 per frame, which is deltaTime / 8. It turns red after
    /// 6 seconds and empties after 8, and then the countdown part hides and resets. The panel
    /// itself stays until ProcessLocktimeout hides it.
    /// </summary>
    IEnumerator _iceCountDown()
    {
        float _value = 1;
        GameObject iceCountDown = panel_Ice.transform.FindChild("countDown").gameObject;
        UISprite sp_countDown = iceCountDown.transform.FindChild("fill").GetComponent<UISprite>();
        iceCountDown.SetActive(true);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (_value <= 0)
            {
                StopCoroutine("_iceCountDown");
                iceCountDown.SetActive(false);
                sp_countDown.fillAmount = 1;
                sp_countDown.color = Color.white;
            }
            else
            {
                if (_value <= 0.25f)
                {
                    sp_countDown.color = Color.red;
                }
                sp_countDown.fillAmount = _value;
            }
            _value -= Time.deltaTime * 0.75f / 6;
        }
    }

    /// <summary>
    /// Leaves the panel object in place, so the next freeze can reuse it.
    /// </summary>
    private void HidenIcePanel()
    {
        if (panel_Ice != null)
            panel_Ice.SetActive(false);
    }

    #endregion

    #region  鱼死特殊效果  
    /// <summary>
    /// 得到类似鱼（死亡鱼针对指定的BOSS技能）
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<Game_Fish> getSimilarFish(string type)
    {
        // Collects live fish whose FishInfo type string equals the given type.
        List<Game_Fish> list = FishList;
        List<Game_Fish> fishs = new List<Game_Fish>();

        foreach (Game_Fish fishGame in list)
        {
            int id = fishGame.fishId;
            FishInfo fish = FishDefine.getFishInfo(id);

            if (fish.type == type)
            {
                fishs.Add(fishGame);
            }
        }

        return fishs;
    }

    /// <summary>
    /// 死亡鱼特殊说明（红蜘蛛。。。。。。）
    /// </summary>
    /// <param name="fishGame">死亡鱼的GameGame</param>
    private void SpecialFish(Game_Fish fishGame, string uid, int fishMoney, bool isBomb = false)
    {
        // Adds the death extras. The local player's kills may play a death sound. Fish with a
        // winning value show a cup and an explosion. Bomb kills may chain to more fish, and
        // non-bomb kills of fish 43 or 52 freeze or stop all fish.
        Player player;
        Vector3 vecWorld, vecUI;
        Transform tPlayer;
        UI_Cup cup;
        Vector3 screen, _localPlayerPos;
        GameObject _die;

        int fishId = fishGame.fishId;

        FishInfo fishInfo = FishDefine.getFishInfo(fishId);

        if (fishInfo != null)
        {
            //死亡声音
            string soudDie = fishInfo.sound_dead;
            if (!string.IsNullOrEmpty(soudDie))
            {
                if (ZentezaUser.Instance.uid.Equals(uid))
                {
                    // sound_rate is a percentage: with 30, Range(0, 100) yields 0 to 99, and 30 of
                    // those 100 values play the sound.
                    int ran = UnityEngine.Random.Range(0, 100);

                    if (ran < fishInfo.sound_rate)
                    {
                        fishGame.specialSound(soudDie);
                    }
                }
            }

            //特殊鱼死亡
            string type = fishInfo.type;
            // A special type ("0" means none) on a king fish killed by a bomb chains the explosion
            // to all live fish of the same type.
            if (!type.Equals("0"))
            {
                if (fishGame.fishType == Game_Fish.FishType.King && isBomb)
                    boomEffect(uid, fishGame, getSimilarFish(type), "yuwangzha1", "9hit", "die_king", 1.5f);
            }

            int winFish = int.Parse(fishInfo.winning);
            if (winFish > 0)
            {
                player = this.PlayerWithId(uid);

                vecWorld = player.transform.position;
                vecWorld.y += 0.4f * player.transform.localScale.y;

                vecUI = UIHelper.WorldToUI(fishGame.transform.position);

                tPlayer = vCup.FindChild(player.playerIndex.ToString());
                // A cup already under the player's slot is moved to vCup, shrunk over 0.5 seconds
                // and ended, so each player shows one cup at a time.
                if (tPlayer.childCount > 0)
                {
                    Transform uiCup = tPlayer.GetChild(0);
                    uiCup.parent = this.vCup;
                    uiCup.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
                    {
                        uiCup.GetComponent<UI_Cup>().HidenEnd();
                    });
                }

                cup = cupPrefab.Spawn(tPlayer).GetComponent<UI_Cup>();
                cup.transform.position = vecUI;
                cup.transform.localScale = Vector3.one;
                cup.ShowWinning(winFish, fishInfo, fishMoney, vecWorld);

                screen = this.mCamera.WorldToScreenPoint(fishGame.transform.position);
                screen.z = 10.0f;
                _localPlayerPos = this.mCamera.ScreenToWorldPoint(screen);
                _die = EffectMananger.SpwanEffect(mDieExplode, _localPlayerPos);
                AudioHelper.getInstance().PlayEffectSound("wining");
            }
        }

        if (isBomb)
        {
            // Integer Random.Range excludes its maximum, so ids 10 and 48 chain to 4, 5 or 6
            // random on-screen fish, id 53 to 3 or 4, and id 54 to 4, 5 or 6. Ids 30 to 34 must be
            // the matching Boss_* types for the casts to succeed.
            if (fishId == 10)  //针对有电鳗的特殊处理
            {
                int num = UnityEngine.Random.Range(4, 7); //随机个数
                boomEffect(uid, fishGame, GetRandomFishList(num), "9bullet1", "9hit", "die_dianman", 1.5f);
            }
            else if (fishId == 30) //何吞
            {
                (fishGame as Boss_hetun).explode(uid, this);
            }
            else if (fishId == 31) //电鳗
            {
                (fishGame as Boss_dianman).explode(uid, this);
            }
            else if (fishId == 32) //磐蟹
            {
                (fishGame as Boss_pangxie).explode(uid, this);
            }
            else if (fishId == 33) //剑鱼
            {
                (fishGame as Boss_jianyu).explode(uid, this);
            }
            else if (fishId == 34) //水母
            {
                (fishGame as Boss_shuimu).explode(uid, this);
            }
            else if (fishId == 48)
            {
                int num = UnityEngine.Random.Range(4, 7); //随机个数
                boomEffect(uid, fishGame, GetRandomFishList(num), "9bullet1", "9hit", "die_dianman", 1.5f);
            }
            else if (fishId == 49)
            {
                // Passes the shared FishList itself, so boomEffect's Remove takes the dead fish
                // out of that list directly.
                boomEffect(uid, fishGame, FishList, "yuwangzha1", "9hit", "die_dianman", 1.5f);
            }
            else if (fishId == 53)
            {
                boomEffect(uid, "jinguzhou_bao", fishGame, UnityEngine.Random.Range(3, 5)); //随机个数
            }
            else if (fishId == 54)
            {
                boomEffect(uid, "guichengxiang_bao", fishGame, UnityEngine.Random.Range(4, 7)); //随机个数
            }
        }
        else //三叉戟
        {
            // Ice freeze. It is skipped while any freeze panel is already up.
            if (fishId == 43)//三叉戟之冰封效果
            {
                if (panel_Ice != null && panel_Ice.activeSelf)
                {
                    return;
                }

                FishListStop();
                OpenIcePanel();
            }
            else if (fishId == 52)//三叉戟之定身效果
            {
                if (panel_Ice != null && panel_Ice.activeSelf)
                {
                    return;
                }

                // Stand-still. Any ice panel and its countdown are stopped and destroyed. The
                // "dingshen" panel is placed at the fish's UI position under the UI root and held
                // in panel_Ice.
                FishListStop();
                GameObject loadStar = PoolDefine.getPrefab("dingshen");

                if (panel_Ice != null)
                {
                    StopCoroutine("_iceCountDown");
                    Destroy(panel_Ice);
                }

                panel_Ice = Instantiate(loadStar);
                panel_Ice.transform.parent = uiMatch.transform.parent;
                Vector3 vecUI2 = UIHelper.WorldToUI(fishGame.transform.position);
                panel_Ice.transform.position = vecUI2;
                panel_Ice.transform.localRotation = Quaternion.Euler(Vector3.zero);
                panel_Ice.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Spawns the explosion at the fish and removes the fish from the target list. If no targets
    /// remain, it stops there. Otherwise it plays the chain animation and the sound, and reports
    /// the targets; SendHitBomb sends only for the local player.
    /// </summary>
    private void boomEffect(string uid, Game_Fish fish, List<Game_Fish> list, string flashname = "9bullet1", string fishnetname = "9hit", string sound = "die_dianman", float time = 1.5f)
    {
        GameObject _die = boomEffPrefab.Spawn(fish.GetFishPos());

        Fish_Special temp = _die.GetComponent<Fish_Special>();

        if (list.Contains(fish))
            list.Remove(fish);

        if (list.Count == 0)
            return;

        temp.Flash_Ani(list, time, flashname, fishnetname);

        fish.specialSound(sound);

        SendHitBomb(uid, fish.name, list);
    }

    /// <summary>
    /// Every client plays the named effect, but only the local player's client reports the random
    /// on-screen fish as bomb hits.
    /// </summary>
    private void boomEffect(string uid, string eff, Game_Fish fish, int num)
    {
        GameObject _eff = PoolDefine.getPrefab(eff);

        EffectMananger.SpwanEffect(_eff, fish.GetFishPos());

        if (!ZentezaUser.Instance.uid.Equals(uid))
        {
            return;
        }

        SendHitBomb(uid, fish.name, GetRandomFishList(num));
    }

    /// <summary>
    /// Limits the request to the fish on screen: 6 requested from 3 visible gives 3, and none
    /// visible returns the empty list. Indices come from GetRandoms.getRandoms with count - 1 and 0
    /// as bounds.
    /// </summary>
    public List<Game_Fish> GetRandomFishList(int num)
    {
        List<Game_Fish> _listfish = GetFullScreenFishList();
        int _count = _listfish.Count;

        if (_count == 0)
            return _listfish;

        if (num > _count)
            num = _count;

        int[] _array = GetRandoms.getRandoms(num, _count - 1, 0);
        List<Game_Fish> _listUse = new List<Game_Fish>();
        for (int i = 0; i < num; i++)
        {
            _listUse.Add(_listfish[_array[i]]);
        }
        return _listUse;
    }

    /// <summary>
    /// Live fish inside the camera view.
    /// </summary>
    public List<Game_Fish> GetFullScreenFishList()
    {
        List<Game_Fish> _listfish = new List<Game_Fish>();
        foreach (Game_Fish _gFish in FishList)
        {
            if (_gFish != null && _gFish.isViewInCam(1, 1))
            {
                _listfish.Add(_gFish);
            }
        }
        return _listfish;
    }

    /// <summary>
    /// Items 2034 and 2018 show no drop, and a missing fish shows none either.
    /// </summary>
    private void SpawnItemDrop(int itemId, int itemNum, Game_Fish gFish)
    {
        if (itemId == 2034 || itemId == 2018)
        {
            return;
        }

        if (gFish)
        {
            Vector3 vecViewPos = Camera.main.WorldToViewportPoint(gFish.transform.position);

            // Keeps the drop inside the screen edges: a fish at viewport x 1.1 drops at 0.92, and
            // one at -0.2 drops at 0.08.
            if (vecViewPos.x > 0.92f)
                vecViewPos.x = 0.92f;
            else if (vecViewPos.x < 0.08f)
                vecViewPos.x = 0.08f;
            if (vecViewPos.y > 0.92f)
                vecViewPos.y = 0.92f;
            else if (vecViewPos.y < 0.08f)
                vecViewPos.y = 0.08f;

            Vector3 vecUIPos = UIHelper.WorldToUI(Camera.main.ViewportToWorldPoint(vecViewPos));

            if (dropPrefab == null)
            {
                dropPrefab = BYResourceManager.LoadAsset("Pool", "dropStone", false) as GameObject;
            }
            GameObject seedItem = ObjectPool.Spawn(dropPrefab, vCoin);
            seedItem.transform.localPosition = Vector3.zero;
            seedItem.transform.localScale = Vector3.one;
            seedItem.transform.position = vecUIPos;
            // The world position is set first, then local z is reset to 0 so the drop stays on the
            // UI plane.
            seedItem.transform.localPosition = new Vector3(seedItem.transform.localPosition.x, seedItem.transform.localPosition.y, 0);

            Game_Drop drop = seedItem.GetComponent<Game_Drop>();
            drop.Init(itemId, itemNum);
        }
    }
    #endregion

    #region  金币动画

    /// <summary>
    /// Coin effect for a task award: a score label at a fixed point (0.9, -0.4, -20) and five coins
    /// flying to the local player's coin target.
    /// </summary>
    private void SpawnCoin(int awardMoney)
    {
        float aolColumn = 0.3f;                     //爆炸半径  
        int coinRank = 5;                           //币的列  
        float coinSize = 2.0f;                      //币的大小  
        string coinOverlay = "5";

        Vector3 screen = new Vector3(0.9f, -0.4f, -20.0f);
        Vector3 _localPlayerPos = screen;

        GameObject power = EffectMananger.SpwanEffect(this.scorePrefab, _localPlayerPos);

        TweenAlpha tweenAlpha = power.GetComponentInChildren<TweenAlpha>();
        tweenAlpha.duration = 0.2f;
        tweenAlpha.delay = 0.2f;
        tweenAlpha.PlayForward();

        UILabel label = power.GetComponentInChildren<UILabel>();
        label.bitmapFont = font1;
        if (label != null)
        {
            int priceSize2 = 40;
            label.fontSize = priceSize2 * 2;

            label.text = awardMoney.ToString();
        }

        while (coinRank > 0)
        {
            // screen keeps the previous offsets, so each coin lands within 0.3 of the one before
            // it, not within 0.3 of the start point.
            Vector2 point = UnityEngine.Random.insideUnitCircle;
            screen.z = -18.0f;
            screen.x += point.x * aolColumn;
            screen.y += point.y * aolColumn;

            Game_Coin coin = kCoinPrefab.Spawn(screen).GetComponent<Game_Coin>();
            Player player = PlayerWithId(ZentezaUser.Instance.uid);
            coin.LoadInfo(player.kCannon.coinEnd.transform, coinSize);
            coinRank--;
        }
    }

    private void SpawnCoin(Game_Fish fish, int fishMoney, Player player, string uid)
    {
        // All coin and label settings come from the per-fish CoinInfo.
        CoinInfo coinInfo = FishDefine.getCoinInfo(fish.fishId);

        float coinSpawnDiameter = coinInfo.coinSpawnDiameter;                     //爆炸半径  
        int coinNumber = coinInfo.coinNumber;                           //币的列  
        float coinSize = coinInfo.coinSize;                      //币的大小  
        float coinNumberSize = coinInfo.coinNumberSize;               //文本大小 
        string coinOverlay = coinInfo.coinOverlay;
        float coinStayTime = coinInfo.coinStayTime;        //文字停留时间  
        float coinDelayTime = coinInfo.coinDelayTime;      //文字延迟时间                   
        int coinNumberType = coinInfo.coinNumberType;     //分数类型 0自己  大1他人   小2    

        //计算产生位置  
        Vector3 pos = UIHelper.WorldToUI(fish.transform.position); //鱼类所在的位置

        Vector3 posS = pos;
        // The score label appears 0.2 UI units above the fish.
        posS.y += 0.2f;

        GameObject tScorePowerGongxi = ObjectPool.Spawn(scorePrefab, vCoin);
        tScorePowerGongxi.transform.position = posS;
        tScorePowerGongxi.transform.localScale = Vector3.one;

        Game_FishNet _nf = tScorePowerGongxi.GetComponent<Game_FishNet>();
        if (_nf != null)
        {
            // The label object lives for the stay time plus the delay time, matching the length of
            // its fade.
            _nf.mTime = coinStayTime + coinDelayTime;
            _nf.enabled = true;
        }

        TweenPosition tpVideoJbAdd = tScorePowerGongxi.GetComponentInChildren<TweenPosition>();
        tpVideoJbAdd.ResetToBeginning();
        tpVideoJbAdd.PlayForward();

        TweenScale tsVideoJbAdd = tScorePowerGongxi.GetComponentInChildren<TweenScale>();
        tsVideoJbAdd.ResetToBeginning();
        tsVideoJbAdd.PlayForward();

        TweenAlpha taVideoJbAdd = tScorePowerGongxi.GetComponentInChildren<TweenAlpha>();
        taVideoJbAdd.ResetToBeginning();
        taVideoJbAdd.duration = coinStayTime;
        taVideoJbAdd.delay = coinDelayTime;
        taVideoJbAdd.PlayForward();

        UILabel labVideoJbAdd = tScorePowerGongxi.GetComponentInChildren<UILabel>();
        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            if (coinNumberType > 0)
                labVideoJbAdd.bitmapFont = font2;
            else
                labVideoJbAdd.bitmapFont = font1;
        }
        else
        {
            labVideoJbAdd.bitmapFont = font3;
        }

        int priceSize2 = 40;
        // The font size scales from 40: a coinNumberSize of 1.5 gives 60.
        labVideoJbAdd.fontSize = (int)(priceSize2 * coinNumberSize);
        labVideoJbAdd.text = fishMoney.ToString();

        StartCoroutine(coinAni(coinNumber, coinSpawnDiameter, coinSize, pos, player.kCannon.coinEnd.transform, uid));

        // Only the local player's kills add to the coin pile, 2.5 seconds later.
        if (ZentezaUser.Instance.uid.Equals(uid))
            StartCoroutine(_addPile(fishMoney, coinOverlay));

        if (coinNumberType > 0)
        {
            // Big scores (coinNumberType above 0) clear the controller and reassign it, loading it
            // once into rac.
            Animator tAnimator = this.GetComponent<Animator>();
            tAnimator.runtimeAnimatorController = null; //动画控制器播放动画
            if (rac == null)
            {
                rac = BYResourceManager.LoadAsset("UICommon", "Main Camera", true) as RuntimeAnimatorController;
            }

            tAnimator.runtimeAnimatorController = rac;
        }
    }

    RuntimeAnimatorController rac;

    /// <summary>
    /// Places coinNumer coins at random points within diameter of the fish. All coins are spawned
    /// in the same frame, and the last one is marked through SetLastOne.
    /// </summary>
    IEnumerator coinAni(int coinNumer, float diameter, float coinSize, Vector3 fishPos, Transform player, string uid)
    {
        Vector3 playerPos = player.position;
        Vector3[] initPos = new Vector3[coinNumer];
        Vector3 nearestPos = Vector3.zero; //鱼死亡分数飞向的目标点
        float lastDistance = 0; //最近点
        for (int i = 0; i < coinNumer; i++)
        {
            Vector2 randomPos = UnityEngine.Random.insideUnitCircle * diameter;
            Vector3 newPos = Vector3.zero;
            newPos.x = fishPos.x + randomPos.x;
            newPos.y = fishPos.y + randomPos.y;
            newPos.z = fishPos.z;
            initPos.SetValue(newPos, i);
            // The distance is measured from fishPos, not newPos, so every pass gets the same value
            // and nearestPos always ends as fishPos.
            float distance = Vector3.Distance(fishPos, playerPos);
            if (i == 0)
            {
                lastDistance = distance;
                nearestPos = fishPos;
            }
            else if (distance < lastDistance)
            {
                lastDistance = distance;
                nearestPos = fishPos;
            }
        }

        //计算三阶贝塞尔曲线控制点，点3
        Vector3 point3 = Vector3.zero;

        // The curve control point sits two thirds of the way to the player, pushed sideways by a
        // fifth of the fish-to-player vector. With the fish at (0, 0) and the player at (3, -6),
        // center is (2, -4), temp is (0.6, -1.2) and point3 is (0.8, -4.6).
        Vector3 center = ((playerPos * 2) / 3) + (fishPos / 3);
        Vector3 temp = playerPos - fishPos;
        temp /= 5;
        point3 = center + new Vector3(temp.y, -temp.x, temp.z);

        int index = 0;
        while (coinNumer > 0)
        {
            Game_Coin coinObj = kCoinPrefab.Spawn(vCoin).GetComponent<Game_Coin>();
            coinObj.transform.position = initPos[index];
            coinObj.transform.localScale = Vector3.one;

            coinObj.SetUid(uid);
            coinObj.Init(player, coinSize * 0.7f, nearestPos, point3);

            index++;
            coinNumer--;
            if (coinNumer == 0)
            {
                coinObj.SetLastOne();
            }
            float time = index * 0.01f;
        }
        yield return null;
    }

    /// <summary>
    /// Waits 2.5 seconds before the pile grows.
    /// </summary>
    IEnumerator _addPile(int fishMoney, string overlay)
    {
        yield return new WaitForSeconds(2.5f);
        Game_Piles piles = FKBY_Singleton<Game_Piles>.Instance;
        piles.AddPile(fishMoney, overlay);
    }

    /// <summary>
    /// Sets the score 2 seconds later, replacing it rather than adding to it.
    /// </summary>
    IEnumerator _addScore(Player _player, int _score)
    {
        yield return new WaitForSeconds(2.0f);
        _player.Score = _score;
    }
    #endregion

    /// <summary>
    /// The OnDead handler removes the fish from FishList. Adding the same fish twice leaves two
    /// entries and two handlers.
    /// </summary>
    public void AddFish(Game_Fish fish)
    {
        fish.OnDead += delegate ()
        {
            FishList.Remove(fish);
        };

        FishList.Add(fish);
    }
    /// <summary>
    /// Once the list holds more than 40 bullets, the oldest is recycled before the new one is
    /// added. Its entry leaves the list only through its own OnDead handler.
    /// </summary>
    public void AddBullet(Game_Bullet bullet)
    {
        bullet.OnDead += delegate ()
        {
            BulletList.Remove(bullet);
        };

        if (BulletList.Count > 40)
        {
            BulletList[0].OnRecycle();
        }

        BulletList.Add(bullet);
    }

    /// <summary>
    /// 用于表示像服务器发送消息
    /// </summary>
    private System.Action<string> DoSendPackage;

    private WindowsProcess windowProcess;

    private BYServer byServer;

    /// <summary>
    /// Filled by ProcesserRegister and read by SocketReceiveMessage.
    /// </summary>
    public Dictionary<string, Action<JSONObject>> ProcesserMap;

    /// <summary>
    /// true shows the background, plays two sounds and turns on the "raoluan" child if there is
    /// one. false hides the background and ends the crazy music.
    /// </summary>
    public void SetCrazyEffectActive(bool state)
    {
        if (state)
        {
            effect_crazyBg.SetActive(true);
            AudioHelper.getInstance().PlayEffectSound("crazyTime");
            AudioHelper.getInstance().PlayEffectSound("sound_kuanghuan");

            Transform content = effect_crazyBg.transform.FindChild("raoluan");
            if (content != null)
                content.gameObject.SetActive(true);
        }
        else
        {
            effect_crazyBg.SetActive(false);
            Global.instance.CrazyMusic(false);
        }
    }

    private Transform SoundNode;
}
