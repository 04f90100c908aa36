/*
 * Registration screen with two routes. Username registration validates the fields first. It then
 * either posts to the HTTP register URL and logs in with the same credentials, or, in socket-lobby
 * mode, restarts the socket and sends account_register once connected; the login result then
 * arrives in Process_account_login or Process_account_login_Failed. Phone registration checks only
 * the number and nickname, posts them, and returns to Login after a five-second prompt. A
 * successful login stores the username in PlayerPrefs and loads the Hall.
 */
using System.Collections;

using UnityEngine;

public class Register : BaseScene
{
	public UIInput 	kUsername;
	public UIInput	kNickname;
    public UIInput kPassword;
    public UIInput kPasswordVerify;
    public UIInput kPhoneNumber;
    public UIInput kPhoneNickname;
    public UIInput kTuiID;
    public GameObject vTuiId;
    /// <summary>
    /// The field initializer reads the mode once, when the component is created, so the choice of
    /// route stays fixed for this object's lifetime.
    /// </summary>
    private bool m_IsSocketLobby = PlatformGameDefine.playform.IsSocketLobby;

    void Start()
    {
        vTuiId.SetActive(true);
        if(m_IsSocketLobby)
        {
            // Any open socket is closed here. SocketRegister later opens a fresh one.
            EndSocket(true);
        }
    }

    void OnClickClose()
    {
        ZentezaLoadLevel("Login");
    }

    void OnClickRegister()
    {
        // The checks run in order and only the first failure is shown. For example, an empty
        // nickname together with mismatched passwords prompts only for the nickname. Passwords
        // must match exactly.
        string showInfo = string.Empty;
		if (kUsername.value.Length == 0) {
			showInfo = ZPLocalization.Instance.Get ("RegisterUsername");
		} else if (kNickname.value.Length == 0) {
			showInfo = ZPLocalization.Instance.Get ("RegisterNickname");
        } else if (kPassword.value.Length == 0) {
            showInfo = ZPLocalization.Instance.Get ("RegisterPassword");
        } else if (!kPassword.value.Equals(kPasswordVerify.value)) {
            showInfo = ZPLocalization.Instance.Get ("RegisterPasswordVerify");
        }

        if (showInfo.Length > 0)
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(showInfo);
        }
        else if (m_IsSocketLobby)
        {
            SocketRegister();
        }else
        {
            StartCoroutine(DoClickRegister());
        }
    }

    IEnumerator DoClickRegister()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

        WWWForm form = new WWWForm();
        form.AddField("username", kUsername.value);
        form.AddField("password", kPassword.value);
        form.AddField("nickname", kNickname.value);
        form.AddField("agent_id", kTuiID.value);

        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.REGISTER_MOBILE_URL, form);
        yield return www;

        HttpResult result = HttpConnect.Instance.RegisterResult(www);

        ZentezaProgressHUD.Instance.HideHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // After a successful HTTP registration, the new account logs in straight away with the
            // same username and password.
            StartCoroutine(DoLogin());
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    IEnumerator DoLogin()
    {
        Debug.Log("CK : --------------------DoLogin**************---------- name = ");
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectLogin"), false);

        // The username is saved before the login result is known, so it stays stored even if the
        // login fails.
        PlayerPrefs.SetString("ZentezaUsername", kUsername.value);
        PlayerPrefs.Save();

        WWWForm form = new WWWForm();
        form.AddField("username", kUsername.value);
        form.AddField("password", kPassword.value);

        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.LOGIN_URL, form);
        yield return www;

        HttpResult result = HttpConnect.Instance.UserLoginResult(www);

        ZentezaProgressHUD.Instance.HideHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaLoadLevel("Hall");
        }
        else
        {
            // A failed login goes back to the Login scene without showing the server's error.
            ZentezaLoadLevel("Login");
        }
    }

    void OnClickPhoneRegister()
    {
        string showInfo = string.Empty;
        // The phone route has no socket branch and no password field.
        if (kPhoneNumber.value.Length == 0)
        {
            showInfo = ZPLocalization.Instance.Get("RegisterPhoneNumber");
        }
        else if (kPhoneNickname.value.Length == 0)
        {
            showInfo = ZPLocalization.Instance.Get("RegisterPhoneNickname");
        }

        if (showInfo.Length > 0)
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(showInfo);
        }
        else
        {
            StartCoroutine(DoClickPhoneRegister());
        }
    }

    IEnumerator DoClickPhoneRegister()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

        WWWForm form = new WWWForm();
        form.AddField("phone", kPhoneNumber.value);
        form.AddField("nickname", kPhoneNickname.value);

        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.REGISTER_MOBILE_PHONE_URL, form);
        yield return www;

        HttpResult result = HttpConnect.Instance.RegisterResult(www);

        ZentezaProgressHUD.Instance.HideHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            float promptTime = 5f;
            ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("RegisterPhoneSucess"), promptTime);
            // The wait matches the prompt's display time, so the message is seen before the Login
            // scene loads.
            yield return new WaitForSeconds(promptTime);
            ZentezaLoadLevel("Login");
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    public override void OnSocketDisconnect(string disconnectInfo)
    {
        ZentezaProgressHUD.Instance.ShowPromptHUD(disconnectInfo);
    }

    public void SocketRegister()
    {
        // The old socket is closed before the connect action is set. The action then fires on the
        // new connection that StartSocket(true) opens below.
        EndSocket(true);
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        JSONObject form = new JSONObject();
        form.AddField("username", kUsername.value);
        form.AddField("password", kPassword.value);
        form.AddField("nickname", kNickname.value);
        form.AddField("agent_id", kTuiID.value);

        // The action must be assigned before StartSocket. On connect it sends account_register. On
        // success the credentials are copied into SocketConnectInfo and Send_login is called,
        // whose reply lands in Process_account_login or Process_account_login_Failed.
        ProtocolHelper.OnSocketConnectTriggerAction = ()=>{
            Request("AccountService/account_register", form,(result)=>{
                SocketConnectInfo.Instance.lobbyUserName = kUsername.value;
                SocketConnectInfo.Instance.lobbyPassword = kPassword.value;

                ProtocolHelper.Send_login();
                
            });
        };
        StartSocket(true);
    }

    public override void Process_account_login_Failed (string errorInfo, string body)
    {
        EndSocket(true);
        // The socket is closed, and the Login scene loads from the prompt's callback.
        ZentezaProgressHUD.Instance.ShowPromptHUD("注册成功，登录请稍等2分钟",()=>{
            ZentezaLoadLevel("Login");
        });
    }

    public override void Process_account_login (string info)
    {
        Debug.Log ("CK : --------------------------Process_account_login---- name = " +info);
        ProtocolHelper.Send_get_account();
        // The account data is received first; then the username is saved and the Hall scene loads.
        Request("AccountService/get_account", null,(result)=>{
            ProtocolHelper.Receive_get_ccount(result);
			SaveLoginInfo ();
            ZentezaLoadLevel("Hall");
        });
    }

	private void SaveLoginInfo()
	{
		PlayerPrefs.SetString("ZentezaUsername", kUsername.value);
		PlayerPrefs.Save();
	}
}
