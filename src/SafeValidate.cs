/*
 * Base of the screens that move money out of the safe (bank, gift): the safe's check, a bank
 * password or a phone code, asked once per session. DoCheckValidateType asks the server which
 * check the user's safe takes and whether this session passed it; OnClickValidate sends the
 * typed password or code; OnClickSendPhoneCode has a code sent to the user's phone.
 */
using System.Collections;
using UnityEngine;

/// <summary>The safe's check (the server's type codes).</summary>
public enum ValidateType
{
    None = 0,
    BankPassword = 1,
    PhoneCode = 2
}

public abstract class SafeValidate : ModuleBase
{
    private bool loginState;
    private ValidateType validateType = ValidateType.BankPassword;

    /// <summary>True once the safe's check passed in this session.</summary>
    public bool LoginState
    {
        get { return loginState; }
    }

    public ValidateType GetValidateType
    {
        get { return validateType; }
    }

    /// <summary>Shows the input the check takes.</summary>
    public abstract void ShowValidateInput(ValidateType validateType);

    public abstract void HideValidateInput();

    /// <summary>Reply body {"type": 1|2, "validated": bool}.</summary>
    public IEnumerator DoCheckValidateType()
    {
        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.SAFE_VALIDATE_TYPE_URL, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            JSONObject body = (JSONObject)result.resultObject;
            if (body["type"] != null)
            {
                validateType = (ValidateType)(int)body["type"].n;
            }
            loginState = body["validated"] != null && body["validated"].b;
            if (loginState)
            {
                HideValidateInput();
            }
            else
            {
                ShowValidateInput(validateType);
            }
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    /// <summary>Sends the password (or phone code) the check takes; nothing to do once passed.</summary>
    public IEnumerator OnClickValidate(string password)
    {
        if (loginState)
        {
            yield break;
        }
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        WWWForm form = new WWWForm();
        form.AddField("type", (int)validateType);
        form.AddField("password", password);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.SAFE_VALIDATE_URL, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        ZentezaProgressHUD.Instance.HideHUD();
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            loginState = true;
            HideValidateInput();
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    public IEnumerator OnClickSendPhoneCode()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.SAFE_PHONE_CODE_URL, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        ZentezaProgressHUD.Instance.HideHUD();
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("SafePhoneCodeSent"));
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }
}
