/*
 * Drives the login screen. Init restores the saved usernames, the guest id and the remembered
 * password from PlayerPrefs into the inputs and popup list, then starts loadConf. loadConf loads
 * the platform config if it is missing, fetches a captcha when IsYan is set, and then tries
 * auto-login. Account login, device verification and guest login each post a form through
 * HttpConnect. On success, each calls SaveLoginInfo and then loads the selection scene, or calls
 * QuickEnter when Global.gameTest is set. QuickEnter picks a room from the room list and connects
 * the socket. Init must run first, because SaveLoginInfo rebuilds the stored account list from the
 * array Init reads.
 */
using Altelix.Debuger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class FKBY_Login:MonoBehaviour {

    public UIInput kUsername;
    public UIInput kPassword;
    public UIToggle kRememberPs;
    public UIToggle kAutoLogin;
    public GameObject button_login;
    public GameObject button_register;
    public GameObject button_visitor;
    public GameObject button_forget;
    public GameObject verifyView;
    public UIInput verifyCode;
    public GameObject button_verifyOk;
    public GameObject yanView;
    public UIInput kYanZheng;
    public GameObject kYanImg;
    public GameObject button_quitOK;
    public GameObject button_quitCanel;

    public GameObject panel_black;
    public GameObject panel_register;
    public GameObject panel_quit;
    public GameObject panel_guestReg;

    int mVersionCode;
    int mNewVersionCode;
    string mVersionUpdateUrl;

    public UIPopupList popupList;//名称列表
    /// <summary>
    /// Holds the colon-separated account list as read in Init. SaveLoginInfo rejoins it, but it is
    /// never updated in memory afterwards.
    /// </summary>
    private string[] allUsername;//全部名称
    /// <summary>
    /// Allows a click to refresh the captcha. It starts false and is set true only once a refresh
    /// has finished or given up.
    /// </summary>
    private bool isClick;//是否可点击
    private string captcha_hiddentext;//验证码对应的加密值
    /// <summary>
    /// Counts consecutive failed captcha requests. A user click resets it to zero.
    /// </summary>
    private int errNum;//刷新验证码次数

    public void Init()
    {
        // 获取保存记录
        this.allUsername = (PlayerPrefs.GetString("AllUser", string.Empty)
            .Split(':'));

        // 访客名字
        string guestUname = PlayerPrefs.GetString("GuestUserId",
            string.Empty);

        // The guest id is added to the popup once, either from the saved list or afterwards if it
        // is not in that list.
        bool isExistsGuest = false;
        foreach (string uname in this.allUsername)
        {
            if (uname.Length > 0)
            {
                this.popupList.AddItem(uname);

                if (uname.Equals(guestUname))
                {
                    isExistsGuest = true;
                }
            }
        }

        if((guestUname.Length > 0) && (!isExistsGuest))
        {
            this.popupList.AddItem(guestUname);
        }

        //最近登录用户名
        string username = PlayerPrefs.GetString("ZentezaUsername",
            string.Empty);

        this.kUsername.value = username;
        this.popupList.value = username;
        // Passwords are stored under a key equal to the username. A name saved without "remember
        // password" yields an empty string.
        if (this.kUsername.value.Length > 0)   // 取得密码
        {
            this.kPassword.value = PlayerPrefs.GetString(this.kUsername.value,
                string.Empty);
        }

        // Runs asynchronously, so the captcha and auto-login happen after Init has returned and
        // the config is loaded.
        StartCoroutine(this.loadConf());

        if (PlatformGameDefine.playform.IsYan)
        {
            this.yanView.SetActive(true);
        }
        else
        {
            this.yanView.SetActive(false);
        }

        UIEventListener.Get(this.kYanImg).onClick = RefreshYanZhengHandle;
        UIEventListener.Get(button_verifyOk).onClick = ClickVerifyHandle;
        UIEventListener.Get(button_visitor).onClick = ClickVisitorHandle;
    }

    IEnumerator loadConf()
    {
        UIHelper.ShowProgressHUD(null, string.Empty);

        // The config is loaded only when any of the three URLs is null. Each load is yielded, so
        // the three run one after another.
        if ((PlatformGameDefine.playform.HostURL == null) ||
           ( PlatformGameDefine.playform.gameUrl == null ) ||
           ( PlatformGameDefine.playform.webUrl == null))
        {
            // 加载数据
            yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig());

            yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_game_hostArr(null, false));

            yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_web_hostArr(null, false));
        }

        if (PlatformGameDefine.playform.IsYan)
        {
            this.yanView.SetActive(true);

            // 刷新验证码
            yield return StartCoroutine(this.refreshYanImg());
            // The outer wait covers only the first attempt, because retries start as separate
            // coroutines. Clicks are therefore enabled here even while a retry is still running.
            this.isClick = true;
        }
        else
        {
            this.yanView.SetActive(false);
        }

        UIHelper.HideProgressHUD();

        // Auto-login waits until this point so it runs with the loaded URLs and, when required, a
        // captcha.
        CheckAutoLogin();
    }

    public void RefreshYanZhengHandle(GameObject go)
    {
        OnClickRefreshYanZheng();
    }

    private void OnClickRefreshYanZheng()
    {
        // Clicks are ignored until the first refresh completes. A click also resets errNum, which
        // gives it a fresh set of retries.
        if (isClick)
        {
            errNum = 0;

            StartCoroutine(refreshYanImg());
        }
    }

    //刷新验证码
    IEnumerator refreshYanImg()
    {
        // The first response supplies the image path and the hidden text. The hidden text is
        // stored for DoClickLogin to send with the typed captcha.
        WWW www2 = HttpConnect.Instance.HttpRequest(ConnectDefine.YAN_ZHENG_URL, null);
        yield return www2;
        HttpResult result2 = HttpConnect.Instance.BaseResult(www2);
        if (result2.resultType == HttpResult.ResultType.Sucess)
        {

            JSONObject resultObj2 = new JSONObject(result2.resultObject.ToString());

            string yanUrl = ConnectDefine.HostURL + resultObj2["imageurl"].str;
            captcha_hiddentext = resultObj2["hiddentext"].str;//验证码对应的加密值
            ZentezaTools.Log("yanUrl:" + yanUrl);

            // A second request downloads the image itself and shows it on the clickable captcha
            // widget.
            WWW www = new WWW(yanUrl);
            yield return www;

            UITexture uiT = this.kYanImg.GetComponent<UITexture>();
            uiT.mainTexture = www.texture;

            errNum = 0;
            isClick = true;
        }
        else
        {
            // Retries on failure. After four failures in a row, three retries have been made; it
            // then stops and re-enables clicks so the user can try again.
            errNum++;
            if (errNum < 4)
            {
                StartCoroutine(refreshYanImg());
            }
            else
            {
                isClick = true;
            }
        }

    }


    /// <summary>
    /// Compares the server's version code with the local one. Auto-login runs only when the server
    /// version is not newer; a newer version is only logged. The progress HUD is hidden in either
    /// case.
    /// </summary>
    IEnumerator DoChekcVersion()
    {
        WWW www = HttpConnect.Instance.HttpRequestAli(PlatformGameDefine.game.ChekcVersionURL());
        yield return www;

        UIHelper.HideProgressHUD();

        HttpResult result = HttpConnect.Instance.BaseResult(www);

        if (result.resultType == HttpResult.ResultType.Sucess)
        {

            JSONObject versionObj = (JSONObject)result.resultObject;


            // Uses the larger of the stored and built-in codes, so a stored 5 with a built-in 7
            // gives 7.
            mVersionCode = Mathf.Max(PlayerPrefs.GetInt("VersionCode",
                PlatformGameDefine.game.VersionCode), PlatformGameDefine.game.VersionCode);

            mNewVersionCode = int.Parse(versionObj["version_code"].str);

            if (mNewVersionCode > mVersionCode)
            {
                Debuger.Log("needUpdate");
            }
            else
            {
                CheckAutoLogin();
            }
        }
        else
        {
            CheckAutoLogin();
        }
    }

    public void CheckAutoLogin()
    {
        // Auto-login needs a filled username, the auto-login toggle on, and Global.backLogin
        // false. backLogin is set true after the first successful login, so returning to this
        // screen does not log in again.
        if ((kUsername.value.Length > 0) && (!Global.backLogin) && kAutoLogin.value)
        {
            // 访客登陆
            if (kUsername.value.Equals(PlayerPrefs.GetString("GuestUserId", string.Empty)))
            {
                StartCoroutine(OnClickGuest());
            }
            else
            {
                if (kPassword.value.Length > 0)
                {
                    StartCoroutine(DoClickLogin()); 
                }
            }
        }
    }

    /// <summary>
    /// Validates the inputs before posting. An empty password for the guest name switches to guest
    /// login instead of showing an error.
    /// </summary>
    public void OnClickLogin()
    {
        string uerInfo = string.Empty;

        if (kUsername.value.Length == 0)
        {
            uerInfo = "请输入用户名";
        }
        else if(kPassword.value.Length == 0)
        {
            if (kUsername.value.Equals(PlayerPrefs.GetString("GuestUserId", string.Empty)))
            {
                StartCoroutine(OnClickGuest());
                return;
            }
            else
            {
                uerInfo = "请输入密码";
            }
        }

        if (uerInfo.Length > 0)
        {
            UIHelper.ShowMessage(uerInfo, 2);
            return;
        }


        StartCoroutine(DoClickLogin());

    }

    private IEnumerator DoClickLogin()
    {
        // 显示等待提示
        UIHelper.ShowProgressHUD(gameObject, "CheckOverTime");
        // 取得登录数据
        WWWForm form = new WWWForm();
        form.AddField("username", kUsername.value);
        form.AddField("password", kPassword.value);
        // Both login and device verification send the same "unity_"-prefixed device id, so the
        // server sees one device for both requests.
        form.AddField("device_id", "unity_" + SystemInfo.deviceUniqueIdentifier);

        // Captcha fields are added only when IsYan is set. They pair the typed text with the
        // hidden value from the last refresh.
        if (PlatformGameDefine.playform.IsYan)
        {
            form.AddField("captcha_text", kYanZheng.value);
            form.AddField("captcha_hiddentext", captcha_hiddentext);
        }

        form.AddField("platform", "iOS");

        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.LOGIN_URL, form);
        yield return www;

        // 请求登录，并得到登录结果
        HttpResult result = HttpConnect.Instance.UserLoginResult(www);
        // 隐藏等待提示
        UIHelper.HideProgressHUD();
        // 判断登录结果成功或失败
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // 登陆成功
            this.SaveLoginInfo();

            if (Global.gameTest)
            {
                QuickEnter();
            }
            else
            {
                // 转到游戏房间
                BYResourceManager.LoadLevel("FKBY_Select");
            }
            if (!Global.backLogin)
            {
                Global.backLogin = true;
            }
        }
        else  
        {

            if (result.resultObject != null)
            {
                // A "device_verify" reply opens the code entry view, and its OK button leads to
                // DoVerify. Any other failure shows the server text and requests a new captcha.
                if (result.resultObject.ToString() == "device_verify")
                {
                    UIHelper.On_UI_Show(this.verifyView);
                    this.verifyView.SetActive(true);
                }
                else
                {
                    UIHelper.ShowMessage(result.resultObject as string, 2.5f);
                    OnClickRefreshYanZheng(); // 失败则刷新验证码
                }
            }
        }

    }

    /// <summary>
    /// 验证码处理方法
    /// </summary>
    public void ClickVerifyHandle(GameObject go)
    {
        OnClickVerify();
    }

    private void OnClickVerify()
    {
        // Closes the code view before sending, so the user cannot submit it twice while the
        // request is pending.
        this.verifyView.SetActive(false);
        StartCoroutine(DoVerify());
    }

    /// <summary>
    /// 验证码验证
    /// </summary>
    private IEnumerator DoVerify()
    {
        // 显示等待提示
        UIHelper.ShowProgressHUD(null, string.Empty);
        UIHelper.ShowMessage(GameConfig.get("HttpConnectLogin"), 1);

        string username = kUsername.value;
        // 取得登录数据
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("verify_code", verifyCode.value);
        form.AddField("device_id", "unity_" + SystemInfo.deviceUniqueIdentifier);

        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.VERIFY_CODE_URL, form);
        yield return www;

        // 请求登录，并得到登录结果
        HttpResult result = HttpConnect.Instance.UserLoginResult(www);
        // 隐藏等待提示
        UIHelper.HideProgressHUD();
        // 判断登录结果成功或失败
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // 登陆成功
            this.SaveLoginInfo();
            // 转到游戏房间
            BYResourceManager.LoadLevel("FKBY_Select");
            if (!Global.backLogin)
            {
                Global.backLogin = true;
            }
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 1);
        }
        
    }

    /// <summary>
    /// 访客登录处理方法
    /// </summary>
    private void ClickVisitorHandle(GameObject go)
    {
        StartCoroutine(OnClickGuest());
    }

    private IEnumerator OnClickGuest()
    {
        // 显示等待提示
        UIHelper.ShowProgressHUD(null, string.Empty);
        UIHelper.ShowMessage(GameConfig.get("HttpConnectLogin"), 1);

        // With no saved guest id, the form stays null and the request carries no uid.
        string guestid = PlayerPrefs.GetString("GuestUserId", string.Empty);

        WWWForm form = null;

        if (!guestid.Equals(string.Empty))
        {
            form = new WWWForm();
            form.AddField("uid",guestid);
        }

        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.GUEST_LOGIN_URL, form);
        yield return www;

        // 请求登录，并得到登录结果
        HttpResult result = HttpConnect.Instance.GuestLoginResult(www);
        // 隐藏等待提示
        UIHelper.HideProgressHUD();
        // 判断登录结果成功或失败
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // Stores the uid returned by the server as the guest id and puts it in the username
            // box, so later auto-logins take the guest route.
            PlayerPrefs.SetString("GuestUserId", ZentezaUser.Instance.uid);
            kUsername.value = ZentezaUser.Instance.uid;
            // The password is cleared, so SaveLoginInfo stores an empty password for the guest
            // account.
            kPassword.value = string.Empty;
            Global.RegisterPrompt = true;
            // 登陆成功
            this.SaveLoginInfo();

            if (Global.gameTest)
            {
                QuickEnter();
            }
            else
            {
                // 转到游戏房间
                BYResourceManager.LoadLevel("FKBY_Select");
            }

            if (!Global.backLogin)
            {
                Global.backLogin = true;
            }
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 2);
        }
    }

    public void GetPassWord()
    {
        // Copies the name picked in the popup and loads its remembered password, which is empty if
        // none was saved.
        kUsername.value = this.popupList.value;
        kPassword.value = PlayerPrefs.GetString(kUsername.value, string.Empty);
    }

    public void SaveLoginInfo()
    {
        // 保存登录名
        PlayerPrefs.SetString("ZentezaUsername", kUsername.value);
        // The password is kept only when the remember toggle is on. Otherwise an empty value
        // overwrites any earlier one.
        PlayerPrefs.SetString(kUsername.value, kRememberPs.value ? kPassword.value : string.Empty);
        string usernames = string.Empty;
        // With two or more saved names, the list is rejoined and the current name is appended if
        // it is missing. For example, {"a","b"} becomes "a:b:c" for user c and stays "a:b" for
        // user a.
        if (this.allUsername.Length > 1)
        {
            bool hasexists = false;
            for (int i = 0; i < this.allUsername.Length; i++)
            {
                string lastname = this.allUsername[i];
                if (lastname.Equals(kUsername.value))
                {
                    hasexists = true;
                }
                if (i == 0)
                {
                    usernames += lastname;
                }
                else
                {
                    usernames += ':' + lastname;
                }
            }

            if (!hasexists)
            {
                usernames += ':' + kUsername.value;
            }
        }
        else
        {
            // With one entry: {""} becomes "c", {"a"} with user c becomes "a:c", and {"a"} with
            // user a stays "a".
            if((this.allUsername[0].Length > 0) && (!this.allUsername[0].Equals(kUsername.value)))
            {
                usernames = this.allUsername[0] + ':' + kUsername.value;
            }
            else
            {
                usernames = kUsername.value;
            }
        }

        PlayerPrefs.SetString("AllUser", usernames);

        // Writes the preferences to disk immediately rather than waiting for the application to
        // quit.
        PlayerPrefs.Save();
       
    }

    //弹出窗口
    public void ShowPanel(GameObject _panel)
    {
        _panel.SetActive(true);

        // Puts the black mask one depth below the panel, so it sits behind the panel but in front
        // of lower-depth content.
        this.panel_black.GetComponent<UIPanel>().depth = _panel.GetComponent<UIPanel>().depth - 1;
        this.panel_black.SetActive(true);
        if (!Global.Effect)
        {
            UITexture mask = this.panel_black.GetComponentInChildren<UITexture>();
            if (mask != null)
            {
                mask.shader = Shader.Find("Unlit/Transparent Colored");
            }
        }
        UIHelper.On_UI_Show(_panel);
    }

    //隐藏窗口
    public void HidePanel( GameObject _panel ,GameObject go )
    {
        // The panel is deactivated only after the hide tween finishes, through CloseComplete.
        TweenParams param = new TweenParams().OnComplete(() =>
        {
            CloseComplete(_panel);
        });
        UIHelper.On_UI_Hiden(_panel, param);
    }

    //窗口隐藏回调
    public void CloseComplete(GameObject go)
    {
        go.SetActive(false);
        // The mask stays visible while the register panel is still open. Its depth is then reset
        // to the fixed value 2.
        if(!this.panel_register.activeSelf)
        {
            this.panel_black.SetActive(false);
        }
        this.panel_black.GetComponent<UIPanel>().depth = 2;
    }

    public void QuickEnter()
    {
        StartCoroutine(OnClickQuick());
    }

    private IEnumerator OnClickQuick()
    {
        UIHelper.ShowProgressHUD(null, string.Empty);

        // 查询房间信息
        System.Random ro = new System.Random();
        // Room type and money range are fixed in the query. The random number at the end makes
        // every request URL different.
        string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=13&minv=20000&maxv=39999&" + ro.NextDouble();
        WWW www = HttpConnect.Instance.HttpRequest(url, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.RoomListResult(www);

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            List<GameRoom> roomlist = (List<GameRoom>)result.resultObject;

            long userMoney = long.Parse(ZentezaUser.Instance.bagMoney);

            GameRoom selectedRoom = null;

            // Takes the first room, in server order, whose minimum the user's money meets. For
            // example, with 30000 and rooms requiring 50000 then 20000, the second room is chosen.
            foreach (GameRoom room in roomlist)
            {
                if (userMoney >= long.Parse(room.minMoney))
                {
                    // 找到最合适的房间
                    selectedRoom = room;
                    break;
                }
            }

            if (selectedRoom != null)
            {
                // fixseat is cleared before the room is handed to the socket connection info.
                selectedRoom.fixseat = false;
                SocketConnectInfo.Instance.Init(ZentezaUser.Instance, selectedRoom);

                SocketManager socketManager = SocketManager.Instance;
                yield return socketManager;
                socketManager.Connect(SocketConnectInfo.Instance, null, true);
                UIHelper.HideProgressHUD();
                // 转到游戏房间
                BYResourceManager.StartGame();
                // 还原水的
                Global.waterObj.SetActive(false);
            }
            else
            {
                UIHelper.HideProgressHUD();
                UIHelper.ShowMessage(GameConfig.get("HallQuickPlayError"), 1);
            }

        }
        else
        {
            UIHelper.HideProgressHUD();
            UIHelper.ShowMessage(result.resultObject as string, 1);
        }
    }


    public void CheckOverTime()
    {
        // DoClickLogin names this method in its progress HUD call; it shows a network failure
        // message.
        UIHelper.ShowMessage("网络连接失败", 1);
    }
}
