/*
 * Runs the mahjong table's on-screen side as a singleton that every other controller reaches
 * through the static instance assigned in Awake. Server-driven calls come in for dealing,
 * discards, melds, wins, suit-voiding icons, score changes, the remaining-card counter, the
 * base-score digits and the desk colour. Seat 0 is the local player and is routed to
 * playerControl; seats 1–3 go to mainViewControl. The gang handlers set BoardControl.waitEffect
 * for the acting seat and start a coroutine that polls until closeWait clears it, and only then
 * book scores. Button callbacks at the end drive the slot-machine panel, quit confirmation,
 * replay, settlement and hint panels.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds between dealt batches in SendCardOneByOne, and also the tween duration for
    /// sliding the slot-machine panel in and out.
    /// </summary>
    private const float speedOffapai = 0.2f;
    [HideInInspector]
    public GameStytle Stytle;
    [HideInInspector]
    public static UIManager instance;
    /// <summary>
    /// Only index 0, the local seat's playerControl, is read in this class.
    /// </summary>
    public GameObject[] playerCtrl;
    [HideInInspector]
    /// <summary>
    /// 是否在托管中
    /// </summary>
    public bool isTuoGuan;
    /// <summary>
    /// Written by SetZhuang and returned by getPoint; PlayerDingQue calls first() when it is 0 and
    /// re-sorts the hand otherwise.
    /// </summary>
    int point = 0;
    [HideInInspector]
    /// <summary>
    /// 和自己相对的位置 0自己 1自己下手 2和自己相对 3自己上手
    /// </summary>
    public int lookAtChair = 0;
    /// <summary>
    /// 定缺图标
    /// </summary>
    public GameObject[] dingQueIcon;
    public GameObject tishiGaming;
    public GameObject GameOver2;
    public GameObject Main_UI;
    public GameObject Main_UI_Close;
    public GameObject Float_UI;
    public GameObject mjDesk;
    public GameObject deskHUD;
    /// <summary>
    /// Indexed by a single decimal digit in UpdateDifen, so entries 0 through 9 are needed.
    /// </summary>
    public Texture[] desk_zi;
	/// <summary>
	/// deskTexture1, 2 and 3 are picked by index 0, 1 and 2 in InvokeChangeDeskTexture.
	/// </summary>
	public Texture deskTexture1;
	public Texture deskTexture2;
	public Texture deskTexture3;
	/// <summary>
	/// 牌局相关提示
	/// </summary>
	public GameObject tips;

	public GameObject started;

    public GameObject laohuButton;
    public GameObject laohuHelp;
    public GameObject laohuMain;
    /// <summary>
    /// 老虎押分游戏开关
    /// </summary>
    [HideInInspector]
    public bool lhToggleGame;
	/// <summary>
	/// 倒计时
	/// </summary>
	public GameObject timeDown;
	public GameObject yupai;
	public GameObject difen;
    /// <summary>
    /// 庄标志
    /// </summary>
    [HideInInspector]
	public int zhuang = 0;
    /// <summary>
    /// 3位玩家
    /// </summary>
    /// <returns></returns>
    public List<int>[] playerGet;
    public GameObject jiesuanPanel;
	public GameObject tishiPanel;
	public GameObject closeConfirm;
	public GameObject confirmTips;
	public GameObject changeDesk;
	public GameObject yuPaiIcon;

	#region 桌子角度 0自己 1自己下手 2和自己相对 3自己上手
	/// <summary>
	/// Y rotation of deskHUD per chair in CurrentZhuang, e.g. chair 0 turns it to 90°, chair 1 to
	/// 0°.
	/// </summary>
	private static float[] deskAngle = new float[] { 90, 0, 270, 180 };
	#endregion
	#region 老虎押分相关
    // 动画
    private static Vector3 lhStartPoint = new Vector3(0, -25, 0); // 主界面之外
    /// <summary>
    /// Local positions the slot-machine panel tweens between: lhStartPoint when closed, lhEndPoint
    /// when open.
    /// </summary>
    private static Vector3 lhEndPoint = new Vector3(0, -215, 0);  // 主界面之内
    #endregion
	/// <summary>
	/// 中间随机标志
	/// </summary>
	/// <returns></returns>
	[HideInInspector]
    public static GameObject zhuizi = null;
    #region 颜色
    /// <summary>
    /// Remaining-card label colours: color1 above 25, color2 from 11 to 25, color3 at 10 or fewer
    /// (see UpdatePAILeft).
    /// </summary>
    private Color color1 = new Color(1f, 1f, 1f);
    private Color color2 = new Color(248 / 255f, 188 / 255f, 44 / 255f);
    private Color color3 = new Color(240 / 255f, 75 / 255f, 75 / 255f);
	#endregion
	/// <summary>
	/// Lets the server-driven branch of ChangeDeskTexture run once per round; Reset clears it.
	/// </summary>
	bool showDeskEffect = false;
	/// <summary>
	/// 开局桌面颜色索引
	/// </summary>
	/// <returns></returns>
	[HideInInspector]
	public int deskColorIndex;
    /// <summary>
    /// Per-seat local start and end positions for the suit icon flight in DingQueAnim, indexed 0–3
    /// like dingQueIcon.
    /// </summary>
    Vector3[] startPoints = { new Vector3(541, 0, 0), new Vector3(-278, -85, 0), new Vector3(-397, 0, 0), new Vector3(246, -68, 0) };
    Vector3[] endPoints = { new Vector3(42, -66, 0), new Vector3(-50, -62, 0), new Vector3(-50, -62, 0), new Vector3(42, -66, 0) };
	[HideInInspector]
    public int cardLeft;
	[HideInInspector]
	public bool shielding = true;
	[HideInInspector]
	public int bigIndex = 1;
	public GameObject topRightUI;
	public GameObject rightUI;

    /// <summary>
    /// Publishes this component as the singleton before any Start runs.
    /// </summary>
    void Awake() {
        instance = this;
        shielding = true;
    }
    /// <summary>
    /// 开始
    /// </summary>
    public void GameStart() {
        mainGameMusic.instance.Touch();
        StartCoroutine(SendCardOneByOne());
    }
	//开始发牌协程
    private IEnumerator SendCardOneByOne()
    {
        int start = 0;
        int step = 4;
        for (int i = 0; i < 3; i++) {
            for (int j = zhuang; j < PlayNumber(); j++) {
                if (j == 0) {
                    playerCtrl[j].GetComponent<playerControl>().newPlayer(start, step);
                    yield return new WaitForSeconds(speedOffapai);
                } else {
                    newPlayer(j, start, step);
                    yield return new WaitForSeconds(speedOffapai);
                }
            }
            // Wrap-around part: seats below the dealer follow the seats from zhuang upward.
            for (int j = 0; j < zhuang; j++) {
                if (j == 0) {
                    playerCtrl[j].GetComponent<playerControl>().newPlayer(start, step);
                    yield return new WaitForSeconds(speedOffapai);
                } else {
                    newPlayer(j, start, step);
                    yield return new WaitForSeconds(speedOffapai);
                }
            }
            start += step;
        }
        // Final single card, index 12, the thirteenth for each seat.
        start = 12;
        step = 1;
        for (int j = zhuang; j < PlayNumber(); j++) {
            if (j == 0) {
                playerCtrl[j].GetComponent<playerControl>().newPlayer(start, step);
                yield return new WaitForSeconds(speedOffapai);
            } else {
                newPlayer(j, start, step);
                yield return new WaitForSeconds(speedOffapai);
            }
        }
        for (int j = 0; j < zhuang; j++) {
            if (j == 0) {
                playerCtrl[j].GetComponent<playerControl>().newPlayer(start, step);
                yield return new WaitForSeconds(speedOffapai);
            } else {
                newPlayer(j, start, step);
                yield return new WaitForSeconds(speedOffapai);
            }
        }
        // Sorting starts only after every seat has received all its cards.
        BoardControl.Instance.StartSortPAI();
    }

    /// <summary>
    /// 重开一局
    /// </summary>
    public void Reset() {
		instance.isTuoGuan = false;
		cardLeft = 108;
		Main_UI.SetActive(true);
		Float_UI.SetActive(true);
		Main_UI_Close.SetActive(true);
        GameOver2.SetActive(false);
		started.SetActive(false);
		timeDown.GetComponent<UILabel>().text = string.Empty;
		centerLight.instance.Reset();
        instance.shielding = true;
        if (zhuizi==null) {
            zhuizi = Instantiate(PAIAllLoad.Instance.zhuizi, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        }
        zhuizi.transform.parent = gameObject.transform;
        zhuizi.SetActive(false);
		showDeskEffect = false;
		bigIndex = 1;
    }
    /// <summary>
    /// 发消息
    /// </summary>
    /// <param name="chair"></param>
    /// <param name="message"></param>
    public void ShowTheTalk(int chair, string message) {
        HeadControl.instance.ShowTalk(chair, message);
    }
    /// <summary>
    /// 发表情
    /// </summary>
    /// <param name="playerNo"></param>
    /// <param name="emojiNo"></param>
    public void ShowTheEmoji(int playerNo, string emojiNo) {
        HeadControl.instance.ShowEmoji(playerNo, emojiNo);
    }
    /// <summary>
    /// 出牌
    /// </summary>
    /// <param name="chair"></param>
    /// <param name="aPAI"></param>
    public void OutingCard(int chair, int aPAI) {
        OutCard(chair, aPAI);
    }

    /// <summary>
    /// 自摸响应
    /// </summary>
    /// <param name="huLOOKAT"></param>
    public void huZimo(int huLOOKAT) {
    }
    /// <summary>
    /// 关闭等待效果
    /// </summary>
    /// <param name="chair"></param>
    public void closeWait(int chair) {
        // Chairs outside 0–3 are ignored; clearing the flag ends the wait in GangHelp,
        // PENGtoGANGHelp or ANGANGHelp for that chair.
        if (chair < 0 || chair > 3) {
            return;
        }
        BoardControl.Instance.waitEffect[chair]=false;
    }
    /// <summary>
    /// 玩家定缺
    /// </summary>
    /// <param name="chair"></param>
    public void PlayerDingQue(int chair) {
        if (chair == 0) {
            playerControl.instance.DingBlack();
            if (point == 0) {
                playerControl.instance.first();
            } else {
                playerhandpoints.instance.sorePAIDing(0);
            }
            playerControl.instance.TingALL();
            playerCtrl[0].GetComponent<playerControl>().CloseDingQue();
        }
    }
    /// <summary>
    /// 定缺动画效果
    /// </summary>
    /// <param name="player"></param>
    /// <param name="nCardTypes"></param>
    public void DingQueAnim(bool player,int[] nCardTypes,DingQueTag dqTag) {
        GameObject[] icons = new GameObject[4];
        int index = 0, length = 4;
        if (dqTag == DingQueTag.PlayerDo) {
            length = 1;
        } else if (dqTag == DingQueTag.OtherDo) {
            index = 1;
        }

        for (; index < length; index++) {
            if (nCardTypes[index] == 3) {
                icons[index] = Instantiate(PAIAllLoad.Instance.dingQueWan) as GameObject;
            } else if (nCardTypes[index] == 2) {
                icons[index] = Instantiate(PAIAllLoad.Instance.dingQueTiao) as GameObject;
            } else if (nCardTypes[index] == 1) {
                icons[index] = Instantiate(PAIAllLoad.Instance.dingQueTong) as GameObject;
            }
        }
        if (dqTag == DingQueTag.PlayerDo || dqTag== DingQueTag.AllDo) {
            icons[0].transform.parent = dingQueIcon[0].transform.parent;
            icons[0].transform.localPosition = startPoints[0];
            icons[0].transform.localScale = Vector3.one;
            Sequence seq = DOTween.Sequence();
            seq.Append(icons[0].transform.DOLocalMove(endPoints[0], 0.3f));
            // Inserted at time 0, so the scale runs alongside the move and the sequence lasts 1 s.
            seq.Insert(0, icons[0].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 1f));
            seq.OnComplete(() => {
                Destroy(icons[0]);
                dingQueIcon[0].SetActive(true);
            });
            mainGameMusic.instance.DingqueAnim();
        }
        // Seats 1–3 each get their own sequence so the three icons fly at the same time.
        if (dqTag == DingQueTag.OtherDo || dqTag == DingQueTag.AllDo) {
            icons[1].transform.parent = dingQueIcon[1].transform.parent;
            icons[1].transform.localPosition = startPoints[1];
            icons[1].transform.localScale = Vector3.one;
            icons[2].transform.parent = dingQueIcon[2].transform.parent;
            icons[2].transform.localPosition = startPoints[2];
            icons[2].transform.localScale = Vector3.one;
            icons[3].transform.parent = dingQueIcon[3].transform.parent;
            icons[3].transform.localPosition = startPoints[3];
            icons[3].transform.localScale = Vector3.one;

            Sequence seq = DOTween.Sequence();
            seq.Append(icons[1].transform.DOLocalMove(endPoints[1], 0.3f));
            seq.Insert(0, icons[1].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 1f));
            seq.OnComplete(() => {
                Destroy(icons[1]);
                dingQueIcon[1].SetActive(true);
            });
            Sequence seq2 = DOTween.Sequence();
            seq2.Append(icons[2].transform.DOLocalMove(endPoints[2], 0.3f));
            seq2.Insert(0, icons[2].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 1f));
            seq2.OnComplete(() => {
                Destroy(icons[2]);
                dingQueIcon[2].SetActive(true);
            });
            Sequence seq3 = DOTween.Sequence();
            seq3.Append(icons[3].transform.DOLocalMove(endPoints[3], 0.3f));
            seq3.Insert(0, icons[3].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 1f));
            seq3.OnComplete(() => {
                Destroy(icons[3]);
                dingQueIcon[3].SetActive(true);
            });
        }
    }
    //别人出牌需要赋值
    public void OutCard(int chair, int card) {
        bool userStatusHu = BoardControl.Instance.Players[chair].HuEd;
        mainViewControl.Instance.OutPai(chair, card, userStatusHu); 
        mainGameMusic.instance.outPAIMusic(chair, card);
    }
    /// <summary>
    /// 别人碰
    /// </summary>
    /// <param name="chair">碰的人</param>
    /// <param name="paoChair">出牌人</param>    
    /// <param name="aPAI">出牌</param>
    public bool PENG_do(int chair, int paoChair, int aPAI) {
        mainGameMusic.instance.pengMusic(chair);
        instance.tan(chair, TANName.peng);
        if (chair == 0) {
            playerControl.instance.PengDoAnim(aPAI, paoChair);
            return true;
        } else {
           return mainViewControl.Instance.PengDoAnim(chair, paoChair, aPAI);
        }
    }
    /// <summary>
    /// 别人杠
    /// </summary>
    /// <param name="gResult"></param>
    public void GANG_do(ScoreResult gResult) {
        mainGameMusic.instance.gangMusic(gResult.chair);
        texiao_control.instance.wind();
        instance.tan(gResult.chair, TANName.gang);
        if (gResult.chair == 0) {
            playerControl.instance.GangDoAnim(gResult.card, gResult.paoChair,gResult.buCard);
        } else {
            mainViewControl.Instance.GandDoAnim(gResult.chair, gResult.paoChair, gResult.card,gResult.buCard);
        }
        // Must be set before the coroutine starts, otherwise its first check would pass and scores
        // would be booked before the animation finishes.
        BoardControl.Instance.waitEffect[gResult.chair] = true;
        StartCoroutine(GangHelp(gResult));
    }
    /// <summary>
    /// Polls once per fixed update until closeWait clears the flag. Then it adds gResult.fen to the
    /// local head score and records a GameOverData entry with code 5 if the local seat made the
    /// gang, or code 6 if the local seat supplied the card. Only the gang and source seats are
    /// refreshed; upDateFen skips zero changes.
    /// </summary>
    private IEnumerator GangHelp(ScoreResult gResult) {
        while (BoardControl.Instance.waitEffect[gResult.chair]) {
            //播放动效骗局中。。。。
            yield return new WaitForFixedUpdate();
        }
        HeadControl.instance.fen[0] += gResult.fen;
        if (gResult.chair == 0) {
            BoardControl.Instance.ScoreData.Add(new GameOverData(5, 0, 0, 2,gResult.GetFen(0), gResult.HaveFen(1), gResult.HaveFen(2), gResult.HaveFen(3)));
        }
        if (gResult.paoChair == 0) {
            BoardControl.Instance.ScoreData.Add(new GameOverData(6, 0, 0, 2,gResult.GetFen(0), gResult.chair == 1, gResult.chair == 2, gResult.chair == 3));
        }
        UIManager.instance.upDateFen(gResult.paoChair,gResult.GetFen(gResult.paoChair));
        UIManager.instance.upDateFen(gResult.chair,gResult.GetFen(gResult.chair));
    }

    /// <summary>
    /// Added gang on an existing peng, with the same wait-then-score pattern as GANG_do.
    /// </summary>
    public void PENGtoGANG_do(ScoreResult gangResult) {
        mainGameMusic.instance.pengtogangMusic(gangResult.chair);
        texiao_control.instance.wind();
        instance.tan(gangResult.chair, TANName.gang);
        if (gangResult.chair == 0) {
            playerControl.instance.PengToGangDoAnim(gangResult.card, gangResult.buCard);
        }else {
            mainViewControl.Instance.PengToGangDoAnim(gangResult.chair, gangResult.card, gangResult.buCard);
        }
        BoardControl.Instance.waitEffect[gangResult.chair] = true;
        StartCoroutine(PENGtoGANGHelp(gangResult));
    }
    /// <summary>
    /// Always records one entry: code 5 when the local seat made the gang, code 6 otherwise. All
    /// four seats' scores are refreshed.
    /// </summary>
    private IEnumerator PENGtoGANGHelp(ScoreResult gangResult) {
        while (BoardControl.Instance.waitEffect[gangResult.chair]) {
            yield return new WaitForFixedUpdate();
        }
        HeadControl.instance.fen[0] += gangResult.fen;
        if (gangResult.chair == 0) {
            BoardControl.Instance.ScoreData.Add(new GameOverData(5, 0, 0, 1,gangResult.GetFen(0), gangResult.HaveFen(1), gangResult.HaveFen(2), gangResult.HaveFen(3)));
        } else {
            BoardControl.Instance.ScoreData.Add(new GameOverData(6, 0, 0, 1,gangResult.GetFen(0), gangResult.chair == 1, gangResult.chair == 2, gangResult.chair == 3));
        }
        for (int i = 0; i < 4; i++) {
            UIManager.instance.upDateFen(i,gangResult.GetFen(i));
        }
    }


    /// <summary>
    /// 由碰的牌打成杠牌，主流碰后的打杠算分方式
    /// </summary>
    /// <param name="gangResult"></param>
    public void PENGtoGANG_do2(ScoreResult gangResult) {
        mainGameMusic.instance.pengtogangMusic(gangResult.chair);
        texiao_control.instance.wind();
        instance.tan(gangResult.chair, TANName.gang);
        if (gangResult.chair == 0) {
            playerControl.instance.PengToGangDoAnim(gangResult.card, gangResult.buCard);
        } else {
            mainViewControl.Instance.PengToGangDoAnim(gangResult.chair, gangResult.card, gangResult.buCard);
        }
    }

    /// <summary>
    /// Synchronous scoring for the added gang. A replacement draw of 11 is made via MoPai for seat
    /// 0 only when buCard is positive, and for other seats when buCard is zero or more. It then
    /// records codes 5 or 6 and refreshes all seats.
    /// </summary>
    public void PENGtoGANGHelp2(ScoreResult gangResult) {
        if (gangResult.chair == 0) {
            if (gangResult.buCard > 0) {
                BoardControl.Instance.MoPai(0, 11);
            }
        } else {
            if (gangResult.buCard >= 0)
                BoardControl.Instance.MoPai(gangResult.chair, 11);
        }
        HeadControl.instance.fen[0] += gangResult.fen;
        if (gangResult.chair == 0) {
            BoardControl.Instance.ScoreData.Add(new GameOverData(5, 0, 0, 1, gangResult.GetFen(0), gangResult.HaveFen(1), gangResult.HaveFen(2), gangResult.HaveFen(3)));
        } else {
            BoardControl.Instance.ScoreData.Add(new GameOverData(6, 0, 0, 1, gangResult.GetFen(0), gangResult.chair == 1, gangResult.chair == 2, gangResult.chair == 3));
        }
        for (int i = 0; i < 4 ; i++) {
            UIManager.instance.upDateFen(i, gangResult.GetFen(i));
        }
    }

    /// <summary>
    /// 别人暗杠
    /// </summary>
    /// <param name="gangResult"></param>
    public void ANGANG_do(ScoreResult gangResult) {
        mainGameMusic.instance.agangMusic(gangResult.chair);
        texiao_control.instance.rain();
        instance.tan(gangResult.chair, TANName.gang);
        if (gangResult.chair == 0) {
            playerControl.instance.ANGangDoAnim(gangResult.card, gangResult.buCard);
        } else {
            mainViewControl.Instance.ANGangDoAnim(gangResult.chair, gangResult.card, gangResult.buCard);
        }
        BoardControl.Instance.waitEffect[gangResult.chair] = true;
        StartCoroutine(ANGANGHelp(gangResult));
    }
    private IEnumerator ANGANGHelp(ScoreResult gangResult) {
        while (BoardControl.Instance.waitEffect[gangResult.chair]) {
            yield return new WaitForFixedUpdate();
        }
        HeadControl.instance.fen[0] += gangResult.fen;
        if (gangResult.chair == 0) {
            BoardControl.Instance.ScoreData.Add(new GameOverData(7, 0, 0, 2, gangResult.GetFen(0), gangResult.HaveFen(1), gangResult.HaveFen(2), gangResult.HaveFen(3)));
        } else {
            BoardControl.Instance.ScoreData.Add(new GameOverData(8, 0, 0, 2, gangResult.GetFen(0), gangResult.chair == 1, gangResult.chair == 2, gangResult.chair == 3));
        }
        for (int i = 0; i < 4; i++) {
            UIManager.instance.upDateFen(i,gangResult.GetFen(i));
        }
    }

    /// <summary>
    /// Clears the pile objects, plays the rearrange sound and sorts the local hand.
    /// </summary>
    public void PlayerScorePAI() {
        paiduiControl.Instance.destoryALL();
		mainGameMusic.instance.Rerange();
        playerCtrl[0].GetComponent<playerControl>().ScorePAI();
    }

    public void ShowDingQue() {
        playerCtrl[0].GetComponent<playerControl>().ShowDingQue();
    }
    /// <summary>
    /// 显示老虎button
    /// </summary>
    public void ShowLhButton() {
        laohuButton.transform.localPosition = new Vector3(966, 100, 0);
        laohuButton.SetActive(true);
        laohuButton.transform.DOLocalMoveY(2, 0.5f);
    }
    /// <summary>
    /// 新发牌
    /// </summary>
    /// <param name="chair"></param>
    /// <param name="card"></param>
    public void inPAI(int chair, int card) {
        if (chair == 0) {
            if (!BoardControl.Instance.Players[0].sDingQue.bRecv) {
                playerCtrl[chair].GetComponent<playerControl>().getPAI(card, 10f);
            } else {
                playerCtrl[chair].GetComponent<playerControl>().getPAI(card);
            }
        } else { 
            mainViewControl.Instance.NewCard(chair, card, 1);
        }
        cardLeft--;
    }
    public void AllButtonClose() {
        Listenbutton.instance.closeAll();
    }
    /// <summary>
    /// Win on another seat's discard. For a remote winner with k == 1, the discard object at
    /// LookAt[paoChair] is replaced with the winning card, renamed to its number, animated, and a
    /// lightning effect spawned at its bpPoint. Other k values go to mainViewControl.HU.
    /// </summary>
    public void hu(int chair, int paoChair, int card, int k, bool isQiang) {
        lookAtChair = mainViewControl.Instance.lookAtChair;
        HeadControl.instance.pao(paoChair);
        if (chair == 0) {
            playerCtrl[chair].GetComponent<playerControl>().HuDo(card, paoChair,k);
        } else {
            //out牌效果
            if (k == 1) {
                //换一张牌
                mainViewControl.Instance.LookAt[paoChair] = mainViewControl.ReplaceCard(card, mainViewControl.Instance.LookAt[paoChair]);
                mainViewControl.Instance.LookAt[paoChair].name = card.ToString();
                mainViewControl.Instance.HUAnim(chair,mainViewControl.Instance.LookAt[paoChair],k);
                //出雷电
                GameObject temp = mainViewControl.Instance.LookAt[paoChair];
                GameObject leidian = (GameObject)Instantiate(PAIAllLoad.Instance.leidian, temp.GetComponent<changeM>().bpPoint.transform.position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            } else {
                mainViewControl.Instance.HU(chair, card, k);
            }
        }
    }

    /// <summary>
    /// Self-drawn win: the winner's last standing card is swapped for huCard, removed from the hand
    /// list, stripped of its effect via noBp, and animated with mode 1. An empty hand list would
    /// make the Count - 1 index fail.
    /// </summary>
    public void huZimo(int chair,int huCard) {
        lookAtChair = chair;
        if (chair == 0) {
            newMa temp = playerControl.instance.standCards[playerControl.instance.standCards.Count-1];
            GameObject outing=mainViewControl.ReplaceCard(huCard,temp.gameObject);
            playerControl.instance.standCards.RemoveAt(playerControl.instance.standCards.Count-1);
            outing.GetComponent<changeM>().noBp();
            mainViewControl.Instance.HUAnim(chair, outing, 1);
        } else {           
            GameObject outing = mainViewControl.Instance.standCards[chair][mainViewControl.Instance.standCards[chair].Count - 1];
            outing = mainViewControl.ReplaceCard(huCard, outing);
            mainViewControl.Instance.standCards[chair].RemoveAt(mainViewControl.Instance.standCards[chair].Count - 1);
            outing.GetComponent<changeM>().noBp();
            mainViewControl.Instance.HUAnim(chair, outing, 1);
        }
    }

    /// <summary>
    /// 碰杠听胡特效
    /// </summary>
    /// <param name="chair"></param>
    /// <param name="name"></param>
    public  void tan(int chair ,TANName name) {
        mainGameMusic.instance.triplet();
        texiao_control.instance.tan(chair,name);
    }

    /// <summary>
    /// 更新剩余牌  num若大于0为设置剩余牌数
    /// </summary>
    public void UpdatePAILeft(int num=0) {
        if (!yupai.activeSelf) {
            yupai.SetActive(true);
        }
        if (num>0) {
            cardLeft = num;
        }else{
            cardLeft += num;
        }
        yupai.GetComponent<UILabel>().text = cardLeft.ToString();
        if (cardLeft < 26 && cardLeft > 10) {
            yupai.GetComponent<UILabel>().color = color2;
        } else if (cardLeft <= 10) {
            yupai.GetComponent<UILabel>().color = color3;
        } else {
            yupai.GetComponent<UILabel>().color = color1;
        }
    }



	/// <summary>
	/// 更新底分
	/// </summary>
	/// <param name="fen"></param>
	public void UpdateDifen(int fen) {
		difen.SetActive(true);
		Transform[] Desk = new Transform[5];
		for (int i = 0; i < 5; i++) {
			Desk[i] = difen.transform.FindChild("desk-0" + i);
			Desk[i].gameObject.SetActive(false);
		}
		string mstr = fen.ToString();
		for (int i = 0; i < mstr.Length; i++) {
			Desk[i].gameObject.SetActive(true);
			int deskI = Convert.ToInt32(mstr[i].ToString());
			Renderer deskR = Desk[i].GetComponentInChildren<Renderer>();
			deskR.material.SetTexture("_MainTex", desk_zi[deskI]);
		}
	}
    /// <summary>
    /// 设置庄（左上角三角符号）
    /// </summary>
    /// <param name="temp"></param>
    public void SetZhuang(int temp) {
        point = temp;
        centerLight.instance.up();
    }



    /// <summary>
    /// 设置当前庄，设置桌面上的标志
    /// </summary>
    /// <param name="chair"></param>
    public void CurrentZhuang(int chair) {
        instance.zhuang = chair;
        deskHUD.transform.localRotation = Quaternion.Euler(0, deskAngle[chair], 0);
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    /// <param name="time"></param>
    public void UpdateTime(string time) {
        timeDown.GetComponent<UILabel>().text = time;
    }
    /// <summary>
    /// 游戏提示button
    /// </summary>
    /// <param name="button"></param>
	public void ButtonShow(buttonOf4 button) {
        outOfListen.instance.CloseTishi();
        Listenbutton.instance.openButton(button);

	}

    /// <summary>
    /// 改变桌子数字颜色
    /// index=0 蓝 1绿 2黄
    /// </summary>
    /// <param name="index"></param>
    public void ChangeDeskTexture(int index=-1) {
        if (index != -1) {//代表服务器命令改变
            if (!showDeskEffect) {
                showDeskEffect = true;
                InvokeChangeDeskTexture(index);
                GlobalSCMJ.DeskColorIndex = index;
                if (index == 2) {
                   GameObject temp= Instantiate(PAIAllLoad.Instance.shan) as GameObject;
                    temp.transform.parent = mjDesk.transform;
                    BoardControl.Instance.PlayBGSound("bg11");
                }
            }
        } else {
            deskColorIndex = UnityEngine.Random.Range(0, 2);
            InvokeChangeDeskTexture(deskColorIndex);
            GlobalSCMJ.DeskColorIndex = deskColorIndex;
            if (deskColorIndex == 0) {
                yuPaiIcon.GetComponent<UISprite>().spriteName = "yupai";
            } else if (deskColorIndex == 1) {
                yuPaiIcon.GetComponent<UISprite>().spriteName = "yupai2";
            }
        }
    }

    /// <summary>
    /// Only renderers whose material name contains zhuomian01 are changed; an index outside 0–2
    /// leaves them as they are. Reading .material gives each renderer its own material instance.
    /// </summary>
    void InvokeChangeDeskTexture(int index) {
        Renderer[] Desks = mjDesk.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < Desks.Length; i++) {
            if (Desks[i].material.name.IndexOf("zhuomian01") != -1) {
                if (index == 0) {
                    Desks[i].material.SetTexture("_MainTex", deskTexture1);
                } else if (index == 1) {
                    Desks[i].material.SetTexture("_MainTex", deskTexture2);
                } else if (index == 2) {
                    Desks[i].material.SetTexture("_MainTex", deskTexture3);
                }
            }
        }
    }



    /// <summary>
    /// 所有escape对话框关闭
    /// </summary>
    public void AllBlack(int playerNo) {
        if (playerNo == 0) {
            playerControl.instance.AllBlack();
        }
    }
    /// <summary>
    /// 更新玩家分数，分数为0时不更新
    /// </summary>
    /// <param name="playerNo"></param>
    /// <param name="fenshu"></param>
    public void upDateFen(int playerNo, int fenshu) {
        if (fenshu == 0) {
            return;
        }
        fenListen.instance.upDateFen(playerNo, fenshu);
    }
    /// <summary>
    /// 游戏人数
    /// </summary>
    /// <returns></returns>
    public static int PlayNumber() {
        if (instance.Stytle == GameStytle.river || instance.Stytle == GameStytle.end) {
            return 4;
        } else {
            return 2;
        }
    }
    public int getPoint() {
        return point;
    }
    /// <summary>
    /// 每次新发3张
    /// </summary>
    private void newPlayer( int chair, int start, int number) {
        for (int i = start; i < start + number; i++) {
            int[] array = BoardControl.players[chair].nCard2;
            int temp = 11;
            //发牌，牌放入牌存储堆

			mainViewControl.Instance.NewCard(chair, temp, 0);
            paiduiControl.Instance.destoryPAI();
            cardLeft--;
            UpdatePAILeft();
        }
    }
    /// <summary>
    /// Hides the in-game UI and counters, rolls a new random desk colour, and closes the
    /// slot-machine panel.
    /// </summary>
    public void GameOver() {
        Main_UI.SetActive(false);
        Float_UI.SetActive(false);
        Main_UI_Close.SetActive(true);
		yupai.SetActive(false);
		difen.SetActive(false);
		changeDesk.SetActive(false);
        ChangeDeskTexture();
        UI_lhGameClose();
    }
	//老虎机 菜单按钮

    /// <summary>
    /// 老虎机规则界面
    /// </summary>
    public void UI_lhToggleHelp() {
        bool isActive = !laohuHelp.activeInHierarchy;
        NGUITools.SetActive(laohuHelp, isActive);
    }
    /// <summary>
    /// 老虎机主界面
    /// </summary>
    public void UI_lhToggleGame() {
        lhToggleGame = !lhToggleGame;
        Debug.Log("UI_lhToggleGame");
        if (lhToggleGame== true) {
            laohuMain.transform.DOLocalMove(lhEndPoint, speedOffapai);
        } else {
            laohuMain.transform.DOLocalMove(lhStartPoint, speedOffapai);
        }
        mainGameMusic.instance.ButtonSound();
    }
    /// <summary>
    /// 老虎机界面关闭（游戏关闭）
    /// </summary>
    public void UI_lhGameClose() {
        lhToggleGame = false;
        laohuMain.transform.DOLocalMove(lhStartPoint, speedOffapai);
    }

    public void QuitGame() {
        BoardControl.Instance.UserQuit();
    }

    /// <summary>
    /// 退出判断
    /// </summary>
    public void UI_close() {
        if (BoardControl.Instance.gameRunning) {
            closeConfirm.SetActive(true);
        }else{
            BoardControl.Instance.UserQuit();
        }
    }
	public void ConfirmCancel() {
		closeConfirm.SetActive(false);
	}
	public void ConfirmClose() {
		BoardControl.Instance.UserQuit();
	}
	/// <summary>
	/// 再来一局
	/// </summary>
	public void UI_PlayAgain() {
		if (HeadControl.instance.bagMoney[0] < BoardControl.Instance.topMoney) {
            BoardControl.Instance.UserQuit(true);
			return;
		}
        GameOverControl.Instance.userClick = true;
        MessageProcessor.Instance.SendContinue();
		BoardControl.Instance.NewGame();
		GameOverControl.Instance.Reset();
		HeadControl.instance.GameReady(false);
        HeadControl.instance.UpdateAll();
    }
	/// <summary>
	/// 点击界面之外关闭界面
	/// </summary>
	public void UI_jiesuan() {
        jiesuanPanel.SetActive(!jiesuanPanel.activeSelf);
        if(jiesuanPanel.activeSelf) {
            outOfListen.instance.Listen();
            jiesuanPanel.SetActive(true);
            jiesuanPanel.GetComponent<JiesuanControl>().UpDateThis();
        }
    }
	/// <summary>
	/// 提示
	/// </summary>
	public void UI_tishi() {
		if (tishiPanel.activeSelf) {
			tishiPanel.GetComponent<SCMJtishi>().Reset();
            tishiPanel.SetActive(!tishiPanel.activeSelf);
		} else {
            outOfListen.instance.Listen();
            tishiPanel.SetActive(!tishiPanel.activeSelf);
			List<int[]> tempList = BoardControl.Instance.Players[0].optCards.GetList();
            tishiPanel.GetComponent<SCMJtishi>().UpDateThis(tempList, true);
		}
	}
    /// <summary>
    /// Refreshes hint content from optCards without changing visibility.
    /// </summary>
    public void Updatetishi() {
        List<int[]> tempList = BoardControl.Instance.Players[0].optCards.GetList();
        tishiPanel.GetComponent<SCMJtishi>().UpDateThis(tempList,true);
    }
    /// <summary>
    /// Resets and hides regardless of the current state.
    /// </summary>
    public void UI_tishi_close() {
        tishiPanel.GetComponent<SCMJtishi>().Reset();
        tishiPanel.SetActive(false);
    }
}
