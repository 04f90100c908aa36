/*
 * The login scene's register panel: username registration (checked fields, then the account logs
 * in and the lobby loads) and phone registration (the password comes by SMS). With SetGuestReg(true)
 * the registration turns the stored guest account into the new account.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Registers a new account from the login scene, either by username or by phone. Every button click
/// goes through ButtonRegisterHandle, which tells the buttons apart by name. A username
/// registration checks its fields, posts them, and on success logs the same account in and loads
/// the lobby scene. A phone registration posts the number and nickname and clears both fields on
/// success. When SetGuestReg(true) was called first, the stored GuestUserId goes with the username
/// form and is deleted once the registration succeeds.
/// </summary>
public class FKBY_Register : MonoBehaviour
{
    public UIInput kUsername;
    public UIInput kNickname;
    public UIInput kPassword;
    public UIInput kPasswordVerify;
    public UIInput kTuiID;
    public UIInput kPhoneNumber;
    public UIInput kPhoneNickname;

    public GameObject button_register;
    public GameObject button_phoneRegister;
    public GameObject button_close;

    /// <summary>
    /// Set by SetGuestReg before a registration; DoRegister reads it to add the uid field and again
    /// to drop the stored guest id after success.
    /// </summary>
    private bool isGuestReg;

    void Start()
    {
        // All three buttons share one handler that dispatches on the clicked object's name, so the
        // three buttons need distinct names.
        UIEventListener.Get(button_register).onClick = ButtonRegisterHandle;
        UIEventListener.Get(button_phoneRegister).onClick = ButtonRegisterHandle;
        UIEventListener.Get(button_close).onClick = ButtonRegisterHandle;
    }

    /// <summary>True: the registration binds the stored guest account (GuestUserId) to the new account.</summary>
    public void SetGuestReg(bool isGuestReg)
    {
        this.isGuestReg = isGuestReg;
    }

    public void ButtonRegisterHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        // Names are compared, not objects: two buttons sharing a name would both take the first
        // branch that matches.
        if (button_register.name.Equals(go.name))
        {
            OnClickRegister();
        }
        else if (button_phoneRegister.name.Equals(go.name))
        {
            OnClickPhoneRegister();
        }
        else if (button_close.name.Equals(go.name))
        {
            FKBY_Login login = FindObjectOfType<FKBY_Login>();
            login.HidePanel(gameObject, go);
        }
    }

    private void OnClickRegister()
    {
        string showInfo = string.Empty;
        // The checks run in order and only the first failing one is shown; an empty nickname
        // together with mismatched passwords shows only the nickname message.
        if (kUsername.value.Length == 0)
        {
            showInfo = ZPLocalization.Instance.Get("RegisterUsername");
        }
        else if (kNickname.value.Length == 0)
        {
            showInfo = ZPLocalization.Instance.Get("RegisterNickname");
        }
        else if (kPassword.value.Length == 0)
        {
            showInfo = ZPLocalization.Instance.Get("RegisterPassword");
        }
        else if (!kPassword.value.Equals(kPasswordVerify.value))
        {
            showInfo = ZPLocalization.Instance.Get("RegisterPasswordVerify");
        }

        // An empty showInfo means every check passed.
        if (showInfo.Length > 0)
        {
            UIHelper.ShowMessage(showInfo, 2f);
        }
        else
        {
            StartCoroutine(DoRegister());
        }
    }

    private IEnumerator DoRegister()
    {
        UIHelper.ShowProgressHUD(null, string.Empty);
        WWWForm form = new WWWForm();
        form.AddField("username", kUsername.value);
        form.AddField("password", kPassword.value);
        form.AddField("nickname", kNickname.value);
        form.AddField("agent_id", kTuiID.value);
        string guestId = PlayerPrefs.GetString("GuestUserId", string.Empty);
        // The uid is sent only when guest mode is on and a guest id is stored; with no stored id
        // the request registers a plain new account.
        if (isGuestReg && guestId.Length > 0)
        {
            form.AddField("uid", guestId);
        }
        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.REGISTER_MOBILE_URL, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.RegisterResult(www);
        UIHelper.HideProgressHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            if (isGuestReg)
            {
                // The guest is now this account.
                PlayerPrefs.DeleteKey("GuestUserId");
            }
            // Waits for the login coroutine, so the lobby loads only after both requests succeed;
            // a failed login leaves the panel open with the account already registered.
            yield return StartCoroutine(DoLogin());
        }
        else
        {
            // On failure the parsed resultObject is shown as the message; if it is not a string,
            // the as cast gives null.
            UIHelper.ShowMessage(result.resultObject as string, 2f);
        }
    }

    /// <summary>Logs the new account in, remembers it as the login screen does, and enters the lobby.</summary>
    private IEnumerator DoLogin()
    {
        UIHelper.ShowProgressHUD(null, string.Empty);
        WWWForm form = new WWWForm();
        form.AddField("username", kUsername.value);
        form.AddField("password", kPassword.value);
        form.AddField("device_id", "unity_" + SystemInfo.deviceUniqueIdentifier);
        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.LOGIN_URL, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.UserLoginResult(www);
        UIHelper.HideProgressHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // Copies the credentials into the login panel's inputs so that SaveLoginInfo stores
            // them as if the user had logged in there.
            FKBY_Login login = FindObjectOfType<FKBY_Login>();
            login.kUsername.value = kUsername.value;
            login.kPassword.value = kPassword.value;
            login.SaveLoginInfo();
            Global.backLogin = true;
            BYResourceManager.LoadLevel("FKBY_Select");
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 2f);
        }
    }

    private void OnClickPhoneRegister()
    {
        string showInfo = string.Empty;
        // Only emptiness is checked here; the phone number's format is left to the server's reply.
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
            UIHelper.ShowMessage(showInfo, 2f);
        }
        else
        {
            StartCoroutine(DoPhoneRegister());
        }
    }

    private IEnumerator DoPhoneRegister()
    {
        UIHelper.ShowProgressHUD(null, string.Empty);
        WWWForm form = new WWWForm();
        form.AddField("phone", kPhoneNumber.value);
        form.AddField("nickname", kPhoneNickname.value);
        WWW www = HttpConnect.Instance.HttpRequest(ConnectDefine.REGISTER_MOBILE_PHONE_URL, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.RegisterResult(www);
        UIHelper.HideProgressHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            UIHelper.ShowMessage(ZPLocalization.Instance.Get("RegisterPhoneSucess"), 3f);
            // The fields are cleared only on success, so a failed attempt can be retried without
            // retyping.
            kPhoneNumber.value = string.Empty;
            kPhoneNickname.value = string.Empty;
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 2f);
        }
    }
}
