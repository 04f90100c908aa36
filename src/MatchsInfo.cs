/*
 * Runs the sign-up panel for a chosen match. It is driven by socket messages. On enable it
 * connects the socket, shows a progress HUD tied to CheckOverTime, resets isApply and shows the
 * first content page. SocketReceiveMessage dispatches on each message's type and tag. An apply
 * reply fills the info labels and the award list and starts a one-second countdown. A newcn
 * message updates the player count. A game enter message stores the message in Match_Global and
 * starts the game. Match_Global is the shared state the game side reads. Closing the panel hides
 * it and drops the socket.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class MatchsInfo : Match_socket
{

    private Transform vInfo;
    private Transform vAward;
    /// <summary>
    /// Assigned only in ProcessApplyInfo, before waitTimeOut is started, because the countdown
    /// writes to it every second.
    /// </summary>
    private UILabel label_restseconds;
    private int _restseconds = 0;

    private GameObject awardPrefab;
    /// <summary>
    /// Stays false until an apply reply arrives. CheckOverTime tears down the connection only while
    /// it is still false.
    /// </summary>
    private bool isApply = false;
    private UISprite lb_title;
    private GameObject btn_close;

    void OnEnable()
    {
        UIHelper.On_UI_Show(gameObject);

        SocketConnect();
        // The HUD gets this object and the method name CheckOverTime, which handles an apply reply
        // that takes too long.
        UIHelper.ShowProgressHUD(gameObject, "CheckOverTime");
        isApply = false;

        if (lb_title == null)
        {
            lb_title = transform.FindChild("title").GetComponent<UISprite>();
        }

        // The title sprite is picked by a substring of the room title. If neither substring
        // matches, the sprite left from the previous match is kept. MakePixelPerfect then resizes
        // the sprite to its native size.
        if (Match_Global.roomTitle.Contains("5分钟"))
        {
            lb_title.spriteName = "5min";
        }
        else if (Match_Global.roomTitle.Contains("大奖"))
        {
            lb_title.spriteName = "dajiang";
        }
        
        lb_title.MakePixelPerfect();
        // Every enable returns to the first of the three content pages.
        transform.FindChild("Content 1").gameObject.SetActive(true);
        transform.FindChild("Content 2").gameObject.SetActive(false);
        transform.FindChild("Content 3").gameObject.SetActive(false);
    }

    //等待报名信息超时了
    public void CheckOverTime()
    {
        if (!isApply)
        {
            // If the game scene is loaded, the select scene is loaded first. The listener is
            // cleared before Disconnect so this panel receives no further messages.
            if (Application.loadedLevelName.Equals("Game"))
            {
                BYResourceManager.LoadLevel("FKBY_Select");
            }
            UIHelper.HideProgressHUD();
            SocketManager.Instance.socketListener = null;
            SocketManager.Instance.Disconnect("Exit from the match.");
        }
    }

    void Start()
    {
        // awardPrefab is found inside the award grid, so the template is also the first award row.
        vInfo = transform.Find("Content 1/cell/Scroll View/Infos");
        vAward = transform.Find("Content 2/cell/Scroll View/Awards");
        btn_close = transform.FindChild("Button_close").gameObject;
        awardPrefab = vAward.FindChild("kAward").gameObject;

        UIEventListener.Get(btn_close).onClick = ButtonCloseHandle;
    }

    //报名比赛
    private void ButtonApplyHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");

        // LoadGame runs only when the hide tween completes, not when the button is pressed.
        TweenParams tp = new TweenParams().OnComplete(delegate
        {
            LoadGame();
        });

        UIHelper.On_UI_Hiden(gameObject, tp);
    }

    private void CountDown()
    {
    }

    private void CountDownComplete()
    {
    }

    private void ButtonCloseHandle(GameObject go)
    {
        // The object is deactivated when the tween ends, but the socket is dropped at once,
        // without waiting for the animation.
        TweenParams tp = new TweenParams().OnComplete(delegate
        {
            gameObject.SetActive(false);
        });

        UIHelper.On_UI_Hiden(gameObject, tp);
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Exit from the match.");
    }

    //加载游戏
    private void LoadGame()
    {
        gameObject.SetActive(false);
        // The match is entered through the select screen's quick-start path, with the game mode
        // set to MATCH afterwards.
        FKBY_Singleton<Select>.Instance.OnClickButtonQuick();
        Global.gameMode = Global.GameMode.MATCH;
    }

    public override void SocketReceiveMessage(string message)
    {
        // The base class sees every message first. Then the type and tag fields pick the handler,
        // and unknown tags are ignored.
        base.SocketReceiveMessage(message);
        JSONObject messageObj = new JSONObject(message);
        string type = messageObj["type"].str;
        string tag = messageObj["tag"].str;

        if ("game".Equals(type))
        {
            if ("enter".Equals(tag))
            {
                ProcessEnter(messageObj);
            }
            // Every game-type message stops here, so only fish-type messages reach the tag checks
            // below.
            return;
        }

        if ("fish".Equals(type))
        {
            if ("apply".Equals(tag))
            {
                ProcessApplyInfo(messageObj);
            }
            else if ("newcn".Equals(tag))
            {
                ProcessNewcn(messageObj);
            }
            else if ("matchcancel".Equals(tag))//比赛取消
            {
                ProcessMatchCanel(messageObj);
            }
            else if ("waitstart".Equals(tag))//等待开始
            {
                ProcessWaitStart(messageObj);
            }
        }
    }

    private void ProcessEnter(JSONObject messageObj)
    {
        Match_Global.messageObj = messageObj;
        // The lefttime number is truncated to an int for the game side.
        Match_Global.leftTime = (int)messageObj["body"]["lefttime"].n;
        // The listener is cleared so that no further socket messages reach this panel once the
        // game starts.
        SocketManager.Instance.socketListener = null;
        Global.gameMode = Global.GameMode.MATCH;
        // Every child of the parent is deactivated, this panel included.
        foreach (Transform tf in transform.parent)
        {
            tf.gameObject.SetActive(false);
        }
        BYResourceManager.StartGame();
    }

    //返回报名时的比赛信息
    private void ProcessApplyInfo(JSONObject messageObj)
    {
        isApply = true;
        StopCoroutine("checkOverTime");
        messageObj = messageObj["body"];
        string matchtime = messageObj["matchtime"].str;
        // Regex.Unescape is applied twice, so escapes nested two levels deep are resolved. For
        // example, the text \\n becomes \n after the first pass and a newline after the second.
        string requirements = Regex.Unescape(Regex.Unescape(messageObj["requirements"].str));
        string champion_award = Regex.Unescape(Regex.Unescape(messageObj["champion_award"].str));
        int restseconds = (int)messageObj["restseconds"].n;
        // These fields use the node's ToString rather than .str or .n, so the label shows the JSON
        // text of the value.
        string mincn = messageObj["mincn"].ToString();
        string maxcn = messageObj["maxcn"].ToString();
        int initmoney = (int)messageObj["initmoney"].n;
        int unit_money = (int)messageObj["unit_money"].n;
        string join_rank = messageObj["join_rank"].ToString();
        List<JSONObject> awards = messageObj["awards"].list;

        // The flag warnings are only shown. The labels and awards below are still filled in
        // whatever the flags say.
        checkMatchApply(messageObj);

        // The initial and unit scores are handed to the game through Match_Global.
        Match_Global.initScore = initmoney;
        Match_Global.unitScore = unit_money;

        vInfo.FindChild("matchtime").GetComponent<UILabel>().text = matchtime;
        vInfo.FindChild("requirements").GetComponent<UILabel>().text = requirements;
        vInfo.FindChild("champion_award").GetComponent<UILabel>().text = champion_award;

        label_restseconds = vInfo.FindChild("restseconds").GetComponent<UILabel>();
        _restseconds = restseconds;
        label_restseconds.text = _restseconds + "s";

        // The countdown starts only for a positive time. It is started by name so it can be
        // stopped by name.
        if (_restseconds > 0)
        {
            StartCoroutine("waitTimeOut");
        }

        vInfo.FindChild("limit").GetComponent<UILabel>().text = mincn + "/" + maxcn;
        vInfo.FindChild("initmoney").GetComponent<UILabel>().text = initmoney + "";
        vInfo.FindChild("unit_money").GetComponent<UILabel>().text = unit_money + "";
        vInfo.FindChild("join_rank").GetComponent<UILabel>().text = "排名前" + join_rank;

        //删除旧的奖励列表
        for (int i = 1; i < vAward.childCount; i++)
        {
            Transform kAward = vAward.GetChild(i);
            if (kAward != null)
            {
                Destroy(kAward.gameObject);
            }
        }

        //设置奖励信息
        for (int i = 0; i < awards.Count; i++)
        {
            string ranking = awards[i][0].str;
            string award = awards[i][1].str;
            Transform trans = awardPrefab.transform;
            // The first award is written into the template itself and each later award into a new
            // clone. Three awards give the template plus two clones.
            if (i != 0)
            {
                GameObject go = GameObject.Instantiate(awardPrefab);
                Transform t = go.transform;
                t.parent = vAward;
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;
                trans = t;
            }
            trans.FindChild("ranking").GetComponent<UILabel>().text = ranking;
            trans.FindChild("award").GetComponent<UILabel>().text = award;
        }
        vInfo.gameObject.SetActive(true);
        vAward.GetComponent<UIGrid>().repositionNow = true;

        UIHelper.HideProgressHUD();
    }

    private void checkMatchApply(JSONObject bodyObj)
    {
        // Each flag is checked on its own, so several warnings can be shown one after another.
        bool strange = bodyObj["strange"].b;
        bool late = bodyObj["late"].b;
        bool full = bodyObj["full"].b;
        bool cantrebuy = bodyObj["cantrebuy"].b;
        bool delay = bodyObj["delay"].b;
        bool close = bodyObj["close"].b;

        //不允许报名
        if (strange)
        {
            UIHelper.ShowMessage("不允许报名", 1f);
        }
        //比赛已经开始
        if (late)
        {
            UIHelper.ShowMessage("比赛已经开始", 1f);
        }
        //人已经满了
        if (full)
        {
            UIHelper.ShowMessage("报名人数已满", 1f);
        }
        //不允许重购
        if (cantrebuy)
        {
            UIHelper.ShowMessage("不允许复活", 1f);
        }
        //比赛延迟
        if (delay)
        {
            UIHelper.ShowMessage("比赛延迟", 1f);
        }
        //房间已经关闭
        if (close)
        {
            UIHelper.ShowMessage("房间已关闭", 1f);
        }

    }

    //新人进入
    private void ProcessNewcn(JSONObject messageObj)
    {
        messageObj = messageObj["body"];
        int playern = (int)messageObj["playern"].n;
        vInfo.FindChild("playercount").GetComponent<UILabel>().text = playern + "";
        Match_Global.playerCount = playern;
    }

    //比赛取消
    private void ProcessMatchCanel(JSONObject messageObj)
    {
        // For this tag the body is the number itself, not an object with fields.
        int min_start = (int)messageObj["body"].n;
        UIHelper.ShowMessage("未达到最低开始人数" + min_start + "人,比赛取消", 2f);
    }

    //匹配轮次，等待结束(接受)
    private void ProcessWaitStart(JSONObject messageObj)
    {
        UIHelper.ShowMessage("本轮轮空，请等待", 1f);
    }

    //等待超时
    private IEnumerator waitTimeOut()
    {
        while (true)
        {
            // Each second the count drops by one and the label is refreshed. Starting from 3, it
            // shows 2s, 1s and 0s, and the routine stops itself at 0.
            yield return new WaitForSeconds(1);
            _restseconds--;
            label_restseconds.text = _restseconds + "s";
            if (_restseconds == 0)
            {
                StopCoroutine("waitTimeOut");
            }
        }
    }
}
