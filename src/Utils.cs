/*
 * Scene changes of the hall and the game, and a web request whose reply text is handed to a
 * callback (the recharge screen's pay orders).
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Utils
{
    /// <summary>Loads a hall (GUI) scene.</summary>
    public static void LoadLevelGUI(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    /// <summary>Loads a game scene through the resource manager (which loads the game's bundles).</summary>
    public static void LoadLevelGameGUI(string levelName)
    {
        BYResourceManager.LoadLevel(levelName);
    }

    /// <summary>
    /// Posts form with the session under a wait HUD. Success hands the reply's body (JSON text) to
    /// onSuccess, which then owns the HUD; failure hands the error text to onFailed, or shows it.
    /// </summary>
    public static void Request(MonoBehaviour owner, string url, WWWForm form, Action<string> onSuccess, Action<string> onFailed)
    {
        owner.StartCoroutine(DoRequest(url, form, onSuccess, onFailed));
    }

    private static IEnumerator DoRequest(string url, WWWForm form, Action<string> onSuccess, Action<string> onFailed)
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(url, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            if (onSuccess != null)
            {
                onSuccess(result.resultObject.ToString());
            }
        }
        else if (onFailed != null)
        {
            ZentezaProgressHUD.Instance.HideHUD();
            onFailed(result.resultObject as string);
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }
}
