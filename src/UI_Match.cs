/*
 * Runs the HUD of a fishing room. It wires NGUI click and drag handlers for two sliding side
 * panels, the leave dialog and the full-screen toggle, and keeps the bet per shot clamped to a
 * min/max range. It also shows task progress, pool numbers, a disconnect countdown and the aim
 * markers. Start adapts the UI root to narrow screens, registers the click handlers, seeds each
 * panel's open flag from its scene position, then sets up the cursor, the guide and the game-mode
 * layout. Task bodies arrive as JSONObject: NewTask fills the shared taskFishID map that
 * UpdateTask later reads, so NewTask must come first.
 */
using UnityEngine;
using System.Collections;
using Altelix.Debuger;
using DG.Tweening;
using System.Collections.Generic;
using SimpleFramework;

/// <summary>
/// 单人比赛场 
/// </summary>
public class UI_Match : MonoBehaviour
{

    /// <summary>
    /// Room controller that receives back navigation and the award and new-task requests.
    /// </summary>
    public BYMaster mFishing;

    public Self self;

    public Function function;

    public Back back;

    public GameObject button_assist;

    public GameObject button_gift;

    public GameObject button_back;
    //加注最小银子
    public UILabel coin_once;
    //getter
    public int mCoinOnce
    {
        get
        {
            return _m_coinOne;
        }

        // The setter stores any value as given; only setCoinOnce clamps it into the min/max range.
        set
        {
            _m_coinOne = value;
        }

    }

    /// <summary>
    /// Step added or removed by addCoinOnce and subCoinOnce.
    /// </summary>
    private int addOnce;
    //红包掉落总金额
    public GameObject panel_handsel;
    //红包底部摆放位置;
    public Transform handselTweenPos1;
    public Transform handselTweenPos2;
    //界面底部跑马灯
    public GameObject panel_notice;
    public GameObject label_notice;
    //间隔时间
    public float panelRepeatTime;
    //界面跑马灯摆放位置；
    public Transform noticeTweenPos1;
    public Transform noticeTweenPos2;
    public GameObject panel_assist;

    public GameObject panel_gift;

    public GameObject panel_back;

    public GameObject panel_guide;

    public GameObject panel_task;

    public GameObject panel_HandselWinning;
    //红包池动态数字
    public UILabel[] label_num;
    //红包
    [SerializeField]
    private GameObject panel_packets;

    public GameObject frontSight;
    //鼠标移动时的准星；
    public GameObject mouseSight;

    public GameObject breakTip;

    private bool pressedAdd;
    //辅助面板箭头当前是否为展开状态
    private bool assistOpen;
    //礼物面板箭头当前是否为展开状态
    private bool giftOpen;

    private bool noticeShow;//标记是否正在显示通知面板
    /// <summary>
    /// Cleared when the winning panel opens and set again by resetLineCoinOnce.
    /// </summary>
    private bool isRefreshing = true;
    //当前任务
    public Tasks gameTask;
    //鱼ID对应的图标名
    private static Dictionary<int, string> fishIDToFishIcon = new Dictionary<int, string>()
	{
	    {1, "小黄鱼"},
		{2, "小海龟"},
		{3, "小水母"},
		{4, "小丑鱼"},
		{5, "比目鱼"},
		{6, "河豚"},
		{7, "鸭嘴冰鱼"},
		{8, "灯笼鱼"},
		{9, "海龟"},
		{10, "电鳗"},
		{11, "魔鬼鱼"},
		{12, "剑鱼"},
		{13, "鲨鱼"},
		{14, "黄金鸭嘴冰鱼"},
		{15, "黄金灯笼鱼"},
		{16, "黄金电鳗"},
		{17, "黄金魔鬼鱼"},
		{18, "金鲨"},
		{19, "海怪"},
		{20, "海怪"},
		{21, "小水母鱼王"},
		{22, "小丑鱼鱼王"},
		{23, "河豚鱼王"},
		{24, "灯笼鱼鱼王"},
		{25, "彩鲨"}
    };

    /// <summary>
    /// Static, so every UI_Match instance shares it; NewTask rebuilds it and UpdateTask indexes it,
    /// which throws KeyNotFoundException for a fish id NewTask never added.
    /// </summary>
    private static Dictionary<int, int> taskFishID = new Dictionary<int, int>();// key :fishID, value : 任务中的位置 1或者2
    //当前宝箱持有的奖励
    private int award;
    //红包池界面
    public Handsel handsel;
    //获得红包界面
    public GameObject panel_newHandsel;
    //全屏按扭
    public GameObject btn_fullScreen;
    //带入最小值除以最大值
    private int _coinOnceMin;
    /// <summary>
    /// Upper bound used by setCoinOnce and the denominator of AddOnceValue.
    /// </summary>
    private int _coinOnceMax;
    //门票值和带入最小值的关系
    private int _gunCoinMin;
    //炮的當前加注值
    private int _m_coinOne;


    //初始化后保存的加注毛毛
    private int init_line_m_CoinOnce;
    //间变的加注毛毛
    private int line_m_CoinOnce;
    //小数点保留位位数
    private int decimalPlace;

    #region Info UI

    public UILabel nickName;
    public UISprite avatar;
    public UILabel label_holdCoin;
    public UILabel label_lv;

    /// <summary>
    /// Copies nickname, avatar and level from the ZentezaUser singleton; avatar numbers below 1
    /// fall back to 1, e.g. avatarNo 0 shows sprite avatar_1.
    /// </summary>
    public void UpdateInfo()
    {
        ZentezaUser eu = ZentezaUser.Instance;
        nickName.text = eu.nickname;

        avatar.spriteName = "avatar_" + (eu.avatarNo < 1 ? 1 : eu.avatarNo);
        label_lv.text = "[b]Lv." + eu.level;								//显示主角等级
    }

    #endregion

    private void Start()
    {
        UIRoot uiroot = GetComponentInParent<UIRoot>();
        // Width over height, e.g. 1024x768 gives 1.333, below the threshold, so the root gets a
        // manual height of 800; 1920x1080 (1.778) leaves the root as configured.
        float aspectRatio = (float)System.Convert.ToDouble(Screen.width) / (float)System.Convert.ToDouble(Screen.height);
        if (aspectRatio < 1.4953271f)
        {
            uiroot.manualHeight = 800;
        }

        //初始化Lua
        if (Global.useLua)
        {
            // With Lua enabled, a new FKBY_Game object is created to host a LuaBehaviour.
            var mFishingLuaBehaviour = new GameObject("FKBY_Game");
            mFishingLuaBehaviour.AddComponent<LuaBehaviour>();
        }

        UIEventListener.Get(button_assist).onClick = ButtonOnClickHandle;
        UIEventListener.Get(button_gift).onClick = ButtonOnClickHandle;
        UIEventListener.Get(button_back).onClick = ButtonOnClickHandle;
        UIEventListener.Get(btn_fullScreen).onClick = ButtonOnClickHandle;
        // Open flags start from where the panels sit in the scene, using the same -60 threshold as
        // the drag and click handlers.
        assistOpen = panel_assist.transform.localPosition.x <= -60f;
        giftOpen = panel_gift.transform.localPosition.x <= -60f;
        CursorSet();
        initGuide();
        // Runs last; in match mode it hides the assist panel's parent and adds the match panel.
        SetGameUI(Global.gameMode);
    }

    #region Guide

    public void initGuide()
    {
        // ShowGuide is started through Invoke by name after 3 seconds, so that method must keep
        // its name; without a new guide the panel is hidden at once.
        if (Global.NewGuide)
        {
            Invoke("ShowGuide", 3.0f);
        }
        else
        {
            NGUITools.SetActive(panel_guide, false);
        }
    }

    private void ShowGuide()
    {
        NGUITools.SetActive(panel_guide, true);
        panel_guide.GetComponent<UI_Guide>().StartAnimation(false);
    }

    #endregion

    public float getLineCoinOnce()
    {
        return line_m_CoinOnce;
    }

    public float getInitLineCoinOnce()
    {
        return init_line_m_CoinOnce;
    }

    public void resetLineCoinOnce(float rate)
    {
        // Restores the line value saved at init and turns pool refreshing back on.
        line_m_CoinOnce = init_line_m_CoinOnce;
        isRefreshing = true;
    }
    //红包池随机数
    private void RefreshNum()
    {
        // Replaces every character of each pool label with a random digit 0 to 9, keeping its
        // length, e.g. "600" may become "372".
        for (int i = 0; i < label_num.Length; i++)
        {
            char[] text = label_num[i].text.ToCharArray();
            for (int j = 0; j < text.Length; j++)
            {
                string str = Random.Range(0, 10) + string.Empty;
                text[j] = str[0];
            }
            label_num[i].text = new string(text);
        }
    }
    //重置红包池
    private void reSetHandselNum(int num)
    {
        // Sets the two pool labels to fixed multiples of num, e.g. num 3 gives 600 and 900.
        label_num[0].text = (200 * num) + "";
        label_num[1].text = (300 * num) + "";
    }

    #region 鼠标事件


    public void ButtonOnDragHandle(GameObject go, Vector2 delta)
    {
        // Buttons are matched by GameObject name. The assist panel follows the drag delta along x;
        // the result is clamped to [-120, 0] and y and z are reset to 0.
        if (button_assist.name.Equals(go.name))
        {
            panel_assist.transform.localPosition += new Vector3(delta.x, 0);
            float value = panel_assist.transform.localPosition.x;
            panel_assist.transform.localPosition = new Vector3(Mathf.Clamp(value, -120, 0), 0);
        }
        else if (button_gift.name.Equals(go.name))
        {
            // The gift panel moves against the drag, e.g. x -100 dragged right by 20 becomes -120.
            panel_gift.transform.localPosition -= new Vector3(delta.x, 0);
            float value = panel_gift.transform.localPosition.x;
            panel_gift.transform.localPosition = new Vector3(Mathf.Clamp(value, -120, 0), 0);
        }
    }

    public void ButtonOnDragEndHandle(GameObject go)
    {
        // On release a panel at or left of -60 snaps to -120 and counts as open; otherwise it
        // snaps back (assist to -30, gift to 0) and counts as closed. The arrow is flipped only
        // when the open state changes, because SetSprite toggles on every call. E.g. assist at -80
        // with assistOpen false tweens to -120, flips the arrow and sets assistOpen.
        AudioHelper.getInstance().PlayOnClickAudio("onDrag");
        if (button_assist.name.Equals(go.name))
        {
            float value = panel_assist.transform.localPosition.x;
            if (value <= -60f)
            {
                if (value > -120f)
                {
                    panel_assist.transform.DOLocalMoveX(-120, 0.5f).SetEase(Ease.OutQuad);
                }
                if (!assistOpen)
                {
                    SetSprite(button_assist, "tanchu");
                }
                assistOpen = true;
            }
            else
            {
                if (value < 0)
                {
                    panel_assist.transform.DOLocalMoveX(-30, 0.5f).SetEase(Ease.OutQuad);
                }
                if (assistOpen)
                {
                    SetSprite(button_assist, "shouhui");
                }
                assistOpen = false;
            }
        }
        else if (button_gift.name.Equals(go.name))
        {

            float value = panel_gift.transform.localPosition.x;
            if (value <= -60f)
            {
                if (value > -120f)
                {
                    panel_gift.transform.DOLocalMoveX(-120, 0.5f).SetEase(Ease.OutQuad);
                }
                if (!giftOpen)
                {
                    SetSprite(button_gift, "popup1");
                }
                giftOpen = true;
            }
            else
            {
                if (value < 0)
                {
                    panel_gift.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutQuad);
                }
                if (giftOpen)
                {
                    SetSprite(button_gift, "popup3");
                }
                giftOpen = false;
            }
        }
    }



    public void ButtonOnClickHandle(GameObject go)
    {
        // Dispatches by the clicked object's name; input is ignored while the guide is unfinished.
        // The assist and gift buttons decide open or closed from the panel position, not from the
        // stored flags.
        if (check_is_Guide())
        {
            return;
        }
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (button_assist.name.Equals(go.name))
        {
            if (panel_assist.transform.localPosition.x <= -60f)
            {

                ShowAssistPanel(false);
            }
            else
            {
                ShowAssistPanel(true);
            }
        }
        else if (button_gift.name.Equals(go.name))
        {
            // The gift threshold is -60, matching the drag clamp of gift x in [-120, 0].
            // ShowFunPanel moves it to 0 or -120.
            if (panel_gift.transform.localPosition.x <= -60f)
            {
                ShowFunPanel(false);
            }
            else
            {
                ShowFunPanel(true);
            }
        }
        else if (button_back.name.Equals(go.name))
        {
            // Plain assignment replaces the dialog's listeners, so opening it again does not stack
            // handlers.
            UIEventListener.Get(back.button_OK).onClick = BackButtonHandle;
            UIEventListener.Get(back.button_cancel).onClick = BackButtonHandle;
            panel_back.SetActive(true);
            UIHelper.On_UI_Show(panel_back);
        }
        else if (btn_fullScreen.name.Equals(go.name))
        {
            bool full = !Screen.fullScreen;
            // Keeps the monitor's current resolution and only inverts the full-screen flag.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, full);
        }
    }


    #region 辅助功能



    #endregion


    #region 更多功能


    private void FunctionButtonHandle(GameObject go)
    {
        // Plays the click sound once the guide is complete, then matches the clicked object by
        // name against the function buttons.
        if (check_is_Guide())
        {
            return;
        }
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (function.button_recharge.name.Equals(go.name))
        {

        }
        else if (function.button_activity.name.Equals(go.name))
        {

        }
        else if (function.button_explain.name.Equals(go.name))
        {

        }
        else if (function.button_setting.name.Equals(go.name))
        {

        }
        else if (function.button_bag.name.Equals(go.name))
        {
        }
    }


    #endregion


    #region 离开房间
    private void BackButtonHandle(GameObject go)
    {
        // The click sound plays before the guide check here. OK leaves the room: a client loads
        // the FKBY_Select scene, otherwise the room controller handles the exit, and either way
        // the lobby music starts.
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (check_is_Guide())
        {
            return;
        }
        if (back.button_OK.name.Equals(go.name))
        {
            if (Global.IsClient)
            {
                BYResourceManager.LoadLevel("FKBY_Select");
            }
            else
            {
                mFishing.OnClickBack();
            }
            Global.instance.StartMuisc("dating", 0.9f);
        }
        else if (back.button_cancel.name.Equals(go.name))
        {
            // Cancel deactivates the dialog only after its hide tween completes.
            TweenParams param = new TweenParams().OnComplete(() =>
            {
                panel_back.SetActive(false);
            });
            UIHelper.On_UI_Hiden(panel_back, param);
        }
    }

    public void LoadSelect(GameObject go)
    {
        // Same exit path as the dialog's OK button, but it first deactivates the given object and
        // skips the guide check.
        go.SetActive(false);
        if (Global.IsClient)
        {
            BYResourceManager.LoadLevel("FKBY_Select");
        }
        else
        {
            mFishing.OnClickBack();
        }

        Global.instance.StartMuisc("dating", 0.9f);
    }

    #endregion

    #endregion
    #region 按钮动画

    private void SetSprite(GameObject _object, string _name)
    {
        // Mirrors the first child horizontally by negating its x scale, so each call toggles the
        // arrow direction; y and z scale are forced to 1.
        Transform child = _object.transform.GetChild(0);
        child.localScale = new Vector3(-child.localScale.x, 1, 1);
    }

    #endregion
    #region 左上加减银子

    //左上加减银子
    public void addCoinOnce()
    {
        // Steps the bet by addOnce; setCoinOnce then clamps it into [_coinOnceMin, _coinOnceMax]
        // and updates the label.
        mCoinOnce += addOnce;
        setCoinOnce();
    }

    public void subCoinOnce()
    {
        mCoinOnce -= addOnce;
        setCoinOnce();
    }

    public float AddOnceValue()
    {
        // Float division, e.g. min 100 and max 1000 give 0.1; a max of 0 gives infinity, or NaN
        // when min is also 0.
        return (float)_coinOnceMin / (float)_coinOnceMax;
    }

    public void setCoinOnce()
    {
        // Mathf.Clamp works on floats here and the result is cast back to int; the label always
        // shows the clamped value.
        mCoinOnce = (int)Mathf.Clamp(mCoinOnce, _coinOnceMin, _coinOnceMax);

        coin_once.text = mCoinOnce.ToString();
    }

    public void DragAddCoinOnce(float _value)
    {
        // Maps a slider value to a bet: the value is clamped to [0, 0.9], rounded to 4 decimals
        // through its string form, scaled by the max, added to the min, then clamped. With min 100
        // and max 1000, 0.5 gives 100 + 500 = 600 and 0.9 gives 100 + 900 = 1000.
        float _clampvalue = Mathf.Clamp(_value, 0, 0.9f);

        decimal _round = decimal.Round(decimal.Parse(_clampvalue.ToString()), 4);

        mCoinOnce = _coinOnceMin + (int)((decimal)_coinOnceMax * _round);
        setCoinOnce();
    }
    #endregion


    //引导的时候 不让其他按扭暗自操作
    public bool check_is_Guide()
    {
        // True while Global.CompleteGuide is false.
        return !Global.CompleteGuide;
    }


    /// <summary>
    /// 显示红包获得界面
    /// </summary>
    public void OpenHandselWinning()
    {
        // Does nothing while the guide tag in PlayerPrefs is 0 or missing; otherwise it stops pool
        // refreshing and shows the panel.
        if (PlayerPrefs.GetInt(UI_Guide.Guide_tag, 0) == 0)
        {
            return;
        }
        isRefreshing = false;
        panel_HandselWinning.SetActive(true);
    }


    /// <summary>
    /// 显示领红包面板
    /// </summary>
    public void ShowPanelPackets()
    {
        // Only one packets panel exists at a time.
        Game_Packets game_Packets = FindObjectOfType(typeof(Game_Packets)) as Game_Packets;
        if (game_Packets != null)
            return;
        // The copy is placed under the object named UI Root at its origin with unit scale; if no
        // object has that name, the next line throws.
        GameObject panel_packets1 = GameObject.Instantiate(panel_packets) as GameObject;
        GameObject uiroot = GameObject.Find("UI Root");
        panel_packets1.transform.SetParent(uiroot.transform);
        panel_packets1.transform.localPosition = Vector3.zero;
        panel_packets1.transform.localScale = Vector3.one;
    }


    #region 任务

    private void TaskButtonHandle(GameObject go)
    {

        // Claims the held award, requests a new task, clears the award and hides the button;
        // unlike the other handlers there is no guide check.
        if (gameTask.buttonAward.name.Equals(go.name))
        {
            mFishing.GetTaskAward(award);
            mFishing.SendNewTask();
            award = 0;
            NGUITools.SetActive(gameTask.buttonAward, false);
        }
    }

    public void NewTask(JSONObject body)
    {
        // Rebuilds the task panel from body["fishes"], where each entry is [fishId, target,
        // killed] for slot 1 or 2. Both slots and the id map are cleared first, so a task with one
        // fish leaves slot 2 blank.
        NGUITools.SetActive(panel_task, true);
        taskFishID.Clear();
        gameTask.iconFish1.spriteName = string.Empty;
        gameTask.labelTotal1.text = string.Empty;
        gameTask.labelKilled1.text = string.Empty;
        gameTask.iconFish2.spriteName = string.Empty;
        gameTask.labelTotal2.text = string.Empty;
        gameTask.labelKilled2.text = string.Empty;
        bool isTask1Complete = true; bool isTask2Complete = true;
        List<JSONObject> selfFishes = body["fishes"].list;
        // The first entry is read before the count check, so an empty list throws here; a JSON
        // null entry returns with the panel cleared and the buttons unchanged.
        if (selfFishes[0].ToString().Equals("null"))
        {
            return;
        }
        if (selfFishes.Count > 0)
        {
            JSONObject selfFish1 = selfFishes[0];
            int fishId1 = (int)selfFish1[0].n;
            // Add throws if both entries carry the same fish id, and the icon lookup throws for
            // ids outside 1 to 25.
            taskFishID.Add(fishId1, 1);
            isTask1Complete = false;
            gameTask.iconFish1.spriteName = fishIDToFishIcon[fishId1];
            gameTask.labelTotal1.text = "/" + selfFish1[1].n;
            gameTask.labelKilled1.text = selfFish1[2].n.ToString();
            if (selfFish1[2].n >= selfFish1[1].n)
            {
                isTask1Complete = true;
            }
        }
        if (selfFishes.Count > 1)
        {
            JSONObject selfFish2 = selfFishes[1];
            int fishId2 = (int)selfFish2[0].n;
            taskFishID.Add(fishId2, 2);
            isTask2Complete = false;
            gameTask.iconFish2.spriteName = fishIDToFishIcon[fishId2];
            gameTask.labelTotal2.text = "/" + selfFish2[1].n;
            gameTask.labelKilled2.text = selfFish2[2].n.ToString();
            if (selfFish2[2].n >= selfFish2[1].n)
            {
                isTask2Complete = true;
            }
        }

        // A missing slot counts as complete, e.g. fishes [[5,10,10]] completes slot 1 and shows
        // the award button.
        if (isTask1Complete && isTask2Complete)
        {
            NGUITools.SetActive(gameTask.buttonTime, false);
            NGUITools.SetActive(gameTask.buttonAward, true);
        }
        else
        {
            NGUITools.SetActive(gameTask.buttonTime, true);
            NGUITools.SetActive(gameTask.buttonAward, false);
        }
    }


    public void UpdateTaskTime(int leftSeconds)
    {
        // Splits seconds into minutes and seconds under a fixed 00 hours field, e.g. 125 gives
        // 00:02:05; minutes are not capped, so 3700 gives 00:61:40.
        int min = leftSeconds / 60;
        leftSeconds -= min * 60;
        int sec = leftSeconds;
        gameTask.labelTime.text = string.Format("00:{0}:{1}", PadLeft(min), PadLeft(sec));
    }

    private string PadLeft(int number)
    {
        if (number < 10)
        {
            return "0" + number;
        }
        return string.Empty + number;
    }

    public void UpdateTask(JSONObject body)
    {
        // Here body is itself the list of [fishId, killed] pairs; each count goes to the slot
        // NewTask mapped that id to.
        List<JSONObject> selfFishes = body.list;
        if (selfFishes[0].ToString().Equals("null"))
        {
            return;
        }
        for (int i = 0; i < selfFishes.Count; i++)
        {
            List<JSONObject> selfFish = selfFishes[i].list;
            int fishId = (int)selfFish[0].n;
            int score = (int)selfFish[1].n;
            if (taskFishID[fishId] == 1)
            {
                gameTask.labelKilled1.text = score.ToString();
            }
            else if (taskFishID[fishId] == 2)
            {
                gameTask.labelKilled2.text = score.ToString();
            }
        }
    }

    public void TaskComplete(JSONObject body, bool successful)
    {
        // On success the first body value is kept as the award and the timer button is swapped for
        // the award button; on failure a new task is requested at once.
        if (successful)
        {
            award = (int)body[0].n;
            NGUITools.SetActive(gameTask.buttonTime, false);
            NGUITools.SetActive(gameTask.buttonAward, true);
        }
        else
        {
            mFishing.SendNewTask();
        }
    }

    #endregion
    //点击播放动画
    public void ShowAssistPanel(bool state)
    {
        // Tweens assist to -120 when opening or -30 when closing over 0.5s, and flips the arrow on
        // every call whatever the previous state.
        assistOpen = state;
        if (state)
        {
            panel_assist.transform.DOLocalMoveX(-120, 0.5f).SetEase(Ease.OutQuad);
            SetSprite(button_assist, "tanchu");
        }
        else
        {
            panel_assist.transform.DOLocalMoveX(-30, 0.5f).SetEase(Ease.OutQuad);
            SetSprite(button_assist, "shouhui");
        }
    }

    //点击播放动画
    public void ShowFunPanel(bool state)
    {
        // Same as ShowAssistPanel for the gift panel, which closes to 0 instead of -30.
        giftOpen = state;
        if (state)
        {
            panel_gift.transform.DOLocalMoveX(-120, 0.5f).SetEase(Ease.OutQuad);
            SetSprite(button_gift, "tanchu");
        }
        else
        {
            panel_gift.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutQuad);
            SetSprite(button_gift, "tanchu");
        }
    }

    private void CursorSet()
    {
        // On Android and iPhone the sight stays active but fully transparent; Update still moves
        // and toggles it there.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mouseSight.GetComponent<UISprite>().alpha = 0f;
        }
        else
        {
            mouseSight.SetActive(true);
        }
    }
    /// <summary>
    /// 是否显示断线操作
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="time"></param>
    public void ShowBreakTip(bool isShow, Transform target = null, float time = 0)
    {
        // Each show starts another countdown coroutine without stopping earlier ones.
        if (breakTip == null)
        {
            Debug.LogError("break tip is null !");
            return;
        }

        breakTip.SetActive(isShow);

        if (!isShow)
        {
            return;
        }

        StartCoroutine(BreakTip(breakTip, target, time));

    }

    private IEnumerator BreakTip(GameObject tip, Transform target, float time)
    {
        // Without a UISlider the coroutine ends and the tip stays shown. The slider drains as
        // remainTime / time, e.g. time 4 reads 0.75 after one second. With time 0 the loop never
        // runs and the tip hides at once.
        UISlider slider = tip.GetComponent<UISlider>();
        if (slider == null)
        {
            yield break;
        }
        float totalTime = Time.time + time;
        float remainTime = time;
        while (remainTime > 0)
        {
            float rate = remainTime / time;
            slider.value = rate;
            yield return null;
            remainTime = totalTime - Time.time;
            FollowTarget(tip, target);
        }
        tip.SetActive(false);

    }

    public void FollowTarget(GameObject follow, Transform target)
    {
        // The world position is converted to UI space with UIHelper.WorldToUI; a null follow or
        // target leaves the tip where it is.
        if (follow == null || target == null)
        {
            return;
        }
        Vector3 pos = UIHelper.WorldToUI(target.position);
        follow.transform.position = pos;
    }

    void Update()
    {
        // Over NGUI widgets the system cursor shows and the sight hides; elsewhere the cursor
        // hides and the sight follows the mouse through the UI camera.
        if (UICamera.isOverUI)
        {
            Cursor.visible = true;
            if (mouseSight.activeSelf)
            {
                mouseSight.SetActive(false);
            }
        }
        else
        {
            Cursor.visible = false;
            if (!mouseSight.activeSelf)
            {
                mouseSight.SetActive(true);
            }
            Vector3 mouseWorldPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            mouseSight.transform.position = mouseWorldPos;
        }
    }


    public void ShowIndicator(bool isShow)
    {
        frontSight.SetActive(isShow ? true : false);
    }

    public void SetIndicatorPos(Vector3 pos)
    {
        // pos is a screen position, converted through the UI camera like the mouse sight.
        Vector3 worldPos = UICamera.mainCamera.ScreenToWorldPoint(pos);
        frontSight.transform.position = worldPos;
    }

    /// <summary>
    /// Buttons compared by name in FunctionButtonHandle.
    /// </summary>
    [System.Serializable]
    public class Function
    {
        public GameObject button_recharge;

        public GameObject button_activity;

        public GameObject button_explain;

        public GameObject button_setting;

        public GameObject button_bag;
    }

    /// <summary>
    /// OK and cancel buttons of the leave dialog, rebound on each back click.
    /// </summary>
    [System.Serializable]
    public class Back
    {
        public GameObject button_OK;

        public GameObject button_cancel;
    }
    /// <summary>
    /// 任务
    /// </summary>
    [System.Serializable]
    public class Tasks
    {
        public GameObject buttonAward;
        public GameObject buttonTime;
        public GameObject buttonNew;
        public UILabel labelKilled1;
        public UILabel labelKilled2;
        public UILabel labelTotal1;
        public UILabel labelTotal2;
        public UISprite iconFish1;
        public UISprite iconFish2;
        public UILabel labelTime;
    }

    /// <summary>
    /// isFirst makes the first total-pool update snap straight to the value, while later updates
    /// roll from the last one.
    /// </summary>
    [System.Serializable]
    public class Handsel
    {
        public UILabel lb_myHandsel;

        public UI_RollNumber rollNumber;
        [HideInInspector]
        public bool isFirst = true;
    }

    public void UpdateMyHandsPool(int score)
    {
        // Writes the player's own pool score as plain text.
        handsel.lb_myHandsel.text = score.ToString();
    }

    public void UpdateTotalPool(int score)
    {
        // First call snaps the digits with SetInitNum; later calls animate from the current value.
        if (handsel.isFirst)
        {
            handsel.rollNumber.SetInitNum(score);
            handsel.isFirst = false;
        }
        else
        {
            handsel.rollNumber.Play(score);
        }
    }

    /// <summary>
    /// 底部导航设置
    /// </summary>
    /// <param name="mode"></param>
    public void SetGameUI(Global.GameMode mode)
    {
        // MATCH hides the assist panel's parent, loads Panel_match from the Atlas_Match bundle as
        // a sibling of this object, hides the new-handsel panel and passes the room controller to
        // its MatchManager. RICH_MODE shows the assist parent; other modes change nothing.
        Debuger.Log("SetGameUI:" + mode);
        if (mode == Global.GameMode.MATCH)
        {
            panel_assist.transform.parent.gameObject.SetActive(false);

            GameObject mathpanel = GameObject.Instantiate(BYResourceManager.LoadAsset("Atlas_Match", "Panel_match", false) as GameObject);
            // Assigning parent keeps the world position, so local position and scale are reset
            // next.
            mathpanel.transform.parent = transform.parent;
            mathpanel.transform.localPosition = Vector3.zero;
            mathpanel.transform.localScale = Vector3.one;
            mathpanel.SetActive(true);
            panel_newHandsel.SetActive(false);
            mathpanel.GetComponent<MatchManager>().SetMatchInfo(mFishing);
        }
        else if (mode == Global.GameMode.RICH_MODE)
        {
            panel_assist.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 显示红色箭头提示
    /// </summary>
    public void ShowRedTip(float time = 1.5f)
    {
        // Restarts the Texture alpha tween over time seconds and schedules the hidePanelRedTip
        // timer to hide the tip after the same time; returns early if PanelRedTip is missing.
        Transform tip = transform.FindChild("PanelRedTip");
        if (tip == null)
        {
            return;
        }
        tip.gameObject.SetActive(true);
        TweenAlpha tweenAlpha = tip.FindChild("Texture").GetComponent<TweenAlpha>();
        tweenAlpha.duration = time;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        TimerController.Instance.AddNormalTimer("hidePanelRedTip", time, (args) =>
        {
            tip.gameObject.SetActive(false);
        });
    }
}
