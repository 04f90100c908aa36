/*
 * Runs the game logic for a four-seat table game in Unity. Awake publishes the BoardControl
 * singleton and allocates the per-seat structures. Start resets the table and picks a message
 * source: a SCMJWindowsProcess component on PC, otherwise the socket. Every incoming text message
 * is handed to MessageProcessor, whose queued tasks Update pumps each frame. Those tasks call back
 * into public methods such as MoPai, OutCard, DingQue, PengDo, GangDo and HuDo, which send seat 0
 * to playerControl and seats 1–3 to mainViewControl or UIManager. Animated actions park a per-seat
 * callback for ActionCallback, and hu handling waits on waitEffect before recording ScoreData rows
 * built from ScoreResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BoardControl class, is the game logic root class.
/// </summary>
public class BoardControl : Game
{
    /// <summary>
    /// Max player count.
    /// </summary>
    public const int PLAYER_COUNT = 4;

    /// <summary>
    /// The player of game mesh array.
    /// </summary>
    public GameObject[] player;
    public int DebugNumber = 2;




    /// <summary>
    /// The single object instance.
    /// </summary>
    [HideInInspector]
    public static BoardControl Instance;

    /// <summary>
    /// The score data array.
    /// </summary>
    [HideInInspector]
    public List<GameOverData> ScoreData;

    /// <summary>
    /// One slot per seat, allocated with PLAYER_COUNT entries in Awake; ResetAll and ResetAllRun2
    /// set every slot back to null without reallocating.
    /// </summary>
    [HideInInspector]
    public Settlement[] settlements;

    /// <summary>
    /// Holds one Reenter per seat, created in Awake and only reset afterwards. ReenterGame walks
    /// these entries to rebuild the table.
    /// </summary>
    [HideInInspector]
    public List<Reenter> run2List;

    /// <summary>
    /// The hued player number.
    /// </summary>
    public int huEDNo;

    /// <summary>
    /// The current gang state.
    /// </summary>
    public QiangGangState qiangGang;

    /// <summary>
    /// Determine the game is running or not.
    /// </summary>
    [HideInInspector]
    public bool gameRunning;

    /// <summary>
    /// Set true by ReenterGame and ShowDingQue, and cleared again in GameEndWait.
    /// </summary>
    [HideInInspector]
    public bool gameStart;

    /// <summary>
    /// Cleared by both ResetAll and ResetAllRun2; nothing in this class sets it true.
    /// </summary>
    [HideInInspector]
    public bool allPlayerEnter;

    /// <summary>
    /// The ding choice tag.
    /// </summary>
    [HideInInspector]
    private DingQueTag dqTag;

    /// <summary>
    /// Is it debug mode.
    /// </summary>
    public bool DebugMode;
    /// <summary>
    /// Allocated together with tmpUsers in ResetAll only while users is still null, so later resets
    /// keep the same arrays and their contents.
    /// </summary>
    public UserData[] users;
    public UserData[] tmpUsers;

    /// <summary>
    /// The temporary settlements.
    /// </summary>
    [HideInInspector]
    public List<SettlementItem> tmpSettlements;
    /// <summary>
    /// Only assigned on PC platforms in Start; on other platforms it stays null.
    /// </summary>
    [HideInInspector]
    public SCMJWindowsProcess windowsProcess;
    /// <summary>
    /// Static, so it outlives a single BoardControl and other classes read it directly as
    /// BoardControl.players, as GANG_choose does. ResetAll creates it once and afterwards only
    /// resets the existing SCMJPlayer objects.
    /// </summary>
    [HideInInspector]
    public static SCMJPlayer[] players;

    /// <summary>
    /// The current action state.
    /// </summary>
    [HideInInspector]
    public int CJState;

    /// <summary>
    /// The top money.
    /// </summary>
    [HideInInspector]
    public int topMoney;

    /// <summary>
    /// The unit money.
    /// </summary>
    [HideInInspector]
    public int unitMoney;

    /// <summary>
    /// The "GANG" server info tip.
    /// </summary>
    [HideInInspector]
    public bool ganged;

    /// <summary>
    /// Check current player is wait for action complete.
    /// </summary>
    [HideInInspector]
    public bool[] waitEffect;

    /// <summary>
    /// The flags of current Player has Big HU.
    /// </summary>
    [HideInInspector]
    public bool[] bigHu;

    #region ACTION
    /// <summary>
    /// The player actions callback queue array.
    /// </summary>
    System.Action[] callbacks = new System.Action[PLAYER_COUNT];

    /// <summary>
    /// Does nothing. Setup happens in Awake and Start, which Unity calls on this component.
    /// </summary>
    public BoardControl()
    {
    }

    /// <summary>
    /// Called when this is instantiated.
    /// </summary>
    private void Awake()
    {
        // Instance is assigned first, so the Start methods of other components, which Unity runs
        // after every Awake, can already reach it.
        Instance = this;
        GlobalSCMJ.gameStyle = GameStytle.river;
        ScoreData = new List<GameOverData>();
        // The array length is fixed here at PLAYER_COUNT, and the reset loops rely on
        // settlements.Length.
        settlements = new Settlement[PLAYER_COUNT];
        run2List = new List<Reenter>();

        // ReenterGame iterates run2List.Count, so one entry must exist for each of the four seats.
        for (int i = 0; i < PLAYER_COUNT; i++)
        {
            run2List.Add(new Reenter());
        }
        Debug.Log("BoardControl: Awake");
    }

    /// <summary>
    /// Setup the instance.
    /// </summary>
    private void Start()
    {
        // The desk colour index goes back to 0 at startup. ReenterGame later applies whatever
        // index is current through ChangeDeskTexture.
        GlobalSCMJ.DeskColorIndex = 0;
        // NewGame calls ResetAll, which indexes settlements and run2List, so it depends on Awake
        // having allocated them.
        NewGame();

        // setup the process message listener.
        if (GlobalSCMJ.IsPcPlatform) {
            // The listener is added before init() is called on the new "Process" object, and
            // messages from that process go through ReceiveMessage.
            GameObject processObj = new GameObject("Process");
            windowsProcess = processObj.AddComponent<SCMJWindowsProcess>();
            windowsProcess.AddListener(ReceiveMessage);
            windowsProcess.init();
        } else {
            // Non-PC platforms use the socket instead, and messages then arrive through
            // SocketReceiveMessage.
            StartGameSocket();
        }
    }

    private void Update()
    {
        // Unless the server flag is set, queued tasks only run while gameRunning is true.
        // GameEndWait clears it, which stops task processing at round end; ReenterGame sets it
        // again.
        if (!GlobalSCMJ.server && !gameRunning) {
            return;
        }

        MessageProcessor.Instance.UpdateTasks();
    }

    private void OnApplicationQuit()
    {
        // On PC a quit request is cancelled and the close UI is shown unless the closeConfirm
        // panel is already active. Only a second request made while that panel is showing lets the
        // application exit.
        if (GlobalSCMJ.IsPcPlatform) {
            if (!UIManager.instance.closeConfirm.activeInHierarchy) {
                Application.CancelQuit(); 
                UIManager.instance.UI_close();
            }
        } else {
            // Elsewhere, Quit runs UserQuit only when GlobalSCMJ.server is set.
            Quit();
        }
    }

    /// <summary>
    /// Gets the players.
    /// </summary>
    /// <value>The players.</value>
    public SCMJPlayer[] Players
    {
        // Instance-level access to the static players array.
        get { return players; }
    }

    public void NewGame()
    {
        ResetAll();  
    }

    /// <summary>
    /// Play the background sound with music name.
    /// </summary>
    /// <param name="soundName">Sound name.</param>
    public void PlayBGSound(string soundName = "")
    {
        // An empty name picks a random track. Random.Range(1, 5) on ints yields 1 to 4, so a roll
        // of 3 gives "bg03" and the file "Music/bg03.ogg". Either way the chosen name is stored in
        // GlobalSCMJ.GameMusic, which ReenterGame passes back in to replay the same track. The
        // music loops at volume 0.4.
        string bgSoundFile = string.Empty;
        if ((soundName == string.Empty)) {
            string fixedName = "bg0";
            soundName = string.Format("{0}{1}", fixedName, UnityEngine.Random.Range(1, 5));
            bgSoundFile = string.Format("{0}/{1}.ogg", "Music", soundName);
            GlobalSCMJ.GameMusic = soundName;
        } else {
            bgSoundFile = string.Format("{0}/{1}.ogg", "Music", soundName);
            GlobalSCMJ.GameMusic = soundName;
        }

        AudioHelperSCMJ.getInstance().PlayMuisc(gameObject, bgSoundFile, true, 0.4f);
    }

    public void ResetAll()
    {
        // Full reset between rounds.
        UIManager.instance.Stytle = GlobalSCMJ.gameStyle;
        allPlayerEnter = false;

        // Fresh arrays replace the old ones. A HuZimoHelp or HuHelp coroutine still polling
        // waitEffect reads the new all-false array and proceeds.
        waitEffect = new bool[PLAYER_COUNT];
        bigHu = new bool[PLAYER_COUNT];

        // reset players.
        if (players == null) {
            // Created only on the first reset; later resets call Reset on the same four objects
            // instead of replacing them.
            players = new SCMJPlayer[PLAYER_COUNT];
            for (int i = 0; i < PLAYER_COUNT; i++) {
                players[i] = new SCMJPlayer();
            } 
        } else {
            for (int i = 0; i < PLAYER_COUNT; i++) {
                Players[i].Reset();
            }  
        }

        if (users == null) {
            users = new UserData[PLAYER_COUNT];
            tmpUsers = new UserData[PLAYER_COUNT];
        }

        for (int i = 0; i < settlements.Length; i++) {
            settlements[i] = null;
        }

        // Reenter entries are reset in place, keeping the list length at PLAYER_COUNT.
        for (int i = 0; i < run2List.Count; i++) {
            run2List[i].Reset();
        }

        UIManager.instance.Reset();
        SlotMachine.Instance.Reset();
        mainViewControl.Instance.Reset();
        ScoreData.Clear();
        // Returning dqTag to None restarts the DingQue state tracking for the next round.
        dqTag = DingQueTag.None;
    }

    public void ResetAllRun2()
    {
        // Does the same as ResetAll except that players, users and the run2List entries are left
        // untouched, so the stored Reenter data is still there afterwards.
        UIManager.instance.Stytle = GlobalSCMJ.gameStyle;
        allPlayerEnter = false;

        waitEffect = new bool[PLAYER_COUNT];
        bigHu = new bool[PLAYER_COUNT];

        for (int i = 0; i < settlements.Length; i++) {
            settlements[i] = null;
        }


        UIManager.instance.Reset();
        SlotMachine.Instance.Reset();
        mainViewControl.Instance.Reset();
        ScoreData.Clear();
        dqTag = DingQueTag.None;
    }

    /// <summary>
    /// Reenter game.
    /// </summary>
    public void ReenterGame()
    {
        // Both flags are set first, so Update resumes pumping MessageProcessor tasks.
        gameRunning = true;
        gameStart = true;

        PlayBGSound(GlobalSCMJ.GameMusic);
        UIManager.instance.ChangeDeskTexture(GlobalSCMJ.DeskColorIndex);

        // Pushes each seat's current money to its head display, keyed by the player's uid.
        for(int i = 0; i < PLAYER_COUNT; i++) {
            int uid = players[i].uid;
            string money = players[i].money.ToString();
            HeadControl.instance.UpdateMoney(uid, money);
        }

        for (int i = 0; i < run2List.Count; i++) {
            Reenter item = run2List[i];
            // show handCards.
            for (int j = 1; j <= item.handCards[0]; j++) {
                int card = item.handCards[j];
                if (item.chair == 0) {
                    playerControl.instance.NewCard2(card);
                } else {
                    mainViewControl.Instance.NewCard(item.chair, card, 0);
                }
            }
    
            // sort cards.
            if (item.chair == 0) {
                playerControl.instance.ScorePAI();
            } else {
                mainViewControl.Instance.sorePAIDing(item.chair);
            }

            // show out cards.
            for (int j = 1; j <= item.outCards[0]; j++) {
                int card = item.outCards[j];
                GameObject outCardObj = mainViewControl.Instance.OutPai2(item.chair, card);
                if (item.outCard && (j == item.outCards[0])) { // 设置最后一张的箭头。
                    mainViewControl.Instance.LookAt[item.chair] = outCardObj;
                    // lookAtChair records which seat owns the marked card; for seat 0 the object
                    // is also handed to playerControl.
                    mainViewControl.Instance.lookAtChair = item.chair;
                    if (item.chair == 0) {
                        playerControl.instance.LookAt = outCardObj;
                    }
                }
            }

            // hued
            for (int j = 0; j < item.huedCards.Count; j++) {
                // Only the first three ints of each entry are passed to HuDo2.
                int[] huData = item.huedCards[j];
                mainViewControl.Instance.HuDo2(item.chair, huData[0], huData[1], huData[2]);
            }

            // do show cards.
            for (int j = 0; j < item.showCards.Count; j++) {
                int[] showItem = item.showCards[j];

                // The meld type comes from the entry length and index 5. Entries shorter than 6
                // are type 1; otherwise index 5 equal to 2 gives type 2, and any other value gives
                // type 3.
                int type = 1;
                if (showItem.Length >= 6) {
                    int gangType = showItem[5];
                    if (gangType == 2) {
                        type = 2;
                    } else {
                        type = 3;
                    }
                }

                // actCards stores an offset card value: type 1 as is, type 2 plus 100, type 3 plus
                // 200. For example, card 15 with index 5 equal to 2 is stored as 115.
                if (type == 1) {
                    ListUtils.ListInsert(players[item.chair].actCards, showItem[0]); 
                } else if (type == 3) {
                    ListUtils.ListInsert(players[item.chair].actCards, showItem[0] + 200); 
                } else {
                    ListUtils.ListInsert(players[item.chair].actCards, showItem[0] + 100); 
                }

                // The source seat is read from index 3 for type 1 and from index 4 for the longer
                // entries.
                int paoChair = 0;
                if (type == 1) {
                    paoChair = showItem[3];
                } else {    
                    paoChair = showItem[4];
                }

                mainViewControl.Instance.PengDo2(item.chair, paoChair, showItem[0], type);
            }

            // new mo card.
            if (item.moCard > 0) {
                if (item.chair == 0) {
                    player[0].GetComponent<playerControl>().getPAI(item.moCard, 0.0f);
                    UIManager.instance.cardLeft--;
                } else {
                    MoPai(item.chair, item.moCard);
                }
            }
        }
    }
    #endregion




    public override void SocketReceiveMessage(string message)
    {
        // The base Game handler only sees the message when the server flag is set, but
        // MessageProcessor always receives it.
        if (GlobalSCMJ.server) {
            base.SocketReceiveMessage(message);
        }

        MessageProcessor.Instance._OnMessageReceiver(message);
    }

    /// <summary>
    /// Recives the message from the Windows service process,
    /// and send to the message processer.
    /// </summary>
    /// <param name="message">Message.</param>
    public void ReceiveMessage(string message)
    {
        // Messages from the Windows process skip the base Game handling and go straight to
        // MessageProcessor.
        MessageProcessor.Instance._OnMessageReceiver(message);
    }

    public override void ProcessAccountFailed(string errorInfo)
    {
        // On PC an account failure exits immediately. Elsewhere the error shows for one second and
        // BackHall runs after 0.2 s; it is invoked by method name, so renaming BackHall breaks it
        // silently.
        if (GlobalSCMJ.IsPcPlatform) {
            Application.Quit();
        } else {
            UIHelper.ShowMessage(errorInfo, 1f);
            Invoke("BackHall", 0.2f);
        }
    }

    private void BackHall()
    {
        if (GlobalSCMJ.IsPcPlatform) {
            Application.Quit();
        } else {
            OnClickBack();
        }
    }

    /// <summary>
    /// Feeds a message through the same path as a socket message, including the base handling when
    /// the server flag is set.
    /// </summary>
    public void TriggerMessage(string message)
    {
        SocketReceiveMessage(message);
    }

    /// <summary>
    /// Clicks the start button.
    /// </summary>
    public void ClickStartButton(bool need = true)
    {
        // needAnimation is written before StartGameAction is called.
        StartControl.Instance.needAnimation = need;
        StartControl.Instance.StartGameAction();
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    public void StartGame()
    {
        UIManager.instance.GameStart();
    }

    /// <summary>
    /// Starts the sort PAI.
    /// </summary>
    public void StartSortPAI()
    {
        // nCard2[0] is treated as a card count. For each seat holding 14 or more, the card at
        // index 14 goes through getPAI on player[0]'s playerControl with no delay, shielding is
        // cleared, and cardLeft drops by one.
        UIManager.instance.PlayerScorePAI();
        for (int i = 0; i < PLAYER_COUNT; i++) {
            if (players[i].nCard2[0] >= 14) {
                int card = players[i].nCard2[14];
                UIManager.instance.shielding = false;
                player[0].GetComponent<playerControl>().getPAI(card, 0f);
                UIManager.instance.cardLeft--;
            }
        }
    }

    /// <summary>
    /// Shows the ding que UI.
    /// </summary>
    public void ShowDingQue()
    {
        UIManager.instance.ShowDingQue();
        // gameStart also becomes true here, before any ReenterGame call.
        gameStart = true;

        HeadControl.instance.ShowDingQue();
    }

    /// <summary>
    /// Daters the ding.
    /// </summary>
    public void TingDater()
    {

    } 

    /// <summary>
    /// Daters the ting gaming.
    /// </summary>
    /// <param name="nCard">N card.</param>
    public void TingDaterGaming(int nCard)
    {
        // Fetches the optCards list for nCard and hands it to the in-game tishi panel, with the
        // flag true.
        List<int[]> ting = Players[0].optCards.GetList(nCard);

        UIManager.instance.tishiGaming.GetComponent<SCMJtishi>().UpDateThis(ting, true);
    }

    /// <summary>
    /// Mo a PAI.
    /// </summary>
    public void MoPai(int chair, int card)
    {
        // Card 0 returns before any UI update, so cardLeft and the left-count display stay
        // unchanged.
        if (card == 0) {
            return;
        }

        if (chair == 0) {
            // Clearing shielding re-opens the gate in OutCardTG, so seat 0 can discard once after
            // this draw.
            UIManager.instance.shielding = false;
            player[chair].GetComponent<playerControl>().getPAI(card);
            UIManager.instance.cardLeft--;
        } else {
            UIManager.instance.inPAI(chair, card);
        }

        Debug.LogFormat("MoCard, chair: {0}, left: {1}", chair, UIManager.instance.cardLeft);
        UIManager.instance.UpdatePAILeft(0);
    }

    public void DingQue(int chair, int nCardType)
    {
        // Records the seat's choice, then scans for the first seat without one; i reaching
        // PLAYER_COUNT means all four have chosen.
        Players[chair].sDingQue.bRecv = true;
        Players[chair].sDingQue.nCardType = nCardType;

        int i = 0;
        for (; i < PLAYER_COUNT; ++i) {
            if (Players[i].sDingQue.bRecv == false) {
                break;
            }
        }

        // dqTag moves from None to PlayerDo (seat 0 done, others not) or AllDo (everyone done),
        // and from PlayerDo to AllDo once seats 1–3 are done. Example: seat 2 chooses first and
        // nothing is shown. Seat 0 next gives PlayerDo, so PlayerDingQue(0) and the animation run.
        // Seat 1 then changes nothing. Seat 3 last gives tag OtherDo with dqTag AllDo, which plays
        // the animation but skips PlayerDingQue.
        DingQueTag tag = DingQueTag.None;
        if (dqTag == DingQueTag.None) {
            if (i == PLAYER_COUNT) {
                tag = DingQueTag.AllDo;
            } else if (Players[0].sDingQue.bRecv == true) {
                tag = DingQueTag.PlayerDo;
            }
            dqTag = tag;
        } else if (dqTag == DingQueTag.PlayerDo) {
            if (Players[1].sDingQue.bRecv && Players[2].sDingQue.bRecv && Players[3].sDingQue.bRecv) {
                tag = DingQueTag.OtherDo;
                 dqTag = DingQueTag.AllDo;
            }
        }

        // Only the PlayerDo and AllDo transitions call PlayerDingQue, passing the seat whose
        // message caused the transition.
        if (tag == DingQueTag.PlayerDo || tag == DingQueTag.AllDo) {
            UIManager.instance.PlayerDingQue(chair);
        }

        // show animation.
        if (tag != DingQueTag.None) {
            HeadControl.instance.DqFinish(tag);
            // Choices are passed in seat order 0 to 3.
            int[] nCardColors = new int[4]{ Players[0].sDingQue.nCardType,
                                            Players[1].sDingQue.nCardType,
                                            Players[2].sDingQue.nCardType,
                                            Players[3].sDingQue.nCardType}; 
            UIManager.instance.DingQueAnim(false, nCardColors, tag);
        }
    }

    public void DingQueAct(int chair, int nCardType)
    {
        // Only sends the choice. The seat's state is recorded when DingQue is called.
        MessageProcessor.Instance.SendDq(chair, nCardType);
    }

    /// <summary>
    /// Shows the button.
    /// </summary>
    /// <param name="caozou">Caozou.</param>
    public void ShowButton(bool[] caozou)
    {
        // The buttons appear after a 0.5 s delay inside the coroutine. caozou needs at least six
        // entries: index 0 is the hu button, 1 gang, 2 peng and 5 pass.
        StartCoroutine(ShowButtonDo(caozou));
    }

    private IEnumerator ShowButtonDo(bool[] caozou)
    {
        yield return new WaitForSeconds(0.5f);
     
        if (caozou[0] == true) {
            UIManager.instance.ButtonShow(buttonOf4.huButton);           
        }

        if (caozou[1] == true) {
            UIManager.instance.ButtonShow(buttonOf4.gangButton);
        }

        if (caozou[2] == true) {
            UIManager.instance.ButtonShow(buttonOf4.pengButton);
        }

        if (caozou[3] == true) {
        }

        if (caozou[4] == true) {

        }

        if (caozou[5] == true) {
            UIManager.instance.ButtonShow(buttonOf4.passButton);
        }
    }

    public void OutCard(int chair, int nCard)
    {
        // Seat 0 discards through playerControl.OutPAI; the other seats go through UIManager.
        // HeadControl is notified for every seat.
        if (chair == 0) {
            playerControl.instance.OutPAI(nCard, false);
        } else {
            UIManager.instance.OutCard(chair, nCard);
        }

        HeadControl.instance.OutCard(chair);
    }

    public void OutCardTG(int nCard)
    {
        // shielding works as a one-shot gate. The first call sets it, closes the buttons and sends
        // the discard, and later calls are ignored until MoPai or StartSortPAI clears it.
        if (UIManager.instance.shielding == false)
        {
            UIManager.instance.shielding = true;
            UIManager.instance.AllButtonClose();             
            SendOutCard(0, nCard);
        }
    }

    public void ChooseActionTG(int nCard = 0)
    {
        // Passes an all-false five-entry array with the last argument true, whereas PutAction
        // passes false, and then closes every button.
        bool[] caozuo = new bool[5];
        Players[0].PutAction(caozuo, nCard, true);
        UIManager.instance.AllButtonClose();
    }

    public void PutAction(bool[] caozuo, int nCard = 0)
    {
        Players[0].PutAction(caozuo, nCard, false);
    }

    public void PengDo(int chair, int paoChair, int nCard, System.Action callback)
    {
        UIManager.instance.PENG_do(chair, paoChair, nCard);
        // Stores the callback per seat, replacing any pending one; ActionCallback runs it.
        callbacks[chair] = callback;
    }
        
    public void GangDo(ScoreResult gangResult, System.Action callback = null)
    {     
        // A null callback leaves any earlier stored callback for that seat in place.
        if (callback != null) {
            callbacks[gangResult.chair] = callback;   
        }

        // actType 1 uses PENGtoGANG_do2 when the ganged flag is set and PENGtoGANG_do otherwise, 2
        // uses ANGANG_do and 3 uses GANG_do. Any other value only stores the callback.
        if (gangResult.actType == 1) {
            if (Instance.ganged) {
                UIManager.instance.PENGtoGANG_do2(gangResult);
            } else {
                UIManager.instance.PENGtoGANG_do(gangResult);
            }
        } else if (gangResult.actType == 2) {
            UIManager.instance.ANGANG_do(gangResult);
        } else if (gangResult.actType == 3) {
            UIManager.instance.GANG_do(gangResult);
        }
    }

    public void SendOutCard(int chair, int nCard)
    {
        // MessageProcessor.SendOutCard takes only the chair, so selectedCard must be set before
        // the call.
        players[chair].selectedCard = nCard;
        MessageProcessor.Instance.SendOutCard(chair);
    } 

    public void ActionCallback(int chair, int nCard)
    {
        // The callback is cleared after it runs, so a second call for the same seat does nothing.
        if (callbacks[chair] != null) {
            callbacks[chair]();
            callbacks[chair] = null;
        }  
    }

    public void UpdateCardCount(int card, int num)
    {
        // Entries of GetList(-1) are read as item[0] card and item[2] remaining count.
        List<int[]> tingCards = Instance.Players[0].optCards.GetList(-1);
        bool updated = false;
 
        for(int i = 0; i < tingCards.Count; i++) {
            int[] item = tingCards[i];
            if (item[0] == card) { 
                // Only the first matching entry changes, and its count is clamped at zero: a count
                // of 2 with num 3 gives -1, stored as 0.
                item[2] -= num;
                item[2] = Mathf.Max(0, item[2]);
                updated = true;
                break;
            }
        }

        if(updated)
        {
            // When an entry changed, the list is rebuilt. Every entry is re-added as {-1, card,
            // item[1], count} and the tishi panel is refreshed; with no match, nothing is rebuilt.
            Instance.Players[0].optCards.ClearDaPai();

            for(int i = 0; i < tingCards.Count; i++) {
                int[] item = tingCards[i];
                Instance.Players[0].optCards.Add(new int[4] {-1, item[0], item[1], item[2]});
            }
            UIManager.instance.Updatetishi();
        }
    }

    public void HuDo(ScoreResult huResult)
    {
        // bigHu uses fan >= 3, while the music choice in HuZimoHelp and HuHelp uses fan > 4. A fan
        // of 4 therefore sets bigHu but plays the normal music.
        if (huResult.fan >= 3) {
            bigHu[huResult.chair] = true;            
        } else {
            bigHu[huResult.chair] = false;
        }

        // actType 1 takes the zimo path, 2 forces isQiang false before Hu, and 3 keeps the
        // incoming isQiang. Other values only set bigHu and, for seat 0, TingHu.
        if (huResult.actType == 1) {
            HuZimo(huResult);
        } else if (huResult.actType == 2) {
            huResult.isQiang = false;
            Hu(huResult);  
        } else if (huResult.actType == 3) {
            Hu(huResult);
        }
    
        // TingHu runs straight away, without waiting for the hu effect coroutine.
        if (huResult.chair == 0) {
            playerControl.instance.TingHu(true);    
        }
    }

    public void HuZimo(ScoreResult huResult)
    {
        if (huResult.chair == 0) {
            // The camera move is invoked by name after 0.1 s, and only when seat 0 wins.
            cameraMove.instance.Invoke("bigMove", 0.1f);
        }
        UIManager.instance.tan(huResult.chair, TANName.zimo);
        UIManager.instance.huZimo(huResult.chair, huResult.card);
        // The flag is set after the UI effect starts; HuZimoHelp waits until waitEffect for this
        // seat becomes false.
        waitEffect[huResult.chair] = true;  
        StartCoroutine(HuZimoHelp(huResult)); 
    }

    private IEnumerator HuZimoHelp(ScoreResult huResult)
    {
        // Polls once per physics step. A ResetAll in the meantime replaces the array, which ends
        // the wait.
        while (waitEffect[huResult.chair]) {
            yield return new WaitForFixedUpdate();
        }

        UIManager.instance.AllBlack(huResult.chair);

        if (huResult.fan > 4) {
            mainGameMusic.instance.BigZimo(huResult.chair);
        } else {
            mainGameMusic.instance.zimoMusic(huResult.chair);
        }
           
        // Scores are applied only after the wait, the dimming and the music.
        HuZimoScore(huResult); 
    }

    private void Hu(ScoreResult huResult)
    {
        if (huResult.chair == 0) {
            // Same flow as HuZimo, except the camera delay is 0.2 s and the hu effect receives the
            // source seat, k and isQiang.
            cameraMove.instance.Invoke("bigMove", 0.2f);
        }
        UIManager.instance.tan(huResult.chair, TANName.hu);
        UIManager.instance.hu(huResult.chair, huResult.paoChair, huResult.card, huResult.k, huResult.isQiang);
        waitEffect[huResult.chair] = true;
        StartCoroutine(HuHelp(huResult));  
    }

    private IEnumerator HuHelp(ScoreResult huResult)
    {
        while (waitEffect[huResult.chair]) {
            yield return new WaitForFixedUpdate();
        }

        UIManager.instance.AllBlack(huResult.chair);
        if (huResult.fan > 4) {
            mainGameMusic.instance.BigHu(huResult.chair);
        } else {
            mainGameMusic.instance.huMusic(huResult.chair);     
        }
        HuScore(huResult);
    }

    /// <summary>
    /// Adds fen plus extraFen to HeadControl.fen[0] whichever seat won.
    /// </summary>
    public void HuScore(ScoreResult huResult)
    {
        // calc pass extra score.
        HeadControl.instance.fen[0] = HeadControl.instance.fen[0] + huResult.fen + huResult.extraFen;

        // When seat 0 wins, the row's three flags mark which of seats 1–3 is paoChair. When seat 0
        // is paoChair, the flags mark the winning seat; for example, chair 2 winning off seat 0
        // sets only the second flag.
        if (huResult.chair == 0) {
            Instance.ScoreData.Add(new GameOverData(huResult.yuanying, huResult.paixing, huResult.gen,
                huResult.fan, huResult.fen, huResult.paoChair == 1, huResult.paoChair == 2, huResult.paoChair == 3));
        }

        if (huResult.paoChair == 0) {
            Instance.ScoreData.Add(new GameOverData(huResult.yuanying, huResult.paixing, huResult.gen,
                huResult.fan, huResult.fen, huResult.chair == 1, huResult.chair == 2, huResult.chair == 3));
        }

        // A nonzero extraFen adds one more row with the literal type 19 (positive, flagging
        // paoChair) or 20 (negative, flagging the winner).
        if (huResult.extraFen != 0) {
            if (huResult.extraFen > 0) {
                Instance.ScoreData.Add(new GameOverData(19, 0, 0, 0, huResult.extraFen,
                    huResult.paoChair == 1, huResult.paoChair == 2, huResult.paoChair == 3));
            } else {
                Instance.ScoreData.Add(new GameOverData(20, 0, 0, 0, huResult.extraFen,
                    huResult.chair == 1, huResult.chair == 2, huResult.chair == 3));
            }
        }

        // Only the winner's and paoChair's scores are refreshed, using their entries in items (0
        // when absent).
        UIManager.instance.upDateFen(huResult.chair, huResult.GetFen(huResult.chair));
        UIManager.instance.upDateFen(huResult.paoChair, huResult.GetFen(huResult.paoChair)); 
    }

    public void HuZimoScore(ScoreResult huResult)
    {
        // Unlike HuScore, every seat's score is refreshed, and only fen (not extraFen) is added to
        // fen[0].
        for (int i = 0; i < PLAYER_COUNT; i++) {
            UIManager.instance.upDateFen(i, huResult.GetFen(i));
        }

        // calc pass extra score.
        HeadControl.instance.fen[0] = HeadControl.instance.fen[0] + huResult.fen;

        // When seat 0 wins, the flags mark each of seats 1–3 with a nonzero entry in items;
        // otherwise they mark the winning seat.
        if (huResult.chair == 0) {
            Instance.ScoreData.Add(new GameOverData(huResult.yuanying, huResult.paixing, huResult.gen, huResult.fan, huResult.fen, huResult.HaveFen(1), huResult.HaveFen(2), huResult.HaveFen(3)));
        } else {
            Instance.ScoreData.Add(new GameOverData(huResult.yuanying, huResult.paixing, huResult.gen, huResult.fan, huResult.fen, huResult.chair == 1, huResult.chair == 2, huResult.chair == 3));
        } 
    }

    public void ResetDurationTime(int type)
    {
        MessageProcessor.Instance.ResetTaskTime(type);
    }

    public void GameEnd()
    {
        GameEndWait();
    }

    private void GameEndWait()
    {
        // Clearing both flags stops Update from pumping tasks unless the server flag is set.
        gameStart = false;
        gameRunning = false;
        playerControl.instance.UpdateHookState(false);

        UIManager.instance.tips.SetActive(false);
        UIManager.instance.laohuButton.SetActive(false);
        SlotMachine.Instance.Shutdown();
        gameRunning = false;
        UIManager.instance.SetZhuang(5);
        mainViewControl.Instance.AllSleep();
        // ShowGameOver runs 1.5 s later, invoked by name. An error is logged if cardLeft has not
        // reached zero.
        Invoke("ShowGameOver", 1.5f);
        if (UIManager.instance.cardLeft != 0) {
            Debug.LogError("Left Card:" + UIManager.instance.cardLeft);
        }
    }

    private void ShowGameOver()
    {
        UIManager.instance.GameOver();
        outOfListen.instance.Listen();

        UIManager.instance.GameOver2.SetActive(true);
        // The game-over panel is reset and filled before players are reset a few lines below.
        GameOverControl.Instance.Reset();
        GameOverControl.Instance.UpdatePanel2();
        GameOverControl.Instance.UpDateThis();
        texiao_control.instance.money();
        paiduiControl.Instance.Reset();
        HeadControl.instance.Reset();
        for (int i = 0; i < PLAYER_COUNT; i++) {
            players[i].Reset();
        }
        // An empty name makes PlayBGSound pick a new random track.
        Instance.PlayBGSound(string.Empty);
    } 

    private void Quit()
    {
        if (GlobalSCMJ.server) {
            UserQuit(); 
        }
    }

    #region SOCKET_RECV IMPLEMENT
    public override void SocketDisconnect(string disconnectInfo)
    {
    }

    public override void OnSocketManagerDisconnect(string errMsg)
    {
    }

    /// <summary>
    /// Users the quit.
    /// </summary>
    /// <param name="force">Is Force exit game.</param>
    public void UserQuit(bool force = false)
    {
        // PC always exits. Elsewhere a normal quit goes back through OnClickBack, while a forced
        // quit clears roomHost, sets roomFixseat and removes the socket listener before
        // Disconnect, then loads the "Module_Desks" level.
        if (GlobalSCMJ.IsPcPlatform) {
            Application.Quit();
        } else {
            if (!force) {
                OnClickBack();
            } else {
                SocketConnectInfo.Instance.roomFixseat = true;
                SocketConnectInfo.Instance.roomHost = string.Empty;
                Game.socketManager.socketListener = null;
                Game.socketManager.Disconnect("Exit from the game."); 
                Utils.LoadLevelGUI("Module_Desks");
            }
        }
    }
    #endregion

}

public class ScoreResult
{
    public int chair;
    public int paoChair;
    public int k;
    public bool isQiang;
    public int fan;
    public int gen;
    public int fen;
    public int paixing;
    public int yuanying;
    public int actType;
    public int card;
    public int extraFen;
    /// <summary>
    /// Each entry is read as [0] seat and [1] score for that seat.
    /// </summary>
    public List<int[]> items;
    public System.Action moAction;
    public int buCard;

    public ScoreResult()
    {
        items = new List<int[]>();
    }

    /// <summary>
    /// Get fen the with chair.
    /// </summary>
    /// <returns>The fen.</returns>
    /// <param name="chair">Chair.</param>
    public int GetFen(int chair)
    {
        // Returns the first entry for the seat, or 0 when there is none, so a missing seat and a
        // zero score look the same. With items {{2, -8}}, GetFen(2) is -8 and GetFen(1) is 0.
        foreach (int[] item in items) {
            if (item[0] == chair) {
                return item[1];
            }
        }

        return 0;
    }

    public bool HaveFen(int chair)
    {
        // True only for a nonzero score, so a seat listed with 0 counts as having none.
        if (GetFen(chair) != 0) {
            return true;
        }
        return false;
    }
}
