/*
 * Drives the lobby screen: when the scene starts, it copies the shared user singleton into NGUI
 * labels, sprites and a slider, then starts two coroutines that fetch news notices and check the
 * install reward. Button handlers either load another scene through one helper that first shows a
 * loading HUD, or run coroutines that await HTTP requests and report the outcome through the
 * progress HUD. Quick play fetches a room list, picks the first affordable room, opens a socket
 * and starts the game. A PlayerPrefs flag shared by the reward check and the reward claim stops
 * the reward from being offered again once it is known to be taken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Hall : MonoBehaviour
{
    public UILabel nickname;
    public UILabel bagMoney;
    public UILabel bankMoney;
    public UILabel uid;
    public UISprite avatar;

    public UILabel kLevel;
    public UILabel kLevelExp;
    public UISlider kLevelSlider;

    public UILabel kVipLevel;
    public Transform kVipIconContent;
    public GameObject kVipIconPrefab;

    public Transform vNotices;
    public GameObject kNoticePrefab;

    public GameObject vAward;
    public UILabel kAwardInfo;

    /// <summary>
    /// Hides any HUD left over from the previous scene and sets the NGUI root's manual height, so
    /// the layout is scaled to a 1280-unit screen height.
    /// </summary>
    public void Awake()
    {
        ZentezaProgressHUD.Instance.HideHUD();
        UIRoot root = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        if(root != null)
        {
            int height = 1280;
            root.manualHeight = height;
        }
    }

    /// <summary>
    /// Every scene change in this class goes through here, so a wait HUD with the localized loading
    /// text always covers the scene load.
    /// </summary>
    public void ZentezaLoadLevel(string levelName)
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("ScreenLoading"), false);
        Utils.LoadLevelGUI(levelName);
    }

    void Start()
    {
        // The user info update runs before the fields below are read, and the repeating update is
        // started only after the screen has been filled in.
        ZentezaUserUpdate.Instance.UpdateInfoNow();

        ZentezaUser user = ZentezaUser.Instance;
        nickname.text = user.nickname;
        bagMoney.text = user.bagMoney;
        bankMoney.text = user.bankMoney;

        uid.text = "ID:" + user.uid;

        avatar.spriteName =  "avatar_" + user.avatarNo;

        kLevel.text = "Lv." + user.level;
        kLevelExp.text = user.levelExp + "/" + user.nextLevelExp;
        // The progress is levelExp divided by nextLevelExp, so 30/120 gives a slider value of
        // 0.25; a nextLevelExp of 0 gives 0 instead of dividing by zero.
        kLevelSlider.value = user.nextLevelExp > 0 ? (float)user.levelExp / (float)user.nextLevelExp : 0;

        kVipLevel.text = "VIP." + user.vipLevel;
        // One badge is created per VIP level, and nothing is created for level 0.
        for (int i = 0; i < user.vipLevel; i++)
        {
            GameObject kVipIcon = Instantiate(kVipIconPrefab) as GameObject;
            kVipIcon.transform.parent = kVipIconContent;
            // Badges sit 70 units apart starting at x 400, so VIP 3 puts them at 400, 470 and 540.
            kVipIcon.transform.localPosition = new Vector3(400 + i * 70, 0, 0);
            kVipIcon.transform.localScale = Vector3.one;
        }

        StartCoroutine(CheckAward());
        StartCoroutine(LoadNotices());
        ZentezaUserUpdate.Instance.UpdateInfoStart();
    }

    IEnumerator StartLoading()
    {
        yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_game_hostArr(null, false));
        yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_web_hostArr(null, false));
    }

    void OnClickLogout()
    {
        ZentezaUser.Instance.Logout();
        ZentezaLoadLevel("Login");
    }

    void OnClickRooms()
    {
        ZentezaLoadLevel("Module_Rooms");
    }

    /// <summary>
    /// Runs as a coroutine so it can wait for the room list request and the socket manager before
    /// the game starts.
    /// </summary>
    IEnumerator OnClickQuick()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

        if (PlatformGameDefine.game.GameID == "1065")
        {
            ZentezaLoadLevel("Module_Rooms");
            yield break;
        }

        // The random number appended to the URL makes each room list request URL differ.
        System.Random ro = new System.Random();

        // 读取房间
        string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + PlatformGameDefine.game.GameTypeIDs + "&minv=20000&maxv=39999&" + ro.NextDouble();
        WWW www = HttpConnect.Instance.HttpRequest(url, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.RoomListResult(www);

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            List<GameRoom> list = (List<GameRoom>)result.resultObject;
            // The bag balance string is parsed as a long and compared with each room's minMoney,
            // which is parsed the same way.
            long userMoney = long.Parse(ZentezaUser.Instance.bagMoney);
            GameRoom room = null;
            // 自动分配房间
            foreach (GameRoom r in list)
            {
                // Takes the first room, in server order, whose minimum the balance meets; with
                // 25000 and rooms needing 30000 then 20000, the second room is chosen.
                if (userMoney >= long.Parse(r.minMoney))
                {
                    room = r;
                    break;
                }
            }
            if (room != null)
            {
                // Turns off fixseat before the connection info is built from this room.
                room.fixseat = false;
                SocketConnectInfo.Instance.Init(ZentezaUser.Instance, room);
                SocketManager socketManager = SocketManager.Instance;
                yield return socketManager;
                socketManager.Connect(SocketConnectInfo.Instance, null, true);

                ZentezaProgressHUD.Instance.HideHUD();
                PlatformGameDefine.game.StartGame();
                
            }
            else
            {
                ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HallQuickPlayError"));
            }
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    /// <summary>
    /// Guest accounts are sent to the Register scene instead of the requested menu scene.
    /// </summary>
    void OnClickMenu(string menuTag)
    {
        if (ZentezaUser.Instance.isGuest)
        {
            ZentezaLoadLevel("Register");
        }
        else
        {
            ZentezaLoadLevel(menuTag);
        }
    }

    void OnClickMenuUpdateAvatar()
    {
        OnClickMenu("Module_UpdateAvatar");
    }

    void OnClickMenuMail()
    {
        OnClickMenu("Module_Mail");
    }
    void OnClickMenuGameRecord()
    {
        OnClickMenu("Module_GameRecord");
    }
    void OnClickMenuBank()
    {
        OnClickMenu("Module_Bank");
    }
    void OnClickMenuRecharge()
    {
        OnClickMenu("Module_Recharge");
    }
    void OnClickMenuGift()
    {
        OnClickMenu("Module_Gift");
    }

    void OnClickSetting()
    {
        ZentezaLoadLevel("Module_Setting");
    }

    void OnClickFeedback()
    {
        ZentezaLoadLevel("Module_Feedback");
    }

    void OnClickGuide()
    {
        PlatformGameDefine.game.ShowGameGuide();
    }

    /// <summary>
    /// Waits for the notice request and then builds up to four notice rows under vNotices.
    /// </summary>
    IEnumerator LoadNotices()
    {
        List<JSONObject> notices = new List<JSONObject>();
        WWW www = HttpConnect.Instance.HttpRequestAli(PlatformGameDefine.playform.GameNoticeURL());
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            notices = ((JSONObject)result.resultObject).list;
        }
        // A failed request or an empty list both end with a single localized default notice that
        // links to the home site's news page.
        if (notices.Count == 0)
        {
            JSONObject defaultNotice = new JSONObject();
            defaultNotice.AddField("title", ZPLocalization.Instance.Get("HallNotice"));
            defaultNotice.AddField("time", string.Empty);
			defaultNotice.AddField("url", ConnectDefine.HOME_URL + "/unity/news/");
            notices.Add(defaultNotice);
        }
        int noticeCount = 0;
        foreach (JSONObject noticeInfo in notices)
        {
            GameObject notice = Instantiate(kNoticePrefab) as GameObject;
            notice.transform.parent = vNotices;
            notice.transform.localScale = Vector3.one;
            // Rows stack downward 45 units apart, at y 0, -45, -90 and -135.
            notice.transform.localPosition = new Vector3(0, noticeCount * -45, 0);

            UILabel label_title = notice.transform.Find("Label_Title").GetComponent( typeof(UILabel)) as UILabel;
            // Escape sequences in the title are unescaped before display, while time and url are
            // used as received.
            label_title.text = Regex.Unescape(noticeInfo["title"].str);
            UILabel label_time = notice.transform.Find("Label_Time").GetComponent( typeof(UILabel)) as UILabel;
            label_time.text = noticeInfo["time"].str;
            UILabel label_url = notice.transform.Find("Label_URL").GetComponent( typeof(UILabel)) as UILabel;
            // The url is kept in a label on the row, so the click handler can read it back from
            // the clicked row.
            label_url.text = noticeInfo["url"].str;
            // Wires the row's button so a click sends OnClickNotice to this object, with the row
            // passed in.
            UIButtonMessage buttonMessage = notice.GetComponent( typeof(UIButtonMessage)) as UIButtonMessage;
            buttonMessage.target = gameObject;
            buttonMessage.functionName = "OnClickNotice";
            noticeCount++;
            // The count is checked after each row is added, so at most four rows are ever built.
            if (noticeCount >= 4)
            {
                break;
            }
        }
    }

    void OnClickNotice(GameObject notice)
    {
        UILabel label_url = notice.transform.Find("Label_URL").GetComponent( typeof(UILabel)) as UILabel;
        Application.OpenURL(label_url.text);
    }

    /// <summary>
    /// Checks the install reward only while the PlayerPrefs flag is still 0, so nothing is sent
    /// once the flag is 1.
    /// </summary>
    IEnumerator CheckAward()
    {
        bool deviceInstallAward = PlayerPrefs.GetInt("DeviceInstallAward", 0) == 0;
        if (deviceInstallAward)
        {
            WWWForm form = new WWWForm();
            form.AddField("uid", ZentezaUser.Instance.uid);
            form.AddField("dsn", SystemInfo.deviceUniqueIdentifier);
            form.AddField("game", PlatformGameDefine.game.GameID);
            WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.AWARD_CHECK_URL, form);
            yield return www;
            HttpResult result = HttpConnect.Instance.BaseResult(www);
            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                // On success, the award panel shows the result text followed by the platform's
                // currency name.
                kAwardInfo.text = ((JSONObject)result.resultObject).ToString() + PlatformGameDefine.playform.UnityMoney;
                vAward.SetActive(true);
            } else if (www.text.IndexOf("\\u8bbe\\u5907\\u5df2\\u9886") >= 0)
            {
                // When the reply contains the fixed marker text, the flag is stored as 1, so later
                // visits skip the check.
                PlayerPrefs.SetInt("DeviceInstallAward", 1);
            }
        }
    }

    /// <summary>
    /// Claims the reward shown by the award panel; it sends the same fields as the check plus flag
    /// set to 1.
    /// </summary>
    IEnumerator OnClickGetAward()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

        WWWForm form = new WWWForm();
        form.AddField("uid", ZentezaUser.Instance.uid);
        form.AddField("dsn", SystemInfo.deviceUniqueIdentifier);
        form.AddField("game", PlatformGameDefine.game.GameID);
        form.AddField("flag", "1");
        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.AWARD_GET_URL, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // User info is refreshed before the HUD is hidden, so the new balance is loaded before
            // the success prompt shows.
            yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
        }

        ZentezaProgressHUD.Instance.HideHUD();
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            PlayerPrefs.SetInt("DeviceInstallAward", 1);
            ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
        // The award panel is hidden whether the claim succeeded or failed.
        vAward.SetActive(false);
    }
}
