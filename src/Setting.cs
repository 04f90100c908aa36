/*
 * Lets the player set a referrer ID at most once. An existing agent ID is shown and the input is
 * locked. Otherwise OnClickTui posts the typed ID with the session to the change-agent URL and
 * shows the server's reply.
 */
using System.Collections;

using UnityEngine;

public class Setting : ModuleBase
{
    public UIInput kTuiID;

    void Start()
    {
        // The agent ID counts as set unless it is "-1", empty or null. Disabling the input also
        // serves as the lock that OnClickTui checks.
        if ("-1" != ZentezaUser.Instance.agentID && string.Empty != ZentezaUser.Instance.agentID && ZentezaUser.Instance.agentID != null)
        {
            kTuiID.value = ZentezaUser.Instance.agentID;
            kTuiID.enabled = false;
        }
    }

    void OnClickTui()
    {
        if (kTuiID.enabled)
        {
            StartCoroutine(DoClickTui());
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD("不允许改变推荐人");
        }
    }

    IEnumerator DoClickTui()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

        WWWForm form = new WWWForm();
        form.AddField("uid", kTuiID.value);

        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.CHANGE_AGENT_URL, form);
        yield return www;

        HttpResult result = HttpConnect.Instance.RegisterResult(www);

        ZentezaProgressHUD.Instance.HideHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaUser.Instance.agentID = kTuiID.value;
            kTuiID.enabled = false;
            ZentezaProgressHUD.Instance.ShowPromptHUD("推荐人设置成功");
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }
}
