/*
 * Builds the end-of-round settlement screen for a four-seat game. Settlement holds one player's
 * results: the leftover hand with its count at index 0, the tiles they won on, a total score and a
 * list of scoring entries. GameOverData_child turns one scoring entry into four labels: the win
 * kind with its hand type and gen count, a multiplier, a signed score and the players it applies
 * to. GameOverControl fills the first panel from settlements[0], with entries newest first, a
 * headline score and win or lose effects, and fills the second panel with every seat's melds, hand
 * and won tiles. Reset must run before each refill, because it destroys the previous rows,
 * restarts the countdown and resets the two-step quit.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 游戏结束页面
/// </summary>
public struct GameOverData
{
    //番1 番2 局数结算
    public int yuanying;
    public int paixing, genshu;
    public int fanshu;
    public int fenshu;
    public bool xiajia, duijia, shangjia;
    /// <summary>
    /// Copies each argument into the field of the same name without checking ranges; newData later
    /// uses yuanying and paixing as array indexes.
    /// </summary>
    public GameOverData(int yuanying, int paixing, int genshu, int fanshu, int fenshu, bool xiajia, bool duijia, bool shangjia)
    {
        this.yuanying = yuanying;
        this.paixing = paixing;
        this.genshu = genshu;
        this.fanshu = fanshu;
        this.fenshu = fenshu;
        this.xiajia = xiajia;
        this.duijia = duijia;
        this.shangjia = shangjia;
    }
}
public class Settlement
{
   
    public int uid;//玩家的uid
    public int chair;//玩家座位
    public int[] cards;//剩下的牌(0号位代表数组长度)
    public List<int[]> huedCards;//胡过的牌（第0号位：牌值 1号位:是否自摸 2号位：番数）
    public int playerScore;//分的总值
    public string name;//玩家名字
    /// <summary>
    /// Backing field for Items; it stays null until Items is first read or set.
    /// </summary>
    private List<SettlementItem> items;
    public Settlement()
    {
        // Fifteen slots: index 0 holds the tile count, which leaves room for up to fourteen tiles.
        cards = new int[15];
        huedCards = new List<int[]>();
        cards[0] = 0;
    }
    /// <summary>
    /// 清空信息
    /// </summary>
    public void Clear()
    {
        // Only the count is reset; old tile values stay in the array, but every reader loops only
        // up to cards[0]. Items, playerScore and name are left as they are.
        cards[0] = 0;
        huedCards.Clear();
    }
    /// <summary>
    /// 分值详情
    /// </summary>
    public List<SettlementItem> Items
    {
        get
        {
            if (items == null)
            {
                items = new List<SettlementItem>();
            }
            return items;
        }
        set { items = value; }
    }
    
}
public class SettlementItem
{
    public int itemType;//类型
    public  int[] uids;//受益人
    public int score;//分值
    /// <summary>
    /// SetData reads [0] as a YuanYingName index, [1] as a PaiXingName index (a raw multiplier for
    /// some win kinds), and [2] and [3] as gen counts that it adds together.
    /// </summary>
    public int[] cardTypes;
    /// <summary>
    /// SetData maps 3 to 上家, 2 to 对家 and 1 to 下家, and only when uids has fewer than three entries.
    /// </summary>
    public int bePosition;//受益方向
}
/// <summary>
/// 游戏结算界面动态信息
/// </summary>
public class GameOverData_child : MonoBehaviour
{
    /// <summary>
    /// Static caches shared by every instance; the properties and GetFanShu each build theirs on
    /// first access.
    /// </summary>
    private static  string[] PAIXING = null;
    private static string[] YUANYING = null;
    private static int[] FANSHU = null;
    public GameObject[] box;//0番型 1番数 2分值 3受益人

    /// <summary>
    /// The struct arrives as a copy, so the fan changes below don't reach the caller. The total is
    /// the fanshu passed in, plus the table fan for paixing, plus genshu, plus 1 for kinds 3, 4 and
    /// 9–12, plus 2 for kinds 17 and 18. For example, yuanying 3, paixing 6 (table value 3), genshu
    /// 1 and fanshu 0 give 5, which shows as 16倍.
    /// </summary>
    public void newData(GameOverData data)
    {
        //番数加杠数就是番数
        data.fanshu += GetFanShu(data.paixing);
        data.fanshu += data.genshu;
        string s = YuanYingName[data.yuanying];
        if (data.yuanying == 3 || data.yuanying == 9 || data.yuanying == 11||
            data.yuanying == 4 || data.yuanying == 10 || data.yuanying == 12)
        {
            data.fanshu += 1;
        }
        if (data.yuanying == 17 || data.yuanying == 18)//杠上开花或被杠上开花
        {
            data.fanshu += 2;
        }
        //胡的牌型
        if (data.paixing > 0)   
        {
            s += "（" + PaiXingName[data.paixing];
            int n = data.genshu;
            if (n > 0)
            {
                s += "," + n + "根）";
            }
            else
            {
                s += "）";
            }
        }
        box[0].GetComponent<UILabel>().text = s;
        box[0].GetComponent<UILabel>().depth = 8;
        if (data.fanshu > 0)
        {
            // The multiplier doubles per fan from 1 fan upward: 1 fan shows 1倍 and 4 fan shows 8倍.
            // Zero or negative fan falls to the else branch and also shows 1倍.
            box[1].GetComponent<UILabel>().text = Mathf.Pow(2, data.fanshu - 1) + "倍";
        }
        else
        {
            box[1].GetComponent<UILabel>().text = 1 + "倍";
        }
        box[1].GetComponent<UILabel>().depth = 8;
        // The "+#;-#;0" format gives positives a plus sign, negatives a minus and zero a plain
        // "0": 8 becomes "+8" and -8 becomes "-8".
        box[2].GetComponent<UILabel>().text = data.fenshu.ToString("+#;-#;0");
        box[2].GetComponent<UILabel>().depth = 8;
        // s2 starts null, and appending to a null string in C# acts like appending to an empty
        // one. Several flags are joined with no separator, such as "上家下家". If no flag is set, s2
        // stays null.
        string s2 = null;
        if (data.shangjia == true && data.duijia == true && data.xiajia == true)//一下三个玩家
        {
            s2 = "三家";
        }
        else
        {
            if (data.shangjia == true)
            {
                s2 += "上家";
            }
            if (data.duijia == true)
            {
                s2 += "对家";
            }
            if (data.xiajia == true)
            {
                s2 += "下家";
            }
        }
        box[3].GetComponent<UILabel>().text = s2;
        box[3].GetComponent<UILabel>().depth = 8;
    }

    /// <summary>
    /// Mirrors newData but works from a SettlementItem. Kinds 13, 14, 21 and 22 skip the table
    /// lookup, take paiXing itself as a linear multiplier and drop the hand suffix, so yuanY 21
    /// with paiXing 6 shows "6倍". Kinds 15 and 16 also take paiXing as the fan count but still
    /// display it as a power of two, so paiXing 3 shows 4倍.
    /// </summary>
    public void SetData(SettlementItem item)
    {
        int yuanY = item.cardTypes[0];
        int paiXing = item.cardTypes[1];
        // For every kind except the four listed here, paiXing must lie between 0 and 18, or the
        // table lookup throws.
        int fanShu = (yuanY == 13 || yuanY == 14 || yuanY == 21 || yuanY == 22) ? 0 : GetFanShu(paiXing);
        int genShu = item.cardTypes[2];
        int genE = item.cardTypes[3];
        int money = item.score;
        // Both gen counts are added here, but for kinds 13–16, 21 and 22 this sum is overwritten
        // just below.
        fanShu = fanShu + genShu + genE;
        if (yuanY == 15 || yuanY == 16)
        {
            fanShu = paiXing;
            paiXing = 0;
        }
        if (yuanY == 13 || yuanY == 14 || yuanY ==21||yuanY==22)
        {
            fanShu = paiXing;
            paiXing = 0;
        }
        string s = YuanYingName[yuanY];
        if (yuanY == 3 || yuanY == 9 || yuanY == 11 ||
            yuanY == 4 || yuanY == 10 || yuanY == 12)
        {
            fanShu++;
        }
        if (yuanY == 17 || yuanY == 18)//杠上开花
        {
            fanShu += 2;
        }
        // The lookup runs before the paiXing > 0 check, so paiXing must index PaiXingName even
        // when it is 0. After the special kinds reset it to 0, the lookup yields the empty name.
        string k = PaiXingName[paiXing];
        if (paiXing > 0)
        {
            s += "（" + k;
            if (genShu + genE > 0)
            {
                s += "," + (genShu + genE) + "根）";
            }
            else
            {
                s += "）";
            }
        }
        box[0].GetComponent<UILabel>().text = s;
        box[0].GetComponent<UILabel>().depth = 8;
        if (fanShu > 0)
        {
            if (yuanY == 13 || yuanY == 14 || yuanY == 21 || yuanY == 22)
            {
                box[1].GetComponent<UILabel>().text = fanShu + "倍";
            }
            else
            {
                box[1].GetComponent<UILabel>().text = Mathf.Pow(2, fanShu - 1) + "倍";
            }
        }
        else
        {
            box[1].GetComponent<UILabel>().text = 1 + "倍";
        }
        box[1].GetComponent<UILabel>().depth = 8;
        box[2].GetComponent<UILabel>().text = money.ToString("+#;-#;0");
        box[2].GetComponent<UILabel>().depth = 8;
        string s2 = null;
        // Three or more uids always show 三家, whatever bePosition says. Otherwise a single
        // direction comes from bePosition, and any other value leaves s2 null.
        if (item.uids.Length >= 3)//一下三个玩家
        {
            s2 = "三家";
        }
        else
        {
            if (item.bePosition == 3)
            {
                s2 += "上家";
            }
            if (item.bePosition == 2)
            {
                s2 += "对家";
            }
            if (item.bePosition == 1)
            {
                s2 += "下家";
            }
        }
        box[3].GetComponent<UILabel>().text = s2;
        box[3].GetComponent<UILabel>().depth = 8;
    }
    /// <summary>
    /// Index 0 is empty. Indexes 1–22 mostly come in pairs, an action followed by its 被 (received)
    /// form, and newData and SetData test these indexes by number.
    /// </summary>
    public string[] YuanYingName
    {
        get
        {
            if (YUANYING == null)
            {
                YUANYING = new string[] {
                    "",
                   "胡", "点炮", "自摸", "被自摸",
                   "刮风", "被刮风", "下雨", "被下雨",
                   "杠上炮","被杠上炮","抢杠胡","被抢杠胡",
                   "查花猪","被查花猪","查大叫","被查大叫",
                   "杠上开花","被杠上开花","杠上抢分","被杠上抢分",
                   "退分","被退分"
                };
            }
            return YUANYING;
        }
    }
    public string[] PaiXingName
    {
        get
        {
            if (PAIXING == null)
            {
                PAIXING = new string[] {
                    "",
                    "平胡",
                    "碰碰胡","清一色","金钩钩","带幺九",
                    "七对","清一色","清碰",
                    "将碰","龙七对","清七对",
                    "将金钩钩","清金钩钩","清幺九",
                    "天胡","地胡","清龙七对",
                    "十八罗汉"
                };
            }
            return PAIXING;
        }
    }
    /// <summary>
    /// Static, so it can be called without an instance. It returns the base fan for a hand-type
    /// index: 10 (龙七对) gives 5 and 6 (七对) gives 3. The table has 19 entries, the same count as
    /// PaiXingName.
    /// </summary>
    public static int GetFanShu(int paiXing)
    {
        if (FANSHU == null)
        {
            FANSHU = new int[]
            {
                0,
                1,
                2, 3, 3,3,3,3,
                4, 4, 5, 5,5,5,
                5, 6, 6,6,6
            };
        }
        return FANSHU[paiXing];
    }
}
/// <summary>
/// 游戏结算页面
/// </summary>
public class GameOverControl : MonoBehaviour {
    public GameObject topMoney, topName;
    public GameObject jiesuan;
    //牌墩
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    //预设
    public GameObject paiPrefab;
    public GameObject pengPrefab;
    public GameObject gangPrefab;
    public GameObject huedPrefab;
    public GameObject[] grids;
    public GameObject[] panels;
    public UIFont font1;
    public UIFont font2;
    [HideInInspector]
    public bool userClick=true;
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static GameOverControl Instance;
    public GameObject winEffect;
    public GameObject lostEffect;
    //播放动画的玩家底
    public GameObject playerBackground;
    public GameObject[] infoBlocks;
    public GameObject button1;
    public GameObject button2;
    /// <summary>
    /// Reset sets this to 5 seconds, and Update counts it down.
    /// </summary>
    float timeLeft;
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Counts down only while the GameOver2 screen is active and auto-start is on. When time runs
    /// out it calls UI_PlayAgain once, then sets userClick so it won't repeat. Any button handler
    /// below that sets userClick also cancels the automatic restart.
    /// </summary>
    void Update()
    {
        if (UIManager.instance.GameOver2.activeInHierarchy && GlobalSCMJ.AutoStart)
        {
            if (!userClick)
            {
                if (timeLeft > 0)
                {
                    timeLeft -= Time.deltaTime;
                }
                else
                {
                    UIManager.instance.UI_PlayAgain();
                    userClick = true;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless GlobalSCMJ.server is set. It arms the auto-restart, fills jiesuan with
    /// one row per scoring entry of settlements[0] and sets the headline score shown under the
    /// current user's nickname.
    /// </summary>
    public void UpDateThis()
    {
        if (GlobalSCMJ.server)
        {
            userClick = false;
            //界面1
            //真人模式才显示这些
            Settlement jsj = null;
            GameObject item2 = (GameObject)PAIAllLoad.Instance.GameOverData_item2;
            jsj = BoardControl.Instance.settlements[0];
                if (jsj != null)
                {
                    //显示最新的记录
                    for (int i = jsj.Items.Count - 1; i >= 0; i--)
                    {
                        GameObject items = NGUITools.AddChild(jiesuan, item2);
                        GameOverData_child scripts = items.GetComponent<GameOverData_child>();
                        scripts.SetData(jsj.Items[i]);
                    }
                }
            // repositionNow asks the grid to lay out the new rows, and ResetPosition scrolls the
            // parent view back to its start.
            UIGrid _grid = jiesuan.GetComponent<UIGrid>();
            _grid.repositionNow = true;
            UIScrollView _scroll = jiesuan.transform.parent.GetComponent<UIScrollView>();
            _scroll.ResetPosition();
            int playerScore = jsj.playerScore;
            // A positive score plays the win sound with font1 and the win effect. Zero plays the
            // tie sound with font2 and no effect. A negative score plays the lose sound with the
            // lose effect and the jie3 background.
            if (playerScore > 0)
            {
                mainGameMusic.instance.win();
                topMoney.GetComponent<UILabel>().bitmapFont = font1;
                topMoney.GetComponent<UILabel>().text = playerScore.ToString("+#;-#;0");
                playerBackground.GetComponent<UISprite>().spriteName = "jie2";
                winEffect.SetActive(true);
            }
            else if (playerScore == 0)
            {
                mainGameMusic.instance.tie();
                topMoney.GetComponent<UILabel>().bitmapFont = font2;
                topMoney.GetComponent<UILabel>().text = playerScore.ToString("+#;-#;0");
                playerBackground.GetComponent<UISprite>().spriteName = "jie2";
            }
            else
            {
                topMoney.GetComponent<UILabel>().bitmapFont = font2;
                mainGameMusic.instance.lose();
                topMoney.GetComponent<UILabel>().text = playerScore.ToString("+#;-#;0");
                lostEffect.SetActive(true);
                playerBackground.GetComponent<UISprite>().spriteName = "jie3";
            }
            topName.GetComponent<UILabel>().text = ZentezaUser.Instance.nickname;
            // The three head panels receive seats 1 to 3, since seat 0's result is shown at the
            // top.
            player1.GetComponent<gameoverHEAD>().UpdateThis(1);
            player2.GetComponent<gameoverHEAD>().UpdateThis(2);
            player3.GetComponent<gameoverHEAD>().UpdateThis(3);
            jiesuan.SetActive(true);
        }
    }
    /// <summary>
    /// 更新游戏结算界面2
    /// </summary>
    public void UpdatePanel2()
    {
        // For each of the four seats, children are added to that seat's grid in this order: melds,
        // then hand tiles, then a hidden spacer, then won tiles.
        for (int i = 0; i < 4; i++)
        {
            UIGrid _grid;
            _grid = grids[i].GetComponent<UIGrid>();
            // Uses the same count-at-index-0 layout. Values above 100 are kongs of tile p % 100,
            // and above 200 the kong also gets the rain icon; anything else is a pung. So 215 is a
            // kong of 15 with the rain icon, 115 a plain kong of 15 and 15 a pung of 15.
            int[] actCards = BoardControl.players[i].actCards;
            for (int j = 1; j <= actCards[0]; j++)
            {
                int p = actCards[j];
                if (p > 100)
                {
                    int pai = p % 100;
                    GameObject child = (GameObject)Instantiate(gangPrefab);
                    child.SetActive(true);
                    _grid.AddChild(child.transform);
                    // The position set here is only a starting value; the Reposition loop at the
                    // end lays out every child.
                    child.transform.localPosition = Vector3.one;
                    child.transform.localScale = Vector3.one;
                    Transform icon = child.transform.Find("Icon");
                    if (p > 200)
                    {
                        icon.GetComponent<UISprite>().spriteName = "over-rain";
                    }
                    for (int a = 1; a <= 4; a++)
                    {
                        Transform item = child.transform.Find("Item" + a);
                        item.GetComponent<UISprite>().spriteName = GetOldCard(pai);
                    }
                }
                else
                {
                    int pai = p % 100;
                    GameObject child = (GameObject)Instantiate(pengPrefab);
                    child.SetActive(true);
                    _grid.AddChild(child.transform);
                    child.transform.localPosition = Vector3.one;
                    child.transform.localScale = Vector3.one;
                    for (int a = 1; a <= 3; a++)
                    {
                        Transform item = child.transform.Find("Item" + a);
                        item.GetComponent<UISprite>().spriteName = GetOldCard(pai);
                    }
                }
            }
            int[] hand = null;
            List<int[]> huedCards = null;
            string name = string.Empty;
            hand = BoardControl.Instance.settlements[i].cards;
            huedCards = BoardControl.Instance.settlements[i].huedCards;
            int playerScore = BoardControl.Instance.settlements[i].playerScore;
            name = BoardControl.Instance.settlements[i].name;
            // The money, name and win-count labels are looked up by name under the grid's parent,
            // so those child names must stay exactly as written.
            UILabel money = _grid.transform.parent.Find("Label - Money").GetComponent<UILabel>();
            money.text = playerScore.ToString("+#;-#;0");
            if (playerScore > 0)
            {
                money.bitmapFont = font1;
            }
            else
            {
                money.bitmapFont = font2;
            }
            _grid.transform.parent.Find("Label - Name").GetComponent<UILabel>().text = name;
            _grid.transform.parent.Find("Label - HuTimes").GetComponent<UILabel>().text = huedCards == null ? "0" : huedCards.Count.ToString();
            if (hand != null)
            {
                for (int j = 1; j <= hand[0]; j++)
                {
                    int p = hand[j];
                    GameObject child = (GameObject)Instantiate(paiPrefab);
                    child.SetActive(true);
                    _grid.AddChild(child.transform);
                    child.transform.localPosition = Vector3.one;
                    child.transform.localScale = Vector3.one;
                    child.GetComponent<UISprite>().spriteName = GetOldCard(p);
                }
            }
            if (huedCards != null)
            {
                // An invisible tile-sized child whose sprite is disabled, used only as a gap
                // between the hand and the won tiles.
                GameObject Ppp = (GameObject)Instantiate(paiPrefab);
                Ppp.SetActive(true);
                Ppp.transform.localPosition = Vector3.one;
                Ppp.transform.localScale = Vector3.one;
                _grid.AddChild(Ppp.transform);
                Ppp.GetComponent<UISprite>().enabled = false;
                for (int j = 0; j < huedCards.Count; j++)
                {
                    int[] hued = huedCards[j];
                    GameObject child = (GameObject)Instantiate(huedPrefab);
                    child.SetActive(true);
                    _grid.AddChild(child.transform);
                    child.transform.localPosition = Vector3.one;
                    child.transform.localScale = Vector3.one;
                    Transform pai = child.transform.Find("pai");
                    int p = hued[0];
                    pai.GetComponent<UISprite>().spriteName = GetOldCard(p);
                    Transform icon = child.transform.Find("icon");
                    // Only the value 2 counts as self-drawn and gets the zimo icon; every other
                    // value shows the hu icon. hued[2] is shown as the fan number.
                    if (hued[1] == 2)
                    {
                        icon.GetComponent<UISprite>().spriteName = "over-zimo";
                    }
                    else
                    {
                        icon.GetComponent<UISprite>().spriteName = "over-hu";
                    }
                    Transform fan = child.transform.Find("fan");
                    fan.GetComponent<UILabel>().text = hued[2].ToString();
                }
            }
        }
        // Repositions all four grids once, after every seat has been filled.
        for (int i = 0; i < 4; i++)
        {
            UIGrid _grid = grids[i].GetComponent<UIGrid>();
            _grid.Reposition();
        }
    }
    /// <summary>
    /// Maps the value through ListUtils.GetOldCard, then zero-pads it into a sprite name: 7 becomes
    /// "_0007" and 25 becomes "_0025".
    /// </summary>
    private string GetOldCard(int card)
    {
        int c = ListUtils.GetOldCard(card);
        string s = "_00";
        if (c < 10)
        {
            s = "_000" + c;
        }
        else
        {
            s += c;
        }
        return s;
    }
    /// <summary>
    /// Prepares the screen for the next result. It restarts the 5-second countdown and the quit
    /// step, hides both effects, shows the main panel and info blocks, destroys every row and tile
    /// from the last round and moves both buttons back to y -240.
    /// </summary>
    public void Reset()
    {
        timeLeft = 5;
        quitType = 0;
        winEffect.SetActive(false);
        lostEffect.SetActive(false);
        panels[0].SetActive(true);
        panels[1].SetActive(false);
        List<Transform> child = jiesuan.GetComponent<UIGrid>().GetChildList();
        UIGrid _grid = jiesuan.GetComponent<UIGrid>();
        foreach (Transform item in child)
        {
            // Each child is removed from the grid before Destroy, because Destroy takes effect
            // only at the end of the frame and the grid would otherwise still list it.
            _grid.RemoveChild(item.transform);
            Destroy(item.gameObject);
        }
        for (int i = 0; i < infoBlocks.Length; i++)
        {
            infoBlocks[i].SetActive(true);
        }
        for (int j = 0; j < 4; j++)
        {
            UIGrid _grid2 = grids[j].GetComponent<UIGrid>();
            List<Transform> child2 = _grid2.GetChildList();
            foreach (Transform item in child2)
            {
                _grid2.RemoveChild(item.transform);
                Destroy(item.gameObject);
            }
        }
        button1.transform.localPosition = new Vector3(button1.transform.localPosition.x, -240, button1.transform.localPosition.z);
        button2.transform.localPosition = new Vector3(button2.transform.localPosition.x, -240, button2.transform.localPosition.z);
    }
    /// <summary>
    /// Quit step: 0 means the next QuitGame call hides the info blocks, and 1 means the next call
    /// leaves the game.
    /// </summary>
    private int quitType;
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
        userClick = true;
        if (panels[1].activeInHierarchy)
        {
            panels[0].SetActive(true);
            panels[1].SetActive(false);
            return;
        }
        if (quitType == 0)
        {
            for (int i = 0; i < infoBlocks.Length; i++)
            {
                infoBlocks[i].SetActive(false);
            }
            winEffect.SetActive(false);
            lostEffect.SetActive(false);
            quitType = 1;
            button1.transform.localPosition = new Vector3(button1.transform.localPosition.x, -180, button1.transform.localPosition.z);
            button2.transform.localPosition = new Vector3(button2.transform.localPosition.x, -180, button2.transform.localPosition.z);
        }
        else if (quitType == 1)
        {

            UIManager.instance.QuitGame();
        }
    }
    /// <summary>
    /// Switches to the detail panel, which UpdatePanel2 fills, and cancels the automatic restart.
    /// </summary>
    public void ShowDetail()
    {
        userClick = true;
        panels[0].SetActive(false);
        panels[1].SetActive(true);
    }
    /// <summary>
    /// Returns to the main panel and also cancels the automatic restart.
    /// </summary>
    public void BackMain()
    {
        userClick = true;
        panels[0].SetActive(true);
        panels[1].SetActive(false);
    }
}
