/*
 * Drives the local player's (chair 0) side of a mahjong table in Unity. It builds tile objects for
 * dealt and drawn cards, keeps them in standCards, and leaves slot layout to playerhandpoints. A
 * discard runs as a coroutine that finds the tile, hides it and reports it to UIManager, and
 * MakeCards then removes it and re-lays the hand. Hu, gang, peng and pass requests arrive as
 * Listenbutton events and go to BoardControl.PutAction, while the *DoAnim methods apply the
 * resulting melds: they remove hand tiles, clone prefabs from PAIAllLoad and hand them to a
 * GANGandPENG point. Tile highlighting, darkening and the tuoguan label follow BoardControl player
 * data.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class playerControl : MonoBehaviour
{
    public GameObject playerGUI = null;
    public GameObject close = null;
    private bool closeOnAI = false;
    public GameObject dingque = null;
    /// <summary>
    /// Holds every chair-0 tile still in play: the hand tiles laid out by playerhandpoints and also
    /// the drawn tile parented under getControler, so every search below covers both.
    /// </summary>
    public List<newMa> standCards = new List<newMa>();
    public GameObject getControler = null;
    public GameObject clickOn = null;
    [HideInInspector]
    public GameObject lastOverObj = null;
    [HideInInspector]
    public bool isMouseOver = false;
    [HideInInspector]
    public bool overActive = false;
    public bool AILock = false;
    public GameObject tuoguanText = null;
    public GameObject tishiGaming = null;
    private int gets = -1;
    /// <summary>
    /// Card value of the most recent draw, -1 until getPAI runs. HuDo(int) reports it as the
    /// winning card and destroys huLOOKAT_gameobject alongside it.
    /// </summary>
    private int huLOOKAT = -1;
    private GameObject huLOOKAT_gameobject = null;
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one is what other scripts reach.
    /// </summary>
    public static playerControl instance;
    private float currentTime;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Listenbutton.instance must already exist when Start runs; each button event is routed to
        // one of the private handlers below.
        var b = Listenbutton.instance;
        b.AIreClose += AIClose;
        b.huButtonOn += Hu;
        b.passButtonOn += Pass;
        b.pengbuttonOn += Peng;
        b.gangButtonOn += Gang;
    }

    private void OnDestroy()
    {
        // Mirrors Start so the button events stop invoking handlers bound to a destroyed
        // component.
        var b = Listenbutton.instance;
        b.AIreClose -= AIClose;
        b.huButtonOn -= Hu;
        b.passButtonOn -= Pass;
        b.pengbuttonOn -= Peng;
        b.gangButtonOn -= Gang;
    }

    // 牌局重置并且重新开始
    public void Reset()
    {
        // 手牌站立区所有牌销毁
        for (int i = 0; i < standCards.Count; i++)
        {
            // Hand tiles are listed in both standCards and player_stand, so both lists are
            // emptied; afterwards the hand is empty and tuoguan is off.
            Destroy(standCards[i].gameObject);
        }
        standCards.Clear();
        for (int i = 0; i < playerhandpoints.instance.player_stand.Count; i++)
        {
            Destroy(playerhandpoints.instance.player_stand[i]);
        }
        playerhandpoints.instance.player_stand.Clear();
        UIManager.instance.isTuoGuan = false;
        tuoguanText.SetActive(false);
    }

    public void HookStart()
    {
        // Does nothing outside a running game.
        if (!BoardControl.Instance.gameRunning)
        {
            return;
        }
        if (!GlobalSCMJ.server)
        {
            // 客户端操作按钮显示，服务器操作的是哪个，哪个显示。
            UIManager.instance.isTuoGuan = !UIManager.instance.isTuoGuan;
            if (UIManager.instance.isTuoGuan)
            {
                tuoguanText.SetActive(true);
            }
            else
            {
                tuoguanText.SetActive(false);
            }
        }
        else
        {
            // 服务器操作按钮封包通知其他玩家
            if (UIManager.instance.isTuoGuan)
            {
                // The server only announces the change: it sends 0 while tuoguan is on and 1 while
                // it is off, and leaves the local flag untouched; UpdateHookState sets flag and
                // label together.
                MessageProcessor.Instance.SendTG(0);
            }
            else
            {
                MessageProcessor.Instance.SendTG(1);
            }
        }
    }
    public void UpdateHookState(bool show)
    {
        UIManager.instance.isTuoGuan = show;
        tuoguanText.SetActive(show);
    }
    public void HookClose()
    {
        // 客户端操作按钮显示，服务器操作的是哪个，哪个显示。
        if (!GlobalSCMJ.server)
        {
            UIManager.instance.isTuoGuan = false;
            tuoguanText.SetActive(false);
        }
        else
        {
            // 服务器操作按钮封包通知其他玩家
            MessageProcessor.Instance.SendTG(0);
        }
    }

    public void AiClose()
    {
    }

    // 新的牌应该在手里变化（传入初始牌和牌的个数）
    public void newPlayer(int start, int number)
    {
        // Reads nCard2 with a one-slot offset: start 0 with number 4 takes nCard2[1] through
        // nCard2[4]. Each tile uses mode 2 of newMaj, is placed in slot Count-1 by addChild, and
        // lowers the remaining-card count.
        var cards = BoardControl.players[0].nCard2;
        for (var i = start; i < start + number; i++)
        {
            GameObject pai = PAIAllLoad.Instance.player0_PAI;

            GameObject oc = playerhandpoints.instance.addChild(pai);
            oc.name = cards[i + 1].ToString();

            var ma = oc.GetComponent<newMa>();
            ma.newMaj(cards[i + 1].ToString(), 2);
            standCards.Add(ma);
            paiduiControl.Instance.destoryPAI();
            UIManager.instance.cardLeft--;
            UIManager.instance.UpdatePAILeft(0);
        }
    }

    public void NewCard2(int card)
    {
        // Creates a hand tile exactly as newPlayer does, but leaves the wall and the
        // remaining-card count alone.
        GameObject pai = PAIAllLoad.Instance.player0_PAI;

        GameObject oc = playerhandpoints.instance.addChild(pai);
        oc.name = card.ToString();

        var ma = oc.GetComponent<newMa>();
        ma.newMaj(card.ToString(), 2);
        standCards.Add(ma);
    }

    // 排序
    public void ScorePAI()
    {
        // Needs a TweenRotation on a parent object; it is played forward before the hand snaps
        // into sorted order.
        GetComponentInParent<TweenRotation>().PlayForward();
        playerhandpoints.instance.sorePAIDing(0);
    }

    // 定缺读秒显示
    public void ShowDingQue()
    {
        dingque.SetActive(true);
    }

    public void CloseDingQue()
    {
        close.SetActive(false);
    }

    // 抽到的一张牌，加入抽牌框
    public void getPAI(int card)
    {
        mainGameMusic.instance.give();
        GameObject pai = PAIAllLoad.Instance.player0_PAI;
        // The drawn tile is parented under getControler and uses mode 1, so it is in standCards
        // but not in playerhandpoints.player_stand.
        GameObject oc = NGUITools.AddChild(getControler, pai);
        oc.name = card.ToString();

        var m = oc.GetComponent<newMa>();
        m.newMaj(card.ToString(), 1);
        standCards.Add(m);
        getControler.GetComponent<getControl>().MoCard(oc, card);

        // Remembered for a self-drawn hu; TingALL then re-marks which tiles offer options after
        // this draw.
        huLOOKAT = card;
        huLOOKAT_gameobject = oc;
        TingALL();
    }

    public void getPAI(int card, float times)
    {
        mainGameMusic.instance.give();
        GameObject pai = PAIAllLoad.Instance.player0_PAI;
        GameObject oc = NGUITools.AddChild(getControler, pai);
        oc.name = card.ToString();

        var m = oc.GetComponent<newMa>();
        m.newMaj(card.ToString(), 1);
        standCards.Add(m);
        // Differs from the other overload only in handing the tile to getControl.get instead of
        // MoCard.
        getControler.GetComponent<getControl>().get(oc, card);

        huLOOKAT = card;
        huLOOKAT_gameobject = oc;
        TingALL();
    }

    public bool IsPlaying()
    {
        return mainViewControl.Instance.hands[0].GetComponent<handController>().IsPlaying();
    }

    /*
     *手动出牌
     */
    public void TingDater()
    {
        BoardControl.Instance.TingDater();
    }

    public void OutPAI(int nCard, bool tg = false)
    {
        // Runs as a coroutine because the tile may not be in standCards yet; OutPaiDo retries for
        // a short while.
        StartCoroutine(OutPaiDo(nCard, tg));
    }

    private IEnumerator OutPaiDo(int nCard, bool tg = false)
    {
        var tryTimes = 0;
        var found = false;
        var type = 0;
        // Clears highlights and raised tiles first, then creates the discard copy that other code
        // reads as LookAt[0] for chair 0.
        tingClose();
        PAIAllDown();
        tishiGaming.GetComponent<SCMJtishi>().Reset();
        var outPai = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[nCard],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;
        outPai.name = nCard.ToString();
        mainViewControl.Instance.LookAt[0] = outPai;
        mainViewControl.Instance.lookAtChair = 0;

        while (true)
        {
            // Preferred match is the clicked tile, accepted only when tuoguan is off, chair 0 has
            // not won, and both its ID and its card value match.
            if (!UIManager.instance.isTuoGuan && !BoardControl.Instance.Players[0].HuEd && clickOn != null)
            {
                this.LookAt = clickOn;
                var ma = clickOn.GetComponent<newMa>();
                for (var i = standCards.Count-1; i >= 0; i--)
                {
                    if (standCards[i].ID == ma.ID && standCards[i].Card == nCard)
                    {
                        found = true;
                        newMa card = standCards[i];
                        standCards.Remove(card);
                        break;
                    }
                }
            }

            // Fallback (type 1): the last tile in standCards with the same card value, searched
            // back to front.
            if (!found)
            {
                type = 1;
                for (var i = standCards.Count-1; i >= 0; i--)
                {
                    if (standCards[i].Card == nCard)
                    {
                        found = true;
                        newMa card = standCards[i];
                        LookAt = card.gameObject;
                        standCards.Remove(card);
                        break;
                    }
                }
            }

            // At most four passes: tryTimes goes 0 to 3 with a 0.1 s wait after each of the first
            // three misses, about 0.3 s before giving up.
            if (!found && tryTimes < 3)
            {
                tryTimes++;
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                break;
            }
        }

        // On failure the remaining card values are logged and nothing is sent. On success the tile
        // stays in the scene hidden, and LookAt keeps it for MakeCards.
        if (!found)
        {
            var cards = string.Empty;
            for (var i = standCards.Count - 1; i >= 0; i--)
            {
                cards = cards + standCards[i].Card + ", ";
            }
            Debug.LogErrorFormat("Player out can't find card: type: {0}, card: {1}, cards: {2} ", type, nCard, cards);
        }
        else
        {
            LookAt.SetActive(false);
            UIManager.instance.OutingCard(0, nCard);
        }
    }

    // 出牌
    public void MakeCards()
    {
        // Needs LookAt from a successful OutPaiDo. For a hand tile, the tile leaves its slot and
        // getControl runs CardInsert. For the drawn tile, the draw slot is cleared, the hand is
        // re-laid with a tween and HandPlaying ends.
        if (LookAt.transform.parent != getControler.transform)
        {
            playerhandpoints.instance.DestoryChild(LookAt);
            this.LookAt = null;
            getControler.GetComponent<getControl>().CardInsert();
            TingDater();
        }
        else
        {
            getControler.GetComponent<getControl>().nullOfNew();
            playerhandpoints.instance.DestoryChild(LookAt);
            playerhandpoints.instance.sorePAIDing(1);
            TingDater();
            mainViewControl.Instance.hands[0].GetComponent<handController>().HandPlaying = false;
        }
    }

    public void PengDoAnim(int aPAI, int paoChair)
    {
        var count = 0;
        // look_at is the tile discarded by chair paoChair; it becomes the third tile of the meld
        // next to two fresh copies.
        var look_at = mainViewControl.Instance.LookAt[paoChair];
        Debug.Log("PengDoAnim: " + look_at.name);
        for (int i = standCards.Count-1; i >= 0; i--)
        {
            if (standCards[i].Card == aPAI)
            {
                // The limit is checked before removal, so at most two matching tiles leave the
                // hand even when three are held.
                if (count >= 2)
                {
                    break;
                }
                newMa card = standCards[i];
                standCards.Remove(card);
                playerhandpoints.instance.DestoryChild(card.gameObject);
                count++;
            }
        }

        var tPAI1 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[aPAI],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        var tPAI2 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[aPAI],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        // The hand animation is re-parented to the new meld point and plays there.
        var point = pengPoint.instance.NewGangPoint(0, 1);
        mainViewControl.Instance.hands[0].transform.parent = point.transform;
        mainViewControl.Instance.hands[0].transform.position = point.transform.position;
        mainViewControl.Instance.hands[0].GetComponent<handController>().PengPlay(point, 0, aPAI);

        point.GetComponent<GANGandPENG>().lookAt = mainViewControl.Instance.lookAtChair;
        point.GetComponent<GANGandPENG>().PengPoint(tPAI1, tPAI2, look_at, aPAI);
        playerhandpoints.instance.sorePAIDing(0);
        // No tile is drawn after a peng here, so the tile in the last hand slot is moved into the
        // draw slot before options are recomputed.
        MoveToGet();
        TingDater();
        TingALL();
    }

    public void GangDoAnim(int aPAI, int paoChair, int buCard)
    {
        var look_at = mainViewControl.Instance.LookAt[paoChair];
        Debug.Log("GANG_do: " + look_at.name);
        // Every tile of value aPAI is removed, not a fixed count; the replacement draw buCard
        // arrives after the 0.15 s delay of MoPaiDo.
        for (int i = standCards.Count-1; i >= 0; i--)
        {
            if (standCards[i].Card == aPAI)
            {
                newMa card = standCards[i];
                standCards.Remove(card);
                playerhandpoints.instance.DestoryChild(card.gameObject);
            }
        }

        playerhandpoints.instance.sorePAIDing(0);
        StartCoroutine(MoPaiDo(0, buCard));
        var tPAI1 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[aPAI],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        var tPAI2 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[aPAI],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        var tPAI3 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[aPAI],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;
        var point = pengPoint.instance.NewGangPoint(0, 1);
        point.GetComponent<GANGandPENG>().lookAt = mainViewControl.Instance.lookAtChair;
        point.GetComponent<GANGandPENG>().GangPoint(tPAI1, tPAI2, tPAI3, look_at, aPAI);
        mainViewControl.Instance.hands[0].transform.parent = point.transform;
        mainViewControl.Instance.hands[0].transform.position = point.transform.position;
        mainViewControl.Instance.hands[0].GetComponent<handController>().PengPlay(point, 0, aPAI);
        playerhandpoints.instance.sorePAIDing(0);
        TingDater();
    }

    public void ANGangDoAnim(int card, int buCard)
    {
        tingClose();
        // The drawn tile is in standCards too, so when it has the gang value it is removed with
        // the hand tiles. Only when the draw slot holds a different value is CardInsert called
        // afterwards.
        for (int i = standCards.Count-1; i >= 0; i--)
        {
            if (standCards[i].Card == card)
            {
                newMa ma = standCards[i];
                standCards.Remove(ma);
                playerhandpoints.instance.DestoryChild(ma.gameObject);
            }
        }

        var tPAI0 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[card],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        var tPAI1 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[card],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        var tPAI2 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[card],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;

        var tPAI3 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[card],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;
        var point = pengPoint.instance.NewGangPoint(0, 0);
        // lookAt comes from UIManager.getPoint, since no other chair discarded this tile.
        point.GetComponent<GANGandPENG>().lookAt = UIManager.instance.getPoint();
        point.GetComponent<GANGandPENG>().ANGangPoint(tPAI0, tPAI1, tPAI2, tPAI3, card);
        playerhandpoints.instance.sorePAIDing(0);
        StartCoroutine(MoPaiDo(0, buCard));

        mainViewControl.Instance.hands[0].transform.parent = point.transform;
        mainViewControl.Instance.hands[0].transform.position = point.transform.position;
        mainViewControl.Instance.hands[0].GetComponent<handController>().PengPlay(point, 0, card);
        if (getControler.GetComponent<getControl>().cardName != card)
        {
            getControler.GetComponent<getControl>().CardInsert();
        }
    }

    public void PengToGangDoAnim(int card, int buCard)
    {
        Debug.Log("PENGtoGANG_do");
        var tPAI1 = Instantiate(
                        PAIAllLoad.Instance.PAIALLList[card],
                        UIManager.instance.transform.transform.position,
                        UIManager.instance.transform.transform.rotation) as GameObject;
        for (int i = standCards.Count-1; i >= 0; i--)
        {
            if (standCards[i].Card == card)
            {
                newMa ma = standCards[i];
                standCards.Remove(ma);
                playerhandpoints.instance.DestoryChild(ma.gameObject);
            }
        }

        // The single added tile becomes chair 0's LookAt, as if chair 0 had discarded it.
        mainViewControl.Instance.LookAt[0] = tPAI1;
        mainViewControl.Instance.lookAtChair = 0;

        playerhandpoints.instance.sorePAIDing(0);
        StartCoroutine(MoPaiDo(0, buCard));

        var ps = pengPoint.instance.player_ed[0];
        // Only the first player_number[0] meld points of chair 0 are searched. The first whose
        // nCard matches is upgraded and the method returns; otherwise the hand is just sorted
        // again.
        for (int i = 0; i < pengPoint.instance.player_number[0]; i++)
        {
            var point = ps[i].GetComponent<GANGandPENG>();
            if (point.nCard == card)
            {
                point.PengToGangPoint(tPAI1, 0);
                mainViewControl.Instance.hands[0].transform.parent = ps[i].transform;
                mainViewControl.Instance.hands[0].transform.position = ps[i].transform.position;
                mainViewControl.Instance.hands[0].GetComponent<handController>().PengPlay(ps[i], 0, card);
                if (getControler.GetComponent<getControl>().cardName != card)
                {
                    getControler.GetComponent<getControl>().CardInsert();
                }
                return;
            }
        }

        playerhandpoints.instance.sorePAIDing(0);
    }

    private IEnumerator MoPaiDo(int chair, int buCard)
    {
        yield return new WaitForSeconds(0.15f);
        // A buCard of 0 or less means no replacement tile is drawn.
        if (buCard > 0)
        {
            BoardControl.Instance.MoPai(chair, buCard);
        }
    }

    private void AIClose(object sender, EventArgs e)
    {
        AiClose();
    }

    private void Pass(object sender, EventArgs e)
    {
        AiClose();
        UIManager.instance.AllButtonClose();
        // The flag position picks the action for chair 0; these handlers use index 0 for hu, 1 for
        // gang, 2 for peng and 5 for pass. Pass leaves shielding unchanged.
        BoardControl.Instance.PutAction(new[] { false, false, false, false, false, true }, 0);
    }

    private void Hu(object sender, EventArgs e)
    {
        tingClose();
        UIManager.instance.shielding = true;
        UIManager.instance.AllButtonClose();
        BoardControl.Instance.PutAction(new[] { true, false, false, false, false, false }, 0);
    }

    private void Gang(object sender, EventArgs e)
    {
        tingClose();
        UIManager.instance.shielding = true;
        // gangpaiType 1 opens GANG_choose to pick among several gangs; otherwise gangCards[1] is
        // sent as the gang card.
        if (BoardControl.players[0].gangpaiType == 1)
        {
            GANG_choose.instance.CheckGangForEach();
        }
        else
        {
            BoardControl.Instance.PutAction(new[] { false, true, false, false, false, false }, BoardControl.players[0].gangCards[1]);
        }
        UIManager.instance.AllButtonClose();
    }

    private void Peng(object sender, EventArgs e)
    {
        tingClose();
        UIManager.instance.shielding = true;
        UIManager.instance.AllButtonClose();
        BoardControl.Instance.PutAction(new[] { false, false, true, false, false }, 0);
    }

    public void TingHu(bool state)
    {
        for (int i = 0; i < standCards.Count; i++)
        {
            newMa card = standCards[i];
            // Acts through the changeM component on each tile's save object.
            card.save.GetComponent<changeM>().TingHu(state);
        }
    }

    public void TingALL()
    {
        // Once chair 0 has won no tile is marked; otherwise a tile is marked when optCards lists
        // at least one entry for its value.
        if (BoardControl.Instance.Players[0].HuEd)
        {
            return;
        }
        for (int i = 0; i < standCards.Count; i++)
        {
            newMa card = standCards[i];
            var list = BoardControl.Instance.Players[0].optCards.GetList(card.Card);
            if (list.Count > 0 && card.gameObject)
            {
                card.gameObject.GetComponent<clickOn>().tagOn();
            }
        }
    }

    public void tingClose()
    {
        for (int i = 0; i < standCards.Count; i++)
        {
            standCards[i].gameObject.GetComponent<clickOn>().tagclose();
        }
    }

    // 将胡牌移动到抛胡牌的地方 
    private void MoveToGet()
    {
        // Slot 12 is the last hand slot, which after sorePAIDing holds the highest-sorting tile;
        // its name must parse as an int for getControl.get.
        GameObject down = mainViewControl.Instance.playerPoints[12].transform.GetChild(0).gameObject;
        playerhandpoints.instance.player_stand.Remove(down);

        down.transform.parent = getControler.transform;
        down.transform.position = getControler.GetComponent<getControl>().paths[0].transform.position;
        down.GetComponent<newMa>().changeMaj(1);
        getControler.GetComponent<getControl>().get(down, int.Parse(down.name));
        playerhandpoints.instance.sorePAIDing(0);
    }

    // 立刻调用，设置特效，为了可以解释清自摸，点炮，第六张
    public void HuDo(int card, int paoChair, int k)
    {
        tishiGaming.GetComponent<SCMJtishi>().Reset();
        if (k == 1)
        {
            // With k 1, chair paoChair's LookAt object is swapped for one showing card before the
            // effect spawns at its bpPoint.
            mainViewControl.Instance.LookAt[paoChair] = mainViewControl.ReplaceCard(card, mainViewControl.Instance.LookAt[paoChair]);
            mainViewControl.Instance.LookAt[paoChair].name = card.ToString();
        }
        var look_at = mainViewControl.Instance.LookAt[paoChair];

        var ps = Instantiate(PAIAllLoad.Instance.leidian, look_at.GetComponent<changeM>().bpPoint.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
        mainViewControl.Instance.HUAnim(0, mainViewControl.Instance.LookAt[paoChair], k);
        TingDater();
    }

    public void HuDo(int card)
    {
        tishiGaming.GetComponent<SCMJtishi>().Reset();
        // The drawn tile may already be gone, so it is checked before being dropped from
        // standCards and destroyed; huLOOKAT still names the card for HU.
        if (huLOOKAT_gameobject)
        {
            standCards.Remove(huLOOKAT_gameobject.GetComponent<newMa>());
            Destroy(huLOOKAT_gameobject);
        }
        mainViewControl.Instance.HU(0, huLOOKAT, 1);
        TingDater();
    }

    public void first()
    {
        playerhandpoints.instance.sorePAIDing(0);
    }

    public bool IfQue(int card, int chair = 0)
    {
        // Maps the que type to a card range: 1 to 11-19, 2 to 21-29, 3 to 31-39; any other type
        // gives false. With type 2, card 25 gives true and card 15 gives false.
        var que = BoardControl.players[chair].sDingQue.nCardType;
        switch (que)
        {
            case 3:
                if (card >= 31 && card <= 39)
                {
                    return true;
                }
                break;
            case 2:
                if (card >= 21 && card <= 29)
                {
                    return true;
                }
                break;
            case 1:
                if (card >= 11 && card <= 19)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    public void DingBlack()
    {
        // Applies IfQue's type-to-range mapping to chair 0's tiles, darkening those in the que
        // range.
        var que = BoardControl.players[0].sDingQue.nCardType;
        for (int i = 0; i < standCards.Count; i++)
        {
            var card = standCards[i];
            switch (que)
            {
                case 3:
                    if (card.Card >= 31 && card.Card <= 39)
                    {
                        card.save.GetComponent<changeM>().blackCh();
                    }
                    break;
                case 2:
                    if (card.Card >= 21 && card.Card <= 29)
                    {
                        card.save.GetComponent<changeM>().blackCh();
                    }
                    break;
                case 1:
                    if (card.Card >= 11 && card.Card <= 19)
                    {
                        card.save.GetComponent<changeM>().blackCh();
                    }
                    break;
            }
        }
    }

    public void AllBlack()
    {
        for (int i = 0; i < standCards.Count; i++)
        {
            var card = standCards[i];
            card.save.GetComponent<changeM>().blackCh();
        }
    }

    public void PAIAllDown()
    {
        for (int i = 0; i < standCards.Count; i++)
        {
            var card = standCards[i];
            // Resets the clickOn state of every tile in standCards, the drawn one included.
            card.gameObject.GetComponent<clickOn>().Reset();
        }
    }
    
    /// <summary>
    /// Set by OutPaiDo and read by MakeCards, which nulls it on the hand-tile path.
    /// </summary>
    public GameObject LookAt = null;
}
