/*
 * Holds game-wide state in static fields and saves player settings through PlayerPrefs, each
 * on/off setting stored as the integer 1 or 0 under its own key. The static constructor runs
 * before any static member is first used. It creates one GameObject that DontDestroyOnLoad keeps
 * alive and puts the single instance on it, so coroutines and music started through instance
 * outlive scene changes. PlaySound throttles sound effects: it drops requests while an earlier one
 * is marked as playing, and a coroutine clears that mark two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// 全局数据类
/// 游戏Scene间传值，      
/// 进入房间需要判断匹配的等级是否在此等级上       
public class GlobalSCMJ : MonoBehaviour
{
    public enum GameMode
    {
        NORMAL = 0,
        MATCH = 1,//比赛场 比赛终止后，不能再继续游戏
    }

    /// <summary>
    /// Set once by the static constructor to the component on go, so it stays valid across scene
    /// loads.
    /// </summary>
    public static GlobalSCMJ instance;
    public static GameObject go;

    public GameObject fishSound;
    private string fishSoudName;

    /// <summary>
    /// These strings are the PlayerPrefs keys. Renaming one makes saved values unreachable, and the
    /// getters then fall back to their defaults.
    /// </summary>
    private static readonly string EFFECT_STATE = "EFFECT_STATE"; //音效开关状态
    private static readonly string AUTOSTART_STATE = "AUTOSTART_STATE";
    private static readonly string VIBRATE_STATE = "VIBRATE_STATE";
    /// <summary>
    /// The stored key is "PTLanguage_STATE", not the field name.
    /// </summary>
    private static readonly string ChuanLanguage_STATE = "PTLanguage_STATE";
    private static readonly string SingleClick_STATE = "SingleClick_STATE";


    public static int mScene = 0;   //用户记录上次选择的场景
    public static bool backLogin = false;    //是否这是退出登录
    public static bool isShowDebugCollider = true;  //显示碰撞框
    public static int avatarNo = 1;
    public static GameMode gameMode = GameMode.NORMAL;
    public static string playerInfo = string.Empty;

    public static GameStytle gameStyle = GameStytle.river;

    public static bool FirstStartAnim = false;
    public static bool server = true;
    public static bool useLua = true;

    public static bool IsPcPlatform = true;
    public static int GameID = 1082;

    /// <summary>
    /// Runs on the first touch of any static member, so even reading a setting such as Effect
    /// creates the global GameObject and adds the component.
    /// </summary>
    static GlobalSCMJ()
    {
        if (go == null)
        {
            go = new GameObject("global");
        }
        GameObject.DontDestroyOnLoad(go);
        instance = go.AddComponent<GlobalSCMJ>();
    }

    public static bool Effect
    {
        get
        {
            // A missing key reads as 1, so sound effects default to on.
            return PlayerPrefs.GetInt(EFFECT_STATE, 1) == 1 ? true : false;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt(EFFECT_STATE, 1);
            else
                PlayerPrefs.SetInt(EFFECT_STATE, 0);
        }
    }

    public static bool AutoStart
    {
        get
        {
            return PlayerPrefs.GetInt(AUTOSTART_STATE, 1) == 1 ? true : false;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt(AUTOSTART_STATE, 1);
            else
                PlayerPrefs.SetInt(AUTOSTART_STATE, 0);
        }
    }

    public static bool Vibrate
    {
        get
        {
            return PlayerPrefs.GetInt(VIBRATE_STATE, 1) == 1 ? true : false;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt(VIBRATE_STATE, 1);
            else
                PlayerPrefs.SetInt(VIBRATE_STATE, 0);
        }
    }

    public static bool ChuanLanguage
    {
        get
        {
            return PlayerPrefs.GetInt(ChuanLanguage_STATE, 1) == 1 ? true : false;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt(ChuanLanguage_STATE, 1);
            else
                PlayerPrefs.SetInt(ChuanLanguage_STATE, 0);
        }
    }
    public static bool SingleClick
    {
        get
        {
            return false;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt(SingleClick_STATE, 1);
            else
                PlayerPrefs.SetInt(SingleClick_STATE, 0);
        }
    }

    /// <summary>
    /// 音乐
    /// </summary>
    public static string GameMusic
    {
        get { return PlayerPrefs.GetString("GameMusic", string.Empty); }
        set { PlayerPrefs.SetString("GameMusic", value); }
    }

    public static int DeskColorIndex
    {
        // Returns -1 when no desk color has been saved, which callers can tell apart from a saved
        // index 0.
        get { return PlayerPrefs.GetInt("DeskColorIndex", -1); }
        set { PlayerPrefs.SetInt("DeskColorIndex", value); }
    }

    public void DoSomeThings()
    {
    }

    //播放音乐
    public void StartMuisc(string _name, float _volume = 0.8f)
    {
        // Plays on the persistent global object, so the music is not tied to any scene object; the
        // volume defaults to 0.8.
        AudioHelperSCMJ.getInstance().PlayMuisc(go, _name, true, _volume);
    }

    //播放音效
    public void PlaySound(string _name)
    {
        // The sound object is created on first use and is not marked DontDestroyOnLoad. After a
        // scene change Unity's == null test reports the destroyed object as null, and a new one is
        // made.
        if (fishSound == null)
        {
            fishSound = new GameObject("mjSound");
        }
        // fishSoudName works as a busy flag. While it is non-null, requests are dropped, not
        // queued. Example: calls at 0 s, 0.5 s and 2.1 s play only the first and the third.
        if (fishSoudName == null)
        {
            fishSoudName = _name;
            AudioHelperSCMJ.getInstance().PlayAudio(fishSound, _name, false, 1, true, true);
            StartCoroutine(WaitFishSoundEnd(2));
        }

    }

    /// <summary>
    /// Clears the busy flag after _time seconds, whatever the real length of the clip.
    /// </summary>
    IEnumerator WaitFishSoundEnd(float _time)
    {
        yield return new WaitForSeconds(_time);
        fishSoudName = null;
    }

    #region 新手引导
    // 新手引导
    public static bool CompleteGuide
    {
        get
        {
            // The stored value is read in reverse: 0 means true and 1 means false, matching the
            // setter. Because the default is 0, a fresh install reads as true.
            int number = PlayerPrefs.GetInt("CompleteGuide", 0);
            return number == 0;
        }
        set
        {
            PlayerPrefs.SetInt("CompleteGuide", value ? 0 : 1);
        }
    }
    #endregion

    public static bool IsClient
    {
        get
        {
            return true;
        }
    }
}
