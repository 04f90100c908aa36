/*
 * Runs a three-reel tile slot game. A drag on the lever, or switching RollTg on, reaches DoSpin,
 * which animates the lever and, through DoRoll, sends the bet multiplier and moves the machine
 * into Start. When UpdateResult receives an outcome index, it restarts the three Line objects and
 * builds a matching tile triple with one of the Make methods. It then gives each reel its final
 * tile and a staggered stop countdown. Update drives the states from HaveResult through Stop,
 * ShowAward and End back to None, stepping reels, paying out through ShowAward and timing how long
 * a win stays on screen; with RollTg on, reaching None starts the next roll by itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//老虎机
public class SlotMachine : MonoBehaviour
{
    /// <summary>
    /// States advance in the listed order during one round. DoSpin can roll only in None,
    /// HaveResult or End, and beiluChange works only in None, End or ShowAward.
    /// </summary>
    public enum SlotState
    {
        None,           //没有开始
        Start,          //开始   
        HaveResult,     //已经有结果 正在出结果 结果出完
        Stop,           //停止   
        ShowAward,      //显示奖励界面  
        End
    }

    public GameObject cellItemPrefab;
    public GameObject buttonStart;
    [HideInInspector]
    public Vector3 cellSize = new Vector3(1.6f, 1.4f, 1);

    public UILabel labelCount;  //押注积分
    public UILabel LabelNumber; //手自动模式

    public UILabel Labelaward; //奖励积分

    public GameObject simpleAward; //奖励积分面板
    public GameObject simpleEffect;

    public GameObject awardPanel; //奖励积分面板
    public GameObject effect;

    public GameObject labelPaiXing; //牌型

    bool effectOpen;

    /// <summary>
    /// 倍率值
    /// </summary>
    private float nBeilu = 1;
    /// <summary>
    /// 轮数
    /// </summary>
    private int nRollCount = 1;

    /// <summary>
    /// Root transforms of the three reels, filled by InitArena; lineList holds the Line component
    /// found on each of these same objects.
    /// </summary>
    private Transform[] lines;      // lines
    [HideInInspector]
    public Tile[] items;            // All tile script
    /// <summary>
    /// Lever frames; BtnTimeDo shows one at a time and uses indices 0 to 3, so at least four
    /// entries are needed.
    /// </summary>
    public GameObject[] guns;          // 控制枪口
    /// <summary>
    /// Reels still spinning in the current round; refilled from lineList on each new roll and
    /// shrunk as reels reach Stoped, which ends the HaveResult phase.
    /// </summary>
    private List<Line> lineList2 = new List<Line>();
    private Line[] lineList;        // Line of item script
    private int totalSymbols;       // Number of symbols
    private int totalLine = 3;          // Total line count
    private bool rollTg;             // Can Roll tg
    /// <summary>
    /// Per-reel countdown in seconds, lowered every frame in Update; once a value drops below zero
    /// that reel takes its final roll.
    /// </summary>
    private float[] lineTimes = new float[3];//老虎机自己出
    /// <summary>
    /// Bet multipliers cycled by beiluChange; currCount starts at 2 so the first value in use
    /// matches nBeilu's initial 1.
    /// </summary>
    private float[] nums = new float[] { 0.1f, 0.5f, 1 };
    private int currCount = 2;

    /// <summary>
    /// Limits reel stepping in Update to once per 0.01 s rather than once per frame.
    /// </summary>
    private float turnOneTime;
    /// <summary>
    /// Shared countdown for the Stop, ShowAward and End phases; only Update lowers it, and only
    /// while it is positive.
    /// </summary>
    private float cooldownTime;     // Cooldown time => Show Award
    /// <summary>
    /// Nonzero while the lever animation runs: DoSpin sets it to 0.3 and BtnTimeDo clears it at the
    /// end, so it acts as a busy flag rather than a timed delay.
    /// </summary>
    private float btnCoolTime = 0;     // 出结果后的冷却时间
    /// <summary>
    /// Value cooldownTime must fall to before ShowAward gives way to End; the gap between the two
    /// is how long the award stays in ShowAward.
    /// </summary>
    private float lockedTime;       // Cooldown time => Show Award
    private SlotState currentState = SlotState.None;   // Current slot state

    public static SlotMachine Instance = null;

    /// <summary>
    /// Outcome index from the last UpdateResult; ShowAward turns it into the pattern whose rate and
    /// name it shows.
    /// </summary>
    private int result = 0;
    private float mouseDragY = 0;
    private int index = 0;

    void Awake()
    {
        currentState = SlotState.None;
        // The static GetScore reads Instance, so it works only after this Awake has run.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Only the lever's first child listens for drags; a vertical drag of 20 to 220 pixels
        // counts as a pull, see onButtonDragEnd.
        UIEventListener.Get(buttonStart.transform.GetChild(0).gameObject).onDragEnd = onButtonDragEnd;
        UIEventListener.Get(buttonStart.transform.GetChild(0).gameObject).onDragStart = onButtonDragStart;
        totalSymbols = PayData.totalSymbols;
        InitArena();
    }

    /// <summary>
    /// 初始化Cell容器
    /// 每个Line里面，容纳5个Cell的容器
    /// </summary>
    void InitArena()
    {
        //创建3个父节点
        lines = new Transform[totalLine];
        lineList = new Line[totalLine];
        int totalCell = 5;
        // Create Line Element
        for (int line = 0; line < totalLine; line++)
        {
            // 添加一个中心点
            GameObject Base = new GameObject();
            // Each reel gets a Base holder at the machine's origin; the Line object under it is
            // the one offset sideways.
            Base.name = "Base" + (line + 1).ToString("000");
            Base.transform.parent = transform;
            Base.transform.localScale = Vector3.one;
            Base.transform.localPosition = Vector3.zero;

            var obj = new GameObject();
            obj.transform.parent = Base.transform;
            Line l = obj.AddComponent<Line>();
            l.idx = line;

            // 每一个Line的根节点，用于控制一整条line的移动
            var lineParent = obj.transform;
            lines[line] = lineParent;

            // The position set just below gives x = -82 + line * 68, so reels 0, 1 and 2 sit at
            // -82, -14 and 54.
            lineParent.parent = Base.transform;

            //解决分辨率0兼容问题 
            lineParent.localPosition = new Vector3(-82 + line * 68, 0, 0);
            lineParent.localScale = Vector3.one;
            obj.name = "Line" + (line + 1).ToString("000");

            // Filled with five tiles below; each tile's idx is its row within the reel.
            l.items = new Tile[PayData.totalCell];

            // Generate each line and positioning each item
            for (int item = 0; item < totalCell; item++)
            {
                var cellObj = Instantiate(cellItemPrefab);
                cellObj.name = "Tile" + (item + 1).ToString("000");
                var cell = cellObj.transform;

                Tile tile = cellObj.GetComponent<Tile>();
                tile.slotMachine = this;
                // Starting faces are random from RandomSymbols; the real outcome is only handed to
                // the reel later through Line.Result.
                tile.SetTileType(RandomSymbols());
                tile.lineScript = l;
                l.items[item] = tile;

                tile.idx = item;
                cell.parent = lineParent;
                // Rows sit 90 units apart from the top: y = 90, 0, -90, -180 and -270 for tiles 0
                // to 4.
                cell.localPosition = new Vector3(0, 90 - item * 90, 0);
                cell.localScale = Vector3.one;
                cell.localRotation = Quaternion.identity;
            }
           //生成一个列
            l.idx = line;
            lineList[line] = l;
        }
        // Collected only after all reels exist, so items lists every tile of all three reels.
        items = GetComponentsInChildren<Tile>();
    }
    private void onButtonDragStart(GameObject go)
    {
        mouseDragY = Input.mousePosition.y;
    }
    private void onButtonDragEnd(GameObject go)
    {
        // Only the vertical distance counts; pressing at y 500 and releasing at 380 gives 120 and
        // spins, while a 10 or 300 pixel drag is ignored.
        float y = Mathf.Abs(mouseDragY - Input.mousePosition.y);
        if (y > 20 && y < 220)
            DoSpin();
    }

    /// <summary>
    /// 开始滚动  不管什么时候按钮都要滚动一下
    /// </summary>
    public void DoSpin()
    {
        // The lever animates on any press while it is idle, even when the state lets no roll
        // start.
        if (btnCoolTime <= 0)
            ButtonAnim();
        // In Start, Stop and ShowAward a press only animates the lever; in HaveResult DoRoll
        // fast-stops the reels.
        if (currentState == SlotState.None || currentState == SlotState.HaveResult || currentState == SlotState.End)
        {
            if (btnCoolTime <= 0)
            {
                DoRoll();
            }
        }
        //只有有效点击才有冷却（除了按住自动实现点击）
        if (btnCoolTime <= 0)
            btnCoolTime = 0.3f;

    }

    /// <summary>
    /// 出结果之前一直滚动
    /// </summary>
    void DoRoll()
    {
        // Cuts any win sound still playing from the previous round.
        mainGameMusic.instance.stopwin();
        // 每次开始都加入新的牌轮
        if (currentState == SlotState.None || currentState == SlotState.End)
        {
            // MaxValue keeps every reel spinning until UpdateResult supplies real countdowns; the
            // roll request then goes out with the current multiplier.
            lineTimes[0] = float.MaxValue;
            lineTimes[1] = float.MaxValue;
            lineTimes[2] = float.MaxValue;
            //发送滚动状态
            MessageProcessor.Instance.SendRoll(nBeilu);

            HideAward();
            lineList2.Clear();
            // All three reels enter the active list at the start of a round; Update removes each
            // one as it stops.
            lineList2.AddRange(lineList);

            currentState = SlotState.Start;
        }
        else if (currentState == SlotState.Start || currentState == SlotState.HaveResult)
        {
            //手动停止
            RollTg = false;

            //先还原所有牌滚动时间
            if (lineTimes[0] > 0.1)
            {
                // A manual stop also switches automatic rolling off. Only countdowns still above
                // 0.1 are shortened, so a second press never delays reels about to stop; the 0.1 s
                // steps keep them stopping left to right.
                lineTimes[0] = 0.1f;
                lineTimes[1] = 0.2f;
                lineTimes[2] = 0.3f;
            }
        }
        else
        {
            // Any other state only switches automatic rolling off.
            RollTg = false;
        }
    }

    /// <summary>
    /// 更新bonus数据
    /// </summary>
    public void UpdateResult(int num)
    {
        // Indices 0 to 11 each choose a Make method; the returned array holds the three reel tiles
        // at indices 1 to 3.
        int[] symbolSs = null;
        result = num;
        // 3个轮开始滚动
        for (int i = 0; i < lineList.Length; i++)
        {
            // Every reel's spin action is started before the result is laid out.
            lineList[i].StartAct();
        }
        currentState = SlotState.HaveResult;
        switch (result)
        {
            case 0:
                symbolSs = MakeEmpty();
                break;
            case 1:
                symbolSs = MakeQingYiSe();
                break;
            case 2:
                symbolSs = MakeDui();
                break;
            case 3:
                symbolSs = MakeFengDui();
                break;
            case 4:
                symbolSs = MakeZiDui();
                break;
            case 5:
                symbolSs = MakeQingYiSeShun();
                break;
            case 6:
                symbolSs = MakeSanTiao();
                break;
            case 7:
                symbolSs = MakeFengSanTiao();
                break;
            case 8:
                symbolSs = MakeZhongSanTiao();
                break;
            case 9:
                symbolSs = MakeFaSanTiao();
                break;
            case 10:
                symbolSs = MakeBaiSanTiao();
                break;
            case 11://满福
                symbolSs = MakeManFu();
                break;
        }
        // Staggered countdowns: reel 0 takes its final roll after about 2.8 s and the others
        // follow 0.1 s apart; a manual stop in DoRoll cuts these to 0.1, 0.2 and 0.3.
        lineTimes[0] = 2.8f;
        lineTimes[1] = 2.9f;
        lineTimes[2] = 3.0f;

        // Slot 0 of the pattern array is never used; slots 1 to 3 go to reels 0 to 2 in that
        // order.
        lineList[0].Result = symbolSs[1];
        lineList[1].Result = symbolSs[2];
        lineList[2].Result = symbolSs[3];
    }

    /// <summary>
    /// When run as a coroutine, sets HaveResult after a 0.1 s delay.
    /// </summary>
    IEnumerator UpdateResultDo(int num)
    {
        yield return new WaitForSeconds(0.1f);
        currentState = SlotState.HaveResult;
    }

    private void ButtonAnim()
    {
        StartCoroutine(BtnTimeDo());
    }
    IEnumerator BtnTimeDo()
    {
        int index = 0;
        int last = 0;
        // Frames go out and back, 0 to 3 and back to 0, 0.03 s each, about 0.21 s in all; the
        // previous frame is hidden before the next is shown.
        int[] seqs = new int[] { 0, 1, 2, 3, 2, 1, 0 };
        //播放拉拔的声音
        mainGameMusic.instance.lababegin();
        while (true)
        {
            int num = seqs[index];
            guns[last].SetActive(false);
            guns[num].SetActive(true);
            yield return new WaitForSeconds(0.03f);
            last = num;
            ++index;
            if (index >= seqs.Length)
            {
                break;
            }
        }
        mainGameMusic.instance.labaend(); //播放拉拔的声音
    // Clearing the flag here is what lets DoSpin accept the next press.
    btnCoolTime = 0;
    }
    void Update()
    {
        // One branch runs per frame according to currentState; cooldownTime is lowered after the
        // branch, so the timings below count from the frame a phase begins.
        if (currentState == SlotState.HaveResult)
        {
            //由result赋值线最后的牌得到时间
            if (turnOneTime <= 0)
            {
                turnOneTime = 0.01f;
                for (int i = 0; i < lineList2.Count; i++)
                {
                    lineList2[i].UpdateMove();
                    // A reel gets LastRoll with its Result only once its countdown has run out and
                    // it is still in the Start state, so this happens once per reel per round.
                    if (lineTimes[i] < 0 && lineList2[i].lineState == LineState.Start)
                        lineList2[i].LastRoll(lineList2[i].Result);
                    // Stopped reels leave the active list; when it is empty the round is over.
                    if (lineList2[i].lineState == LineState.Stoped)
                        lineList2.RemoveAt(i);
                }
            }

            // Countdowns fall every frame, independent of the 0.01 s stepping above.
            for (int i = 0; i < totalLine; ++i)
            {
                lineTimes[i] -= Time.deltaTime;
            }

            turnOneTime -= Time.deltaTime;

            // If stop
            if (lineList2.Count <= 0)
            {
                // Cooldown count to play stop sound and show result
                cooldownTime = 0.5f;
                // A 0.5 s pause separates the last reel stopping from the award.
                currentState = SlotState.Stop;
            }
        }
        else if (currentState == SlotState.Stop)
        {
            if (cooldownTime <= 0)
            {
                currentState = SlotState.ShowAward;
                // ShowAward returns the rate, not the paid score, so the display timing below
                // depends only on the pattern and not on the bet.
                float award = ShowAward();
                //根据分数赋予特效显示时间
                if (award == 0)
                {//无中奖 0 
                    // With no win both values are 0, so the machine passes through ShowAward and
                    // End on the next frames and returns to None at once.
                    cooldownTime = 0f;
                    lockedTime = 0f;
                }
                else if (award <= 5)
                { //小奖 2个
                    // The award stays in ShowAward for cooldownTime minus lockedTime, and End
                    // waits for the rest; a rate of 10 gives 5 and 3, so End starts after 2 s and
                    // the next round can begin after 5 s.
                    cooldownTime = 2;
                    lockedTime = 1.5f;
                }
                else if (award <= 30)
                {//中奖 5个
                    cooldownTime = 5;
                    lockedTime = 3f;
                }
                else
                {//大奖 10个
                    cooldownTime = 5;
                    lockedTime = 2f;
                }
            }
        }
        else if (currentState == SlotState.ShowAward)
        {
            // Leaves ShowAward once the shared countdown reaches lockedTime; the remaining time
            // runs out in End.
            if (cooldownTime <= lockedTime)
            {
                currentState = SlotState.End;
            }
        }
        else if (currentState == SlotState.End)
        {
            if (cooldownTime <= 0)
            {
                // Only here, after the award time has fully run out, is the panel hidden and, when
                // RollTg is on, the next roll started.
                HideAward();
                currentState = SlotState.None;
                if (RollTg)
                {
                    DoRoll();
                }
            }
        }

        if (cooldownTime > 0)
        {
            cooldownTime -= Time.deltaTime;
        }

        // The small effect shows while automatic rolling is on and lhToggleGame is false;
        // effectOpen tracks its state so SetActive is called only on changes.
        if (!UIManager.instance.lhToggleGame && RollTg)
        {
            if (!effectOpen)
            {
                effectOpen = true;
                simpleEffect.SetActive(true);
            }
        }
        else if (effectOpen)
        {
            effectOpen = false;
            simpleEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 显示当局奖励
    /// </summary>
    /// <returns></returns>
    float ShowAward()
    {
        // The paid score is the rate times unitMoney times the bet multiplier; rate 2, unitMoney
        // 100 and multiplier 0.5 give 100. The tables hold patterns: outcomes 8 to 10 (the three
        // dragons' threes) are pattern 8, outcome 11 (all jokers) pattern 9.
        int kind = result == 11 ? 9 : Mathf.Min(result, 8);
        float num = GetAward(kind);
        float score = num * BoardControl.Instance.unitMoney * nBeilu;

        // Cleared first, so a losing round shows no pattern name.
        labelPaiXing.GetComponent<UILabel>().text = "";

        if (score > 0)
        {
            awardPanel.SetActive(true);
            labelPaiXing.GetComponent<UILabel>().text = GetPaiXing(kind);

            // Sound tiers use the rate with cut-offs at 5 and 30, the same as Update's display
            // timing.
            if (num <= 5)
            {
                mainGameMusic.instance.wingame(0);
            }
            else if (num <= 30)
            {
                mainGameMusic.instance.wingame(1);
            }
            else
            {
                mainGameMusic.instance.wingame(2);
            }
            // Mid wins get one effect prefab and big wins another, each parented under effect;
            // small wins get none.
            if (num > 5 && num <= 30)
            {
                var tempEffect = Instantiate(PAIAllLoad.Instance.xingxing2) as GameObject;
                tempEffect.transform.parent = effect.transform;
                tempEffect.transform.localPosition = new Vector3(-(19 / 10f), -(336 / 10f), 0);
                tempEffect.transform.localScale = new Vector3((10f / 10f), (10f / 10f), (10f / 10f));
            }
            else if (num > 30)
            {
                var tempEffect = Instantiate(PAIAllLoad.Instance.jinbi2) as GameObject;
                tempEffect.transform.parent = effect.transform;
                tempEffect.transform.localPosition = new Vector3((70 / 10f), -(590 / 10f), 0);
                tempEffect.transform.localScale = new Vector3((10f / 10f), (10f / 10f), (10f / 10f));
            }


            UILabel label = simpleAward.GetComponent<UILabel>();

            // Positive values get a plus sign, negatives a minus and zero shows 0, with no
            // decimals; 100 becomes +100.
            string score1 = score.ToString("+#;-#;0");
            Labelaward.text = score1;
            label.text = score1;
            // Replays the label's scale tween from its start on every win.
            Labelaward.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            Labelaward.gameObject.GetComponent<TweenScale>().PlayForward();

            // The sliding award pops up only when lhToggleGame is false.
            if (!UIManager.instance.lhToggleGame)
            {
                StartCoroutine(ShowSimpleAward());
            }
        }
        // Returns the rate so Update can choose the display time.
        return num;
    }

    IEnumerator ShowSimpleAward()
    {
        // Slides in from y -240 to -188 in 0.3 s, stays until 1.3 s, slides to -125 in 0.2 s and
        // then hides.
        simpleAward.transform.localPosition = new Vector3(440, -240, 0);
        simpleAward.SetActive(true);
        simpleAward.transform.DOLocalMoveY(-188, 0.3f);
        yield return new WaitForSeconds(1.3f);
        simpleAward.transform.DOLocalMoveY(-125, 0.2f);
        yield return new WaitForSeconds(0.2f);
        simpleAward.SetActive(false);
    }

    /// <summary>
    /// 隐藏显示的结果
    /// </summary>
    private void HideAward()
    {
        simpleAward.SetActive(false);
        NGUITools.SetActive(awardPanel, false);
    }

    public void Reset()
    {

        //此处需要将界面的显示置为无，以免后续复用界面导致显示错误
        RollTg = false;
        currentState = SlotState.None;
        // Invoke finds HideAward by its name, so renaming that method silently stops this delayed
        // hide.
        Invoke("HideAward", 2);
    }

    public void SetBetScore()
    {
        // Shows the bet as unitMoney times the multiplier, without the formatting beiluChange
        // applies.
        labelCount.text = (BoardControl.Instance.unitMoney * nBeilu).ToString();
    }

    public static float GetScore(int num)
    {
        // Static form of the ShowAward score for a pattern; the current multiplier comes through
        // Instance.
        float score = GetAward(num) * Instance.nBeilu * BoardControl.Instance.unitMoney;
        return score;
    }

    private static float[] rates; // 这个是倍数，例如押分1分中奖5分，则倍数是5

    public static float GetAward(int num)
    {

        if (rates == null)
        {
            // Indexed by pattern with entry 0 for no win; the table is built once, on first use.
            rates = new float[] { 0, 0.5f, 1, 2, 5, 10, 30, 60, 100, 500 };
        }

        return rates[num];
    }

    private static string[] pxs;
    public static string GetPaiXing(int num)
    {
        if (pxs == null)
        {
            // Uses the same indexing as rates; entry 0 is empty, so a losing pattern shows no
            // name.
            pxs = new string[] { "", "同花", "一对", "风对", "箭对", "同花顺", "三条", "风三条", "箭三条", "满福" };
        }
        return pxs[num];
    }

    /// <summary>
    /// 游戏关闭时调用此函数
    /// </summary>
    public void Shutdown()
    {
        // In Start no outcome exists yet, so the reels' spin actions are halted directly instead
        // of waiting for countdowns.
        if (this.currentState == SlotState.Start)
        {
            RollTg = false;

            lineList[0].StopAct();
            lineList[1].StopAct();
            lineList[2].StopAct();
            lineTimes[0] = 0.1f;
        }
        else if (currentState == SlotState.HaveResult)
        {
            //手动停止
            RollTg = false;

            //先还原所有牌滚动时间
            if (lineTimes[0] > 0.1)
            {
                // Same fast stop as a manual press in DoRoll; the reels still finish through their
                // countdowns in Update.
                lineTimes[0] = 0.1f;
                lineTimes[1] = 0.2f;
                lineTimes[2] = 0.3f;
            }
        }
        else
        {
            currentState = SlotState.None;
            RollTg = false;
        }

        // In every case the award is hidden 2 s later, again through Invoke by name.
        Invoke("HideAward", 2);
    }
    /// <summary>
    /// 改变倍率值
    /// </summary>
    public void beiluChange()
    {
        // The multiplier can change only while no reels spin; otherwise a notice shows for 1 s.
        if (currentState == SlotState.None || currentState == SlotState.End || currentState == SlotState.ShowAward)
        {
            // Cycles 1 → 0.1 → 0.5 → 1, since currCount starts at 2.
            currCount++;
            if (currCount >= nums.Length)
            {
                currCount = 0;
            }
            nBeilu = nums[currCount];
            // The [b] prefix is NGUI bold markup; FormatMoney shortens the bet, so unitMoney 20000
            // at multiplier 1 shows 2万.
            labelCount.text = "[b]" + FormatMoney((BoardControl.Instance.unitMoney * nBeilu).ToString());
        }
        else
        {
            UIHelper.ShowMessage("滚动过程中不能改变押分", 1f);
        }
    }
    /// <summary>
    /// 切换手动自动方式
    /// </summary>
    public void countChange()
    {
        // Switching on starts a spin through the setter, or with reels running, when they finish.
        RollTg = !RollTg;
    }
    /// <summary>
    /// 手自动滚动开关
    /// </summary>
    public bool RollTg
    {
        get { return rollTg; }
        set
        {
            //选择手动滚轮方式
            rollTg = value;
            // Turning on calls DoSpin at once, except while the reels run to a result, where the
            // round's end starts the next roll; turning off only changes the label, so a spin in
            // progress carries on and simply isn't followed by another.
            if (rollTg)
            {
                LabelNumber.text = "[b]手动";
                if (currentState != SlotState.HaveResult)
                    DoSpin();
            }
            else
            {
                LabelNumber.text = "[b]自动";
            }
        }
    }
    /// <summary>
    /// 格式化金额，例如 100000 转换为 10万
    /// </summary>
    public string FormatMoney(string bagmoney)
    {
        // Parses the text as a whole number. digit is the length minus 3, or the full length for
        // three digits or fewer, and yushu is 10 to that power.
        long num = long.Parse(bagmoney);
        string formatMoney = bagmoney;
        int totalNum = bagmoney.Length;
        int digit = totalNum;
        if (totalNum > 3)
        {
            digit = totalNum - 3;
        }

        float yushu = Mathf.Pow(10, digit);
        // From 10000 up, the part below that power is dropped and the rest divided by 10000, or
        // 100000000 for 亿; 123456 gives digit 3, remainder 456, 123000 / 10000 = 12.3, so 12.3万,
        // and 250000 gives 25万.
        if (num >= 100000000)
        {
            yushu = num % yushu;
            formatMoney = ((num - yushu) / 100000000) + "亿";
        }
        else if (num > 10000000)
        {
            yushu = num % yushu;
            formatMoney = ((num - yushu) / 10000) + "万";
        }
        else if (num > 1000000)
        {
            yushu = num % yushu;
            formatMoney = ((num - yushu) / 10000) + "万";
        }
        else if (num > 100000)
        {
            yushu = num % yushu;
            formatMoney = ((num - yushu) / 10000) + "万";
        }
        else if (num >= 10000)
        {
            yushu = num % yushu;
            formatMoney = ((num - yushu) / 10000) + "万";
        }
        else
        {
            // Below 10000 the number is shown as is.
            formatMoney = num.ToString();
        }
        return formatMoney;
    }

    // +-----------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------
    // |
    // |       以下是十四张牌的新的随机算法
    // |
    // +----------------------------------

    private int[] MakeEmpty()
    {
        // Builds a no-win layout: three different tile bands are drawn first, then one tile from
        // each, so no two reels share a band or form a pair.
        int[] nsRs = new int[4];     // 0位不用

        int[] ns = new int[4];     // 0位不用
        int nCard;
        int nTimes = 0;

        //三种牌是不同的花色
        for (int i = 0; i < 3; ++i)
        {
            int timeout = 0;
            do
            {
                // Redraws while ListFind reports the band already taken; after 10000 tries the
                // loop ends regardless.
                nCard = Random.Range(1, 6);
                timeout++;
                if (timeout > 10000)
                    break;
            } while (ListUtils.ListFind(nsRs, nCard) > 0);//重复的花色
            ListUtils.ListAppend(nsRs, nCard);
        }

        for (int i = 0; i < 3; ++i)
        {
            int timeout = 0;
            // Band codes map to tiles as elsewhere in this class: 3 → 1–9, 1 → 11–19, 2 → 21–29, 4
            // → 31–34, 5 → 35–37, since Range's upper bound is exclusive for integers.
            int k = nsRs[i + 1];
            do
            {
                if (k == 3)
                {
                    nTimes = UnityEngine.Random.Range(1, 10);
                }
                else if (k == 1)
                {
                    nTimes = UnityEngine.Random.Range(11, 20);
                }
                else if (k == 2)
                {
                    nTimes = UnityEngine.Random.Range(21, 30);
                }
                else if (k == 4)
                {
                    nTimes = UnityEngine.Random.Range(31, 35);
                }
                else if (k == 5)
                {
                    nTimes = UnityEngine.Random.Range(35, 38);
                }
                timeout++;
                if (timeout > 10000)
                    break;
            } while (ListUtils.ListFind(ns, nTimes) > 0);

            ListUtils.ListAppend(ns, nTimes);

        }
        // Returns the tiles; nsRs only held the chosen bands.
        return ns;
    }

    private int[] MakeQingYiSe()
    {
        //清一色 =》牌不大于3，颜色相等
        int[] nsRs = new int[4];   // 结果数据
        int[] nsType = new int[] { 1, 2, 3 };
        int nCard = 0;

        // One of the three numbered bands is picked, then three different tiles from it.
        int nType = nsType[UnityEngine.Random.Range(0, 3)];

        int nDist = 0;
        do
        {
            nsRs[0] = 0;
            for (int i = 0; i < 3; ++i)
            {
                do
                {
                    if (nType == 3)
                    {
                        nCard = UnityEngine.Random.Range(1, 10);
                    }
                    else if (nType == 1)
                    {
                        nCard = UnityEngine.Random.Range(11, 20);
                    }
                    else if (nType == 2)
                    {
                        nCard = UnityEngine.Random.Range(21, 30);
                    }
                } while (ListUtils.ListFind(nsRs, nCard) > 0);

                ListUtils.ListAppend(nsRs, nCard);
            }

            // The whole draw repeats while the first two tiles lie within 2 of each other; 13 and
            // 15 are rejected, 13 and 17 kept.
            nDist = Mathf.Abs(nsRs[1] - nsRs[2]);

        } while (nDist <= 2);

        // Swaps two of the three slots so the reel order varies.
        RandomVal(nsRs);
        return nsRs;
    }

    private int[] MakeDui()
    {
        int[] nsRs = new int[4];
        int[] nsType = new int[] { 1, 2, 3 };
        int nCard = 0, nClone = 0;
        int nType = nsType[UnityEngine.Random.Range(0, 3)];
        // One time in three the pair's copy becomes 0, and the odd tile then comes only from the
        // three numbered bands.
        bool bGang = UnityEngine.Random.Range(0, 3) == 0;

        int nDist = nCard;
        if (nType == 3)
        {
            nCard = UnityEngine.Random.Range(1, 10);
        }
        else if (nType == 1)
        {
            nCard = UnityEngine.Random.Range(11, 20);
        }
        else if (nType == 2)
        {
            nCard = UnityEngine.Random.Range(21, 30);
        }

        for (int i = 0; i < 2; ++i)
        {
            if (i == 0)
            {
                nDist = nCard;
                ListUtils.ListAppend(nsRs, nCard);
                if (bGang)
                {
                    ListUtils.ListAppend(nsRs, 0);
                }
                else
                {
                    ListUtils.ListAppend(nsRs, nCard);
                }
            }
            else
            {
                // The odd tile is redrawn until it differs from the pair tile by more than 2; a
                // pair of 15 rejects 13 to 17 but accepts 18 or 23.
                do
                {
                    if (bGang)
                    {
                        nCard = GetRandomCard(nCard, 4);
                    }
                    else
                    {
                        nCard = GetRandomCard(nCard, 6);
                    }
                } while (Mathf.Abs(nDist - nCard) <= 2);

                ListUtils.ListAppend(nsRs, nCard);
            }
        }

        RandomVal(nsRs);
        return nsRs;
    }

    private int[] MakeFengDui()
    {
        int[] nsRs = new int[4];
        int nCard = UnityEngine.Random.Range(31, 35);
        // Pair from 31–34; when the copy is replaced by 0 (one time in three) the odd tile comes
        // from bands 1 to 4, otherwise from any band, with no distance check.
        bool bGang = UnityEngine.Random.Range(0, 3) == 0;

        for (int i = 0; i < 2; ++i)
        {
            if (i == 0)
            {
                ListUtils.ListAppend(nsRs, nCard);
                if (bGang)
                {
                    ListUtils.ListAppend(nsRs, 0);
                }
                else
                {
                    ListUtils.ListAppend(nsRs, nCard);
                }
            }
            else
            {
                if (bGang)
                {
                    nCard = GetRandomCard(nCard, 5);
                }
                else
                {
                    nCard = GetRandomCard(nCard, 6);
                }
                ListUtils.ListAppend(nsRs, nCard);
            }
        }
        RandomVal(nsRs);
        return nsRs;
    }

    private int[] MakeZiDui()
    {
        int[] nsRs = new int[4];
        // Pair from 35–37, its copy replaced by 0 one time in three; the odd tile is any other
        // tile from all five bands.
        int nCard = UnityEngine.Random.Range(35, 38);

        for (int i = 0; i < 2; ++i)
        {
            if (i == 0)
            {
                ListUtils.ListAppend(nsRs, nCard);
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    ListUtils.ListAppend(nsRs, 0);
                }
                else
                {
                    ListUtils.ListAppend(nsRs, nCard);
                }
            }
            else
            {
                nCard = GetRandomCard(nCard, 6);
                ListUtils.ListAppend(nsRs, nCard);
            }
        }
        RandomVal(nsRs);
        return nsRs;
    }

    private int[] MakeQingYiSeShun()
    {
        //清一色顺 = > 顺子，颜色相等
        int[] nsRs = new int[4];
        int[] nsType = new int[] { 1, 2, 3 };
        int nType = nsType[UnityEngine.Random.Range(0, 3)];
        int nCard = 0;

        if (nType == 3)
        {
            // The middle tile is drawn from 2–8, 12–18 or 22–28 so both neighbours stay in the
            // band; 5 gives 4, 5, 6.
            nCard = UnityEngine.Random.Range(2, 9);
        }
        else if (nType == 1)
        {
            nCard = UnityEngine.Random.Range(12, 19);
        }
        else if (nType == 2)
        {
            nCard = UnityEngine.Random.Range(22, 29);
        }

        ListUtils.ListAppend(nsRs, nCard - 1);
        // One time in three the middle tile shows as 0.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            ListUtils.ListAppend(nsRs, 0);
        }
        else
        {
            ListUtils.ListAppend(nsRs, nCard);
        }
        ListUtils.ListAppend(nsRs, nCard + 1);

        RandomVal(nsRs);
        return nsRs;
    }

    private int[] MakeSanTiao()
    {
        int[] nsRs = new int[4];
        int[] nsType = new int[] { 1, 2, 3 };
        int nType = nsType[UnityEngine.Random.Range(0, 3)];
        int nCard = 0;

        if (nType == 3)
        {
            nCard = UnityEngine.Random.Range(1, 10);
        }
        else if (nType == 1)
        {
            nCard = UnityEngine.Random.Range(11, 20);
        }
        else if (nType == 2)
        {
            nCard = UnityEngine.Random.Range(21, 30);
        }

        // Three of the same tile, the first replaced by 0 one time in three; there is no RandomVal
        // call, so a 0 always lands on reel 0.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            ListUtils.ListAppend(nsRs, 0);
        }
        else
        {
            ListUtils.ListAppend(nsRs, nCard);
        }

        ListUtils.ListAppend(nsRs, nCard);
        ListUtils.ListAppend(nsRs, nCard);

        return nsRs;
    }

    private int[] MakeFengSanTiao()
    {
        int[] nsRs = new int[4];
        int[] nsType = new int[] { 1, 2, 3 };
        int nType = nsType[UnityEngine.Random.Range(0, 3)];
        // Same three-of-a-kind layout using a tile from 31–34.
        int nCard = UnityEngine.Random.Range(31, 35);

        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            ListUtils.ListAppend(nsRs, 0);
        }
        else
        {
            ListUtils.ListAppend(nsRs, nCard);
        }
        ListUtils.ListAppend(nsRs, nCard);
        ListUtils.ListAppend(nsRs, nCard);

        return nsRs;
    }

    private int[] MakeZhongSanTiao()
    {
        int[] nsRs = new int[4];
        // Fixed tile 35, with the same one-in-three 0 on reel 0.
        int nCard = 35;

        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            ListUtils.ListAppend(nsRs, 0);
        }
        else
        {
            ListUtils.ListAppend(nsRs, nCard);
        }
        ListUtils.ListAppend(nsRs, nCard);
        ListUtils.ListAppend(nsRs, nCard);

        return nsRs;
    }

    private int[] MakeFaSanTiao()
    {
        int[] nsRs = new int[4];
        // Fixed tile 36, with the same one-in-three 0 on reel 0.
        int nCard = 36;

        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            ListUtils.ListAppend(nsRs, 0);
        }
        else
        {
            ListUtils.ListAppend(nsRs, nCard);
        }
        ListUtils.ListAppend(nsRs, nCard);
        ListUtils.ListAppend(nsRs, nCard);

        return nsRs;
    }

    private int[] MakeBaiSanTiao()
    {
        int[] nsRs = new int[4];
        // Fixed tile 37, with the same one-in-three 0 on reel 0.
        int nCard = 37;

        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            ListUtils.ListAppend(nsRs, 0);
        }
        else
        {
            ListUtils.ListAppend(nsRs, nCard);
        }
        ListUtils.ListAppend(nsRs, nCard);
        ListUtils.ListAppend(nsRs, nCard);

        return nsRs;
    }

    private int[] MakeManFu()
    {
        int[] nsRs = new int[4];
        // All three reels show 0.
        ListUtils.ListAppend(nsRs, 0);
        ListUtils.ListAppend(nsRs, 0);
        ListUtils.ListAppend(nsRs, 0);

        return nsRs;
    }

    private void RandomVal(int[] s)
    {
        int v1 = 0, v2 = 0;
        do
        {
            // Picks two different slots among 1 to 3 and swaps them; slot 0 stays untouched.
            v1 = UnityEngine.Random.Range(1, 4);
            v2 = UnityEngine.Random.Range(1, 4);
        } while (v1 == v2);
        int nTemp = s[v1];
        s[v1] = s[v2];
        s[v2] = nTemp;
    }
    private int GetRandomCard(int nCard, int maxType = 6)
    {
        int num = nCard;
        int nTimes = 0;
        int nType = 0;
        do
        {
            // The band is drawn from 1 to maxType - 1, so 4 allows bands 1–3, 5 allows 1–4 and 6
            // all five; the tile is redrawn until it differs from nCard.
            nType = UnityEngine.Random.Range(1, maxType);
            if (nType == 3)
            {
                nTimes = UnityEngine.Random.Range(1, 10);
            }
            else if (nType == 1)
            {
                nTimes = UnityEngine.Random.Range(11, 20);
            }
            else if (nType == 2)
            {
                nTimes = UnityEngine.Random.Range(21, 30);
            }
            else if (nType == 4)
            {
                nTimes = UnityEngine.Random.Range(31, 35);
            }
            else if (nType == 5)
            {
                nTimes = UnityEngine.Random.Range(35, 38);
            }

        } while (num == nTimes);//重复的牌

        return nTimes;
    }
    // ------------------------------
    //  
    //                牌相关    
    // 

    private PAITYPE GetCardType(byte nCard)
    {
        // Classifies a tile by tens: below 10, below 20, below 30, below 36, then 36 and 37; 38
        // and above are invalid.
        if (nCard < 0 || nCard >= 38)
            return PAITYPE.PAI_TYPE_INVALID;
        if (nCard < 10)
            return PAITYPE.WAN;
        if (nCard < 20)
            return PAITYPE.TIAO;
        if (nCard < 30)
            return PAITYPE.TONG;
        if (nCard < 36)
            return PAITYPE.FENG;
        if (nCard < 39)
            return PAITYPE.DRAGON;

        return PAITYPE.DRAGON;
    }

	public static int RandomSymbols() {
		int nAns = 0;
		int nType = 0;
		// Uses the same band mapping, but draws the band from 0 to 5; a draw of 0 matches no band
		// and returns 0.
		nType = UnityEngine.Random.Range (0, 6);
		if (nType == 3) {
			nAns = UnityEngine.Random.Range(1, 10);
		} else if (nType == 1) {
			nAns = UnityEngine.Random.Range(11, 20);
		} else if (nType == 2) {
			nAns = UnityEngine.Random.Range(21, 30);
		} else if (nType == 4) {
			nAns = UnityEngine.Random.Range(31, 35);
		} else if (nType == 5) {
			nAns = UnityEngine.Random.Range(35, 38);
		} 
		return nAns;
		
	}

}
