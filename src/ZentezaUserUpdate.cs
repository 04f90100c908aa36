/*
 * Refreshes the logged-in user's info (money, level...) from the web server: at once, awaited by a
 * caller, or every updateInterval seconds once started. Lives on a hidden object kept across scenes.
 */
using System.Collections;
using UnityEngine;

public class ZentezaUserUpdate : MonoBehaviour
{
    private static ZentezaUserUpdate _instance;
    public static ZentezaUserUpdate Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ZentezaUserUpdate");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ZentezaUserUpdate>();
            }
            return _instance;
        }
    }

    /// <summary>Seconds between the repeated updates UpdateInfoStart runs.</summary>
    public float updateInterval = 30f;

    private bool repeating;

    /// <summary>Fetches the user info and takes it into ZentezaUser (nothing offline: there is no server).</summary>
    public IEnumerator UpdateInfo()
    {
        if (Global.IsClient || ZentezaUser.Instance.uid.Length == 0)
        {
            yield break;
        }
        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.USERINFO_URL, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaUser user = ZentezaUser.Instance;
            user.InitUserWithDict(((JSONObject)result.resultObject).ToDictionary(),
                user.isGuest ? ZentezaUser.LOGIN_GUEST : ZentezaUser.LOGIN_ACCOUNT);
        }
    }

    public void UpdateInfoNow()
    {
        StartCoroutine(UpdateInfo());
    }

    /// <summary>Starts the repeated update (once; later calls keep the running one).</summary>
    public void UpdateInfoStart()
    {
        if (!repeating)
        {
            repeating = true;
            InvokeRepeating("UpdateInfoNow", updateInterval, updateInterval);
        }
    }
}
