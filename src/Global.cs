/*
 * Holds game-wide state in static fields and runs boss and frenzy music fades on one persistent
 * object named "global". The static constructor creates that object the first time the class is
 * touched in play mode. Effect, Vibrate and the guide flags are read and written straight through
 * PlayerPrefs, so they last across launches. SetSpecialGunId fills the room fields together from a
 * room type. BossCome leads to BossMusic, which, together with BossLeave and CrazyMusic,
 * cross-fades between the global object's AudioSource and child music objects through the two
 * volume coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 全局变量类,用于传递服务器数据
/// </summary>
public class Global : MonoBehaviour {
    public enum PlatformType { PlatformPC = 1, PlatformMoble, PlatformOffline, PlatformIndependent }
    public enum GameMode { NORMAL, MATCH, SINGLE = NORMAL, RICH_MODE = NORMAL }
    public enum SkillType { STOP_FISH, THUNDER, FORBID_FIRE, FREE_SPEED, EXCEED_50_SPEED }
    public static Global instance;
    public static GameObject go;

    public static readonly string EFFECT_STATE = "EFFECT_STATE";
    public static readonly string VIBRATE_STATE = "VIBRATE_STATE";

    public static int mScene = 0;//场景
    public static bool backLogin = false;//是否是登录后进入的桌面
    public static bool isShowDebugCollider = true;//是否显示UI碰撞盒
    public static PlatformType platform;
    public static GameMode gameMode = GameMode.NORMAL;//游戏模式

    public static string gunSpriteNmae = string.Empty;//特殊状态下 炮塔上的名称;

    public static int specialGunId;//记录特殊状态下 炮弹的id;
    public static int themeIndex;///1,2,3:普通  = index;
    public static int sceneIndex;/// =themeIndex= 特殊   s场景编号;
    // 具体炮编号 应该全部都不同;
    public static string gunArray;//特殊状态下 用什么炮

    public static int bossCount;
    private static HashSet<Game_Fish> musicBosses = new HashSet<Game_Fish>();

    public static bool Test = false; //是否为测试模式,
    public static bool useLua = false; //是否使用lua
    public static bool gameTest = false;  //场景上才能点击boss,小鱼充值为10000

    /// <summary>
    /// Runs once, on the first access to Global, and does nothing outside play mode, which leaves
    /// go and instance null. It also sets NewGuide false, which writes 1 under the guide tag every
    /// time it runs.
    /// </summary>
    static Global()
    {
        if (!Application.isPlaying)
            return;
        if (go == null)
        {
            go = new GameObject("global");
        }
        NewGuide = false;
        DontDestroyOnLoad(go);
        instance = go.AddComponent<Global>();
    }

    public static bool Effect//音乐开关
    {
        // The setting is stored inverted: 0 means on, and the default of 0 leaves effects on until
        // they are set false, which stores 1.
        get { return (PlayerPrefs.GetInt(EFFECT_STATE, 0) == 0 ? true : false); }
        set { if (value == true) PlayerPrefs.SetInt(EFFECT_STATE, 0); else PlayerPrefs.SetInt(EFFECT_STATE, 1); }
    }

    public static bool Vibrate//震动开关
    {
        get { return (PlayerPrefs.GetInt(VIBRATE_STATE, 0) == 0 ? true : false); }
        set { if (value == true) PlayerPrefs.SetInt(VIBRATE_STATE, 0); else PlayerPrefs.SetInt(VIBRATE_STATE, 1); }
    }



    public static GameObject uiFollow;//镭射炮 UI炮效果
    public static GameObject waterObj;

    /// <summary>
    /// 用来判断是否已经弹出过新手指引
    /// </summary>
    public static bool RegisterPrompt = false;

    /// <summary>
    /// 不销毁节点(NGUI节点) //以防过多不必要的NGUI节点用talbe对其管理
    /// </summary>
    /// <param name="go"></param>
    public static void BYDontDestroyObj(GameObject go)
    {
        // The list is made on the first registration. DestroyDontDesObj later destroys every
        // object recorded here.
        if (BYDontDesObjList == null)
        {
            BYDontDesObjList = new List<GameObject>();
        }
        DontDestroyOnLoad(go);
        BYDontDesObjList.Add(go);
    }
    private static List<GameObject> BYDontDesObjList;

    public static void DestroyDontDesObj()
    {
        foreach (GameObject obj in BYDontDesObjList)
        {
            Destroy(obj);
        }
        // The global object's own AudioSource is removed too, while the object itself stays.
        AudioSource _audio = go.GetComponent<AudioSource>();
        if (_audio != null)
            Destroy(_audio);
    }

    public void DoSomeThings()
    {

    }

    /// <summary>
    /// Plays the named clip on the global object at a default volume of 0.9. It removes any
    /// AudioSource left on the bossMusic child, so boss music does not keep playing alongside it.
    /// </summary>
    public AudioSource StartMuisc(string _name, float _volume = 0.9f)
    {
        AudioSource audio = AudioHelper.getInstance().PlayMuisc(go, _name, true, true, false, _volume, "Sounds");

        Transform t = go.transform.FindChild("bossMusic");
        if (t != null)
        {
            AudioSource _a = t.GetComponent<AudioSource>();
            if (_a != null)
                Destroy(_a);
        }
        return audio;
    }

    /// <summary>
    /// 是否是新手关
    /// </summary>
    public static bool NewGuide
    {
        get
        {
            // Stored inverted like Effect: 0 means the guide is still pending.
            int value = PlayerPrefs.GetInt(UI_Guide.Guide_tag, 0);
            return (value == 0 ? true : false);
        }
        set { PlayerPrefs.SetInt(UI_Guide.Guide_tag, (value == true ? 0 : 1)); }
    }

    public static bool CompleteGuide
    {
        get
        {
            int value = PlayerPrefs.GetInt("CompleteGuide", 0);
            return value == 0;
        }
        set { PlayerPrefs.SetInt("CompleteGuide", (value == true ? 0 : 1)); }
    }

    /// <summary>
    /// Sets themeIndex to the room type and then fills the room fields, except that types 14 and 16
    /// map themeIndex back to 13. For example, 16 gives specialGunId 6, sceneIndex 16 and
    /// themeIndex 13. Type 20 and the default case keep specialGunId and any other unset fields
    /// from the previous call.
    /// </summary>
    public static void SetSpecialGunId(int _roomType)
    {
        themeIndex = _roomType;
        switch (_roomType)
        {
            case 13:
                specialGunId = 0;
                gunSpriteNmae = "练习场";
                sceneIndex = 1;
                gunArray = "0:1:2:3:4:10";
                break;
            case 14:
                specialGunId = 0;
                gunSpriteNmae = "比赛场";
                sceneIndex = 1;
                gunArray = "0:1:2:3:4:10";
                themeIndex = 13;
                break;
            case 15:
                specialGunId = 5;
                gunSpriteNmae = "火焰风暴";
                sceneIndex = 15;
                gunArray = "0:1:2:3:4:10";
                break;
            case 16:
                specialGunId = 6;
                gunSpriteNmae = "幻象法球";
                sceneIndex = 16;
                gunArray = "0:1:2:3:4:10";
                themeIndex = 13;
                break;
            case 17:
                specialGunId = 7;
                gunSpriteNmae = "幽冥剧毒";
                sceneIndex = 17;
                gunArray = "0:1:2:3:4:10";
                break;
            case 18:
                specialGunId = 8;
                gunSpriteNmae = "苍穹轰击";
                sceneIndex = 18;
                gunArray = "0:1:2:3:4:10";
                break;
            case 19:
                specialGunId = 9;
                gunSpriteNmae = "闪电之链";
                sceneIndex = 19;
                gunArray = "0:1:2:3:4:10";
                break;
            case 20:
                sceneIndex = 20;
                gunArray = "11:12:13:14:15";
                break;
            default:
                gunSpriteNmae = string.Empty;
                break;
        }
    }

    public static bool IsClient
    {
        // True only on the offline platform.
        get { return platform == PlatformType.PlatformOffline; }
    }

    public GameRoom fishFarmRoom;//鱼塘


    public void BossCome(Game_Fish fish)
    {

        int _id = fish.fishId;
        FishInfo fInfo = FishDefine.getFishInfo(_id);

        string _s = fInfo.sound_come;

        if (!string.IsNullOrEmpty(_s))
        {
            // The come sound plays with a sound_rate percent chance: with a rate of 30, rolls 0 to
            // 29 out of 0 to 99 pass.
            int rand = UnityEngine.Random.Range(0, 100);
            if (rand < fInfo.sound_rate)
            {
                fish.specialSound(_s);
            }
        }

        BossMusic(fish);
        UIHelper.bossTip(_id);
    }

    public void BossMusic(Game_Fish fish)
    {
        string s = string.Empty;
        int _id = fish.fishId;
        FishInfo fInfo = FishDefine.getFishInfo(_id);
        string _s = fInfo.sound_music;
        int _rand = UnityEngine.Random.Range(0, 100);
        // Goes on only when the roll is at most sound_rate, and only fish that have a music clip
        // reach bossCount.
        if (_rand > fInfo.sound_rate) return;

        if (!string.IsNullOrEmpty(_s))
        {
            s = _s;
        }
        else
        {
            return;
        }

        if (go == null)
            return;
        // bossCount tracks overlapping bosses. Only the first one starts boss music; later ones
        // just raise the count until BossLeave brings it back to 0.
        bossCount++;
        musicBosses.Add(fish);
        AudioSource _audio = go.GetComponent<AudioSource>();
        if (_audio != null && bossCount == 1)
        {
            Transform t = go.transform.FindChild("bossMusic");
            if (t == null)
            {
                t = new GameObject("bossMusic").transform;
                t.parent = go.transform;
            }
            // Starts at volume 0 so musicVolumeUp can fade it in.
            AudioHelper.getInstance().PlayMuisc(t.gameObject, s, true, true, false, 0, "Sounds");

            // Stopping every running fade first keeps an earlier fade from pulling the same source
            // the other way.
            StopAllCoroutines();
            StartCoroutine(musicVolumeUp(t.gameObject));
            StartCoroutine(musicVolumeDown(go));
        }
    }

    public void BossLeave(Game_Fish fish)
    {
        if (fish.fishKind == Game_Fish.FishKind.Boss && musicBosses.Remove(fish))
        {
            // Only boss-kind fish that raised the count lower it, and the regular track returns only when the
            // count reaches 0.
            bossCount--;
            if (bossCount == 0)
            {
                AudioSource _audio_a = go.GetComponent<AudioSource>();
                if (_audio_a != null)
                {
                    Transform t = go.transform.FindChild("bossMusic");
                    // The global track is played again only when music is switched on. It then
                    // fades up while the boss child fades out and is removed.
                    if (AudioHelper.getInstance().getMusicState())
                        _audio_a.Play();

                    StopAllCoroutines();
                    StartCoroutine(musicVolumeUp(go));
                    StartCoroutine(musicVolumeDown(t.gameObject));
                }

            }
        }
    }

    public void CrazyMusic(bool state)
    {
        AudioSource _audio_a = go.GetComponent<AudioSource>();
        if (_audio_a != null)
        {
            // The frenzy track uses its own child object, made on demand, and is handled the same
            // way as boss music.
            Transform t = go.transform.FindChild("crazyMusic");
            StopAllCoroutines();
            if (state)
            {
                if (t == null)
                {
                    t = new GameObject("crazyMusic").transform;
                    t.parent = go.transform;
                }
                AudioHelper.getInstance().PlayMuisc(t.gameObject, "sound_crazy", true, true, false, 0, "Sounds");

                StartCoroutine(musicVolumeUp(t.gameObject));
                StartCoroutine(musicVolumeDown(go));
            }
            else
            {
                // Turning frenzy off plays the global track again if music is on, then fades the
                // frenzy child out.
                if (AudioHelper.getInstance().getMusicState())
                    _audio_a.Play();
                StartCoroutine(musicVolumeUp(go));
                StartCoroutine(musicVolumeDown(t.gameObject));
            }
        }
    }

    IEnumerator musicVolumeUp(GameObject go)
    {
        // For the global object, the fade-in is skipped when more than one child source is already
        // at full volume.
        if (go.name.Equals("global"))
        {
            int _num = 0;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                AudioSource _audio = go.transform.GetChild(i).GetComponent<AudioSource>();
                if (_audio != null && _audio.volume == 1)
                {
                    _num++;
                }
            }
            if (_num > 1)
            {
                yield break;
            }
        }

        AudioSource audio = go.GetComponent<AudioSource>();

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (audio.volume < 1)
            {
                // Volume rises by 0.5 per second, so going from 0 to 1 takes about two seconds.
                // AudioSource clamps volume at 1, which ends the loop.
                audio.volume += Time.deltaTime * 0.5f;
            }
            else
            {
                yield break;
            }
        }
    }

    IEnumerator musicVolumeDown(GameObject go)
    {
        AudioSource audio = go.GetComponent<AudioSource>();

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (audio.volume > 0)
            {
                audio.volume -= Time.deltaTime * 0.5f;
            }
            else
            {
                // Once silent, child sources are stopped and removed, while the global source is
                // only paused so it can be played again later.
                if (!go.name.Equals("global"))
                {
                    audio.Stop();
                    Destroy(audio);
                }
                else
                {
                    audio.Pause();
                }
                yield break;
            }
        }
    }

    IEnumerator MusicTransition(GameObject nowObj, GameObject nextObj)
    {
        AudioSource nowAudio = nowObj.GetComponent<AudioSource>();
        AudioSource nextAudio = nextObj.GetComponent<AudioSource>();
        // Marks the incoming source as the current music, then fades both at 0.5 per second until
        // the old one is silent and the new one is at full volume.
        AudioHelper.getInstance().SetCurrentMusic(nextAudio);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (nowAudio.volume > 0 || nextAudio.volume < 1)
            {
                nowAudio.volume -= Time.deltaTime * 0.5f;
                nextAudio.volume += Time.deltaTime * 0.5f;
            }
            else
            {
                if (!nowObj.name.Equals("global"))
                {
                    nowAudio.Stop();
                    Destroy(nowAudio);
                }
                else
                {
                    nowAudio.Pause();
                }
                yield break;
            }
        }
    }

    public void EffectOnOff(bool _state)
    {
        // FindObjectOfType returns a single instance, so only one FishOffsetAnim and one
        // ScreenWaterDropEffect are switched.
        FishOffsetAnim _FishOffsetAnim = FindObjectOfType(typeof(FishOffsetAnim)) as FishOffsetAnim;
        if (_FishOffsetAnim != null)
        {
            _FishOffsetAnim.enabled = _state;
        }
        ScreenWaterDropEffect _wdropEff = FindObjectOfType(typeof(ScreenWaterDropEffect)) as ScreenWaterDropEffect;
        if (_wdropEff != null)
        {
            _wdropEff.enabled = _state;
        }

        // Particle systems under every object tagged canShutEffect are played or stopped to follow
        // the effects switch.
        GameObject[] _effectsObjs = GameObject.FindGameObjectsWithTag("canShutEffect");
        foreach (GameObject _obj in _effectsObjs)
        {
            ParticleSystem[] _particles = _obj.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem _ps in _particles)
            {
                if (_state)
                {
                    _ps.Play();
                }
                else
                {
                    _ps.Stop();
                }
            }
        }

    }


    /// <summary>
    /// Always false.
    /// </summary>
    public bool isMobile { get { return false; } }
}
