/*
 * The hall's progress HUD, a view kept across scenes: a label with a waiting mark (wait HUD, until
 * hidden) or alone (prompt HUD, hidden after a few seconds, then its callback runs).
 *   ZentezaProgressHUD (this)
 *     HUD            active while shown
 *       Label        [UILabel] the text
 *       Waiting      active for a wait HUD
 *       Mask         active when the wait HUD locks the screen
 */
using System;
using UnityEngine;

public class ZentezaProgressHUD : MonoBehaviour
{
    private static ZentezaProgressHUD _instance;
    public static ZentezaProgressHUD Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ZentezaProgressHUD");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ZentezaProgressHUD>();
            }
            return _instance;
        }
    }

    /// <summary>Seconds a prompt stays when no time is given.</summary>
    public float promptTime = 2f;

    public GameObject vHUD;
    public UILabel kLabel;
    public GameObject vWaiting;
    public GameObject vMask;

    private Action onHidden;

    void Awake()
    {
        vHUD = new GameObject("HUD");
        vHUD.transform.parent = transform;
        GameObject label = new GameObject("Label");
        label.transform.parent = vHUD.transform;
        kLabel = label.AddComponent<UILabel>();
        vWaiting = new GameObject("Waiting");
        vWaiting.transform.parent = vHUD.transform;
        vMask = new GameObject("Mask");
        vMask.transform.parent = vHUD.transform;
        vHUD.SetActive(false);
    }

    /// <summary>Shows text with the waiting mark until HideHUD; lockScreen also covers the screen.</summary>
    public void ShowWaitHUD(string text, bool lockScreen = false)
    {
        Show(text, true, lockScreen);
    }

    public void ShowPromptHUD(string text, float time = -1f)
    {
        Show(text, false, false);
        Invoke("HideHUD", time >= 0f ? time : promptTime);
    }

    /// <summary>A prompt whose callback runs when it goes away.</summary>
    public void ShowPromptHUD(string text, Action onHidden)
    {
        ShowPromptHUD(text);
        this.onHidden = onHidden;
    }

    public void HideHUD()
    {
        CancelInvoke("HideHUD");
        vHUD.SetActive(false);
        Action callback = onHidden;
        onHidden = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void Show(string text, bool waiting, bool lockScreen)
    {
        CancelInvoke("HideHUD");
        onHidden = null;
        kLabel.text = text;
        vWaiting.SetActive(waiting);
        vMask.SetActive(lockScreen);
        vHUD.SetActive(true);
    }
}
