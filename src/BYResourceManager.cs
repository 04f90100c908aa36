/*
 * The game's resource manager, one class for the fishing and the mahjong apps. Loads game assets from packed asset bundles through the
 * framework's resource manager and caches them in a static dictionary keyed by lower-case name,
 * which all callers share. LoadAllNeedAsset fills that dictionary from the bundles listed in
 * routePath and moves m_progress from 0 to 1; LoadNeedAsset and LoadBYAssetAsync then read and
 * extend the same cache. A bundle "X" of the running game is "<game folder>/x.assetbundle", where
 * the game folder comes from the platform's game (gamescmj for mahjong, gamefkby for the fishing
 * games); with isCommon the bundle is taken from the folder the fishing games share (gamecommon).
 * The component also builds UI panels under a tagged GUI root and loads scenes, through bundles
 * when Lua is on and straight through SceneManager otherwise. Instance finds or creates one
 * persistent component to run the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using SimpleFramework;
using SimpleFramework.Manager;
using Altelix.Debuger;

//资源管理器
public class BYResourceManager : MonoBehaviour
{
    #region 成员变量
    /// <summary>
    /// The folder the bundles shared by the fishing games sit in (LoadAsset with isCommon).
    /// </summary>
    private const string szCommonFolder = "gamecommon/";
    //装载的所有模型
    private static System.Collections.Generic.Dictionary<string, Object> m_mapObject;

    private static BYResourceManager _instance;

    private Transform parent;

    /// <summary>
    /// Starts at 1, so getProgress reports done until a full load begins.
    /// </summary>
    private static float m_progress = 1.0f;
    /// <summary>
    /// routePath and resourceWeight run in parallel: index i in each matches the AssetBundleType
    /// with value i. The weights sum to 0.30 + 0.20 + 0.30 + 0.20 = 1.0.
    /// </summary>
    static string[] routePath = { "gamefkby/shoal.assetbundle", "gamefkby/solo.assetbundle", "gamefkby/fish.assetbundle", "gamefkby/panel_mobile.assetbundle" };
    static float[] resourceWeight = { 0.30f, 0.20f, 0.30f, 0.20f };
    #endregion

    private string password = "XOR_KEY_PLACEHOLDER";

    private enum AssetBundleType
    {
        Shoal = 0,
        Solo = 1,
        Fish = 2,
        Panel = 3,
        None = 4,
    }

    /// <summary>
    /// The running game's bundle folder: mahjong games keep theirs apart from the fishing games.
    /// </summary>
    private static string szGameFolder
    {
        get
        {
            if (PlatformGameDefine.game != null && PlatformGameDefine.game.GameIconType == GameType.Mahjong)
            {
                return "gamescmj/";
            }
            return "gamefkby/";
        }
    }

    /// <summary>
    /// Bundle asset paths start with this prefix, which is stripped to form cache keys.
    /// GetAllAssetNames returns lower-case paths, so the prefix is lowered before the comparison.
    /// </summary>
    private static string szAssetPrefix
    {
        get { return "Assets/_" + szGameFolder.TrimEnd('/') + "/Build/"; }
    }

    /// <summary>
    /// The Lua switch of the running app: the mahjong app keeps its own.
    /// </summary>
    private static bool useLua
    {
        get
        {
            if (PlatformGameDefine.game != null && PlatformGameDefine.game.GameIconType == GameType.Mahjong)
            {
                return GlobalSCMJ.useLua;
            }
            return Global.useLua;
        }
    }

    private static string getBundlePath(string szAssetBundle, bool isCommon)
    {
        return (isCommon ? szCommonFolder : szGameFolder) + szAssetBundle.ToLower() + ".assetbundle";
    }

    #region public static方法
    public static BYResourceManager Instance
    {
        get
        {
            // Unity's bool test treats a destroyed component as missing. In that case a scene
            // search comes first, then a new persistent object.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(BYResourceManager)) as BYResourceManager;
                if (!_instance)
                {
                    var obj = new GameObject();
                    obj.name = "BYResourceManager";
                    _instance = obj.AddComponent(typeof(BYResourceManager)) as BYResourceManager;
                    DontDestroyOnLoad(obj);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Drops the asset cache and resets the progress, so the next LoadNeedAssetAsync loads
    /// everything again.
    /// </summary>
    public static void ClearResources()
    {
        m_mapObject = null;
        m_progress = 1.0f;
    }

    public static float getProgress()
    {
        return m_progress;
    }

    public static string getAppPath(string szLocalPath)
    {
        string szPath = string.Empty;

        szPath = Application.dataPath + "/StreamingAssets/" + szLocalPath;

        return szPath;
    }

    private int getAssetBundleType(string resourceName)
    {
        // Returns the position of resourceName in routePath, or -1 when it is absent. That index
        // also serves as the AssetBundleType value and the weight index.
        for (int i = 0; i < routePath.Length; ++i)
        {
            if (routePath[i] == resourceName)
            {
                return i;
            }
        }
        return -1;
    }

    //读取assetbundle，仅供测试用，catch池玩家体验不必调用
    public static Object LoadNeedAsset(string szAssetBundle, string szAssetName, bool isCommon = false)
    {
        Object obj = null;

        // Keys are made lower case with forward slashes, so "UI\\Btn" and "ui/btn" find the same
        // entry.
        szAssetName = szAssetName.ToLower().Replace('\\', '/');

        if (m_mapObject == null)
        {
            Debuger.LogError("m_mapObject is null, have not load resource?");
            return null;
        }

        // On a cache miss the asset is loaded synchronously and cached only when it is non-null.
        // The ContainsKey test guards Add against a duplicate key.
        if (!m_mapObject.TryGetValue(szAssetName, out obj))
        {
            obj = LoadAsset(szAssetBundle, szAssetName, isCommon);
            if (obj != null && !m_mapObject.ContainsKey(szAssetName))
            {
                m_mapObject.Add(szAssetName, obj);
            }
        }

        return obj;
    }

    public static Object loadAsset(string szPrefab, bool isCommon = false)
    {
        string bundleName = string.Empty;
        string prefabName = string.Empty;

        // Splits at the first slash. "UICommon/LoadingPanel" gives bundle "UICommon" and asset
        // "LoadingPanel", and "a/b/c" gives "a" and "b/c". Without a slash both parts stay empty.
        int splitIdx = szPrefab.IndexOf('/');
        if (splitIdx != -1)
        {
            bundleName = szPrefab.Substring(0, splitIdx);
            prefabName = szPrefab.Substring(splitIdx + 1, szPrefab.Length - splitIdx - 1);
        }

        return LoadAsset(bundleName, prefabName, isCommon);
    }

    public static Object LoadAsset(string szAssetBundle, string szAssetName, bool isCommon = false)
    {
        Object obj = null;

        szAssetBundle = getBundlePath(szAssetBundle, isCommon);
        // Only the file-name part is passed, so folders are ignored: "ui/panel/x" loads "x" from
        // <game folder>/<bundle>.assetbundle.
        obj = LuaHelper.GetResManager().LoadAsset(szAssetBundle, Path.GetFileName(szAssetName));

        return obj;
    }

    /// <summary>
    /// Loads an asset of the given type, for assets whose file does not tell their type (a sound
    /// clip asked by name).
    /// </summary>
    public static Object LoadAsset(string szAssetBundle, string szAssetName, bool isCommon, System.Type type)
    {
        AssetBundle ab = LuaHelper.GetResManager().LoadAssetBundle(getBundlePath(szAssetBundle, isCommon));
        if (ab == null)
        {
            return null;
        }
        return ab.LoadAsset(szAssetName, type);
    }

    public static Object LoadCommonAsset(string szAssetBundle, string szAssetName)
    {
        return LoadAsset(szAssetBundle, szAssetName, true);
    }

    /// <summary>
    /// Loads a prefab and gives it a pool, so callers can Spawn it at once.
    /// </summary>
    public static GameObject LoadPoolAsset(string szAssetBundle, string szAssetName)
    {
        GameObject prefab = LoadAsset(szAssetBundle, szAssetName) as GameObject;
        if (prefab != null)
        {
            ObjectPool.CreatePool(prefab, 0);
        }
        else
        {
            Debuger.LogError("assetbundle=" + szAssetBundle + ", asset=" + szAssetName + " is null");
        }
        return prefab;
    }

    /// <summary>
    /// A prefab of the running game's own bundles (never the shared ones).
    /// </summary>
    public static GameObject LoadGameAsset(string szAssetBundle, string szAssetName)
    {
        return LoadAsset(szAssetBundle, szAssetName, false) as GameObject;
    }
    //读取assetbundle end 

    public static void UnLoadAssetBundle(string szAssetBundle, bool unloadAllLoadedObjects, bool isCommon = false)
    {
        // Does nothing unless Lua is on. The bundle is unloaded and also removed from the
        // manager's bundles dictionary, so the manager no longer holds the unloaded handle.
        if (useLua)
        {
            szAssetBundle = getBundlePath(szAssetBundle, isCommon);
            ResourceManager manager = LuaHelper.GetResManager();
            AssetBundle ab = null;
            manager.bundles.TryGetValue(szAssetBundle, out ab);
            if (ab != null)
            {
                ab.Unload(unloadAllLoadedObjects);
                manager.bundles.Remove(szAssetBundle);
                Debuger.Log("unload assetBundle:" + szAssetBundle);
            }
            else
            {
                Debuger.LogError("can not find assetBundle:" + szAssetBundle);
            }
        }
    }
    #endregion

    //读取全部assetbundle
    public void LoadNeedAssetAsync()
    {
        StartCoroutine(LoadAllNeedAsset());
    }

    IEnumerator LoadAllNeedAsset()
    {
        // The dictionary doubles as a run-once guard: a second call ends at once, even while the
        // first is still loading.
        if (m_mapObject == null)
        {
            m_mapObject = new System.Collections.Generic.Dictionary<string, Object>();
        }
        else
        {
            yield break;
        }

        m_progress = 0;

        int nAssetBundlesCount = routePath.Length;

        for (int i = 0; i < nAssetBundlesCount; ++i)
        {
            int assetBundleType = getAssetBundleType(routePath[i]);
            AssetBundle assetBundle = LuaHelper.GetResManager().LoadAssetBundle(routePath[i]);

            // Solo and Panel bundles are only opened, not cached, and each adds its full weight at
            // once. Shoal and Fish add 10% of their weight when opened and spread the other 90%
            // over their assets.
            if (assetBundleType == (int)AssetBundleType.Solo || assetBundleType == (int)AssetBundleType.Panel)
            {
                m_progress += resourceWeight[assetBundleType];
                yield return null;
            }
            else
            {
                m_progress += resourceWeight[assetBundleType] * 0.1f;

                string[] szAssetNames = assetBundle.GetAllAssetNames();
                int nAssetCount = szAssetNames.Length;

                for (int j = 0; j < nAssetCount; ++j)
                {
                    string szAssetName = szAssetNames[j];
                    string assetprefix = szAssetPrefix.ToLower();
                    string key;
                    if (szAssetName.StartsWith(assetprefix))
                    {
                        key = szAssetName.Substring(assetprefix.Length);
                    }
                    else
                    {
                        key = szAssetName;
                    }

                    // A key that is already cached is logged and skipped, and it adds no share of
                    // progress.
                    if (m_mapObject.ContainsKey(key))
                    {
                        Debuger.LogError(string.Format("{0} has already exists in ResourceManager", key));
                        continue;
                    }

                    // Example: Fish weighs 0.30. With 60 assets, opening adds 0.03 and each asset
                    // adds 0.30 × 0.9 / 60 = 0.0045, so all 60 bring Fish to 0.30.
                    m_progress += ((1.0f / nAssetCount) * resourceWeight[assetBundleType] * 0.9f);

                    AssetBundleRequest request = assetBundle.LoadAssetAsync(szAssetName);
                    // Yielding the request spreads the load across frames; request.asset is ready
                    // when the coroutine resumes.
                    yield return request;

                    Object o = (request.asset);

                    m_mapObject.Add(key, o);
                }
                // Unload(false) frees the bundle but keeps the objects already loaded, and
                // m_mapObject still refers to them.
                assetBundle.Unload(false);
            }
        }

        // Set to exactly 1 at the end, so skipped keys or float rounding never leave progress
        // short.
        m_progress = 1.0f;
    }

    private byte[] Decryption(byte[] data)
    {
        // Works on a copy, so the caller's array is unchanged. XOR with the same key cancels
        // itself, so running the data through twice restores it.
        byte[] temp = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            temp[i] = data[i];
        }
        packXor(ref temp, temp.Length, password);
        return temp;
    }

    /// <summary>
    /// The key repeats: byte i is XORed with key character i mod key length, cast to byte so only
    /// the low 8 bits of each char count. With a 3-character key, bytes 0 to 4 use characters 0, 1,
    /// 2, 0, 1.
    /// </summary>
    static void packXor(ref byte[] _data, int _len, string _pstr)
    {
        int len = _len;
        int keylen = 0;

        for (int i = 0; i < len; i++)
        {
            if (keylen >= _pstr.Length)
            {
                keylen = 0;
            }
            _data[i] ^= (byte)_pstr[keylen++];
        }
    }
    //读取全部assetbundle END

    //读取assetbundle
    public void LoadBYAssetAsync(string szAssetBundle, string szAssetName, System.Action<Object> getObject)
    {
        Object obj = null;

        //统一用小写
        szAssetName = szAssetName.ToLower().Replace('\\', '/');

        // On a cache hit the callback runs synchronously, before this method returns.
        if (m_mapObject != null && m_mapObject.TryGetValue(szAssetName, out obj))
        {
            getObject(obj);
            return;
        }

        StartCoroutine(LoadAssetAsync(szAssetBundle, szAssetName, getObject));
    }

    IEnumerator LoadAssetAsync(string szAssetBundle, string szAssetName, System.Action<Object> getObject)
    {
        // The bundle is the game's own; the asset is then looked up by file name only.
        szAssetBundle = getBundlePath(szAssetBundle, false);

        AssetBundle asbundle = LuaHelper.GetResManager().LoadAssetBundle(szAssetBundle);

        AssetBundleRequest abr = asbundle.LoadAssetAsync(Path.GetFileName(szAssetName));
        yield return abr;

        Object o = abr.asset;
        if (o != null)
        {
            if (getObject != null)
            {
                getObject(o);
            }
            // The cache key is the full normalised path, not the file name used for the lookup.
            if (m_mapObject != null && !m_mapObject.ContainsKey(szAssetName))
            {
                m_mapObject.Add(szAssetName, o);
            }
        }
        else
        {
            Debuger.LogError("assetbundle=" + szAssetBundle + ", asset=" + szAssetName + " is null");
        }
        yield return o;
    }
    //读取assetbundle END

    //UI
    public void CreateLuaPanel(string abname, string name, bool isAddLua, LuaInterface.LuaFunction func)
    {
        StartCoroutine(DoCreateLuaPanel(abname, name, isAddLua, func));
    }

    public void CreateLuaPanel(string abname, string name, bool isAddLua = false)
    {
        StartCoroutine(DoCreateLuaPanel(abname, name, isAddLua, null));
    }

    IEnumerator DoCreateLuaPanel(string abname, string name, bool isAddLua, LuaInterface.LuaFunction func)
    {
        abname = "Panel_pc";

        abname = "Panel_mobile";
        GameObject prefab = LoadAsset(abname, name) as GameObject;
        yield return 0;

        // If a child with this name already exists under Parent, nothing is created. A null prefab
        // also ends here, and in both cases func is not called.
        if (Parent.FindChild(name) != null || prefab == null)
        {
            yield break;
        }

        GameObject go = Instantiate(prefab) as GameObject;
        go.name = name;
        // SetParent keeps the world position by default. Scale and position are therefore reset
        // afterwards to put the panel at the root's origin at unit scale.
        go.transform.SetParent(Parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        if (isAddLua)
        {
            // Added before func runs, so the callback already sees the component.
            go.AddComponent<LuaBehaviour>();
        }

        if (func != null)
        {
            func.Call(go);
        }

        Debug.LogWarning("CreatePanel::>> " + name + " : @ prefab " + prefab);
    }

    public Transform Parent
    {
        get
        {
            // Finds the root on first use: search by the "BYGui" tag, otherwise build the GUI
            // prefab and search again. Returns null if still no object carries that tag.
            if (parent == null)
            {
                GameObject go = GameObject.FindWithTag("BYGui");
                if (go != null)
                {
                    parent = go.transform;
                }
                else
                {
                    InitGui();
                    go = GameObject.FindWithTag("BYGui");
                    if (go != null)
                    {
                        parent = go.transform;
                    }
                }
            }
            return parent;
        }
    }

    public void InitGui()
    {
        string name = "GUI";
        // An existing object named "GUI" prevents a second copy.
        GameObject gui = GameObject.Find(name);
        if (gui != null)
        {
            return;
        }

        GameObject prefab = Util.LoadPrefab(name);
        gui = Instantiate(prefab) as GameObject;
        gui.name = name;
    }
    //UI END

    #region 场景相关
    /// <summary>
    /// Starts the platform's game (its entity loads the game's scene).
    /// </summary>
    public static void StartGame()
    {
        PlatformGameDefine.game.StartGame();
    }

    /// <summary>
    /// 载入一个关卡
    /// </summary>
    /// <param name="stage"></param>
    public static void LoadLevel(string name, bool isAdditive, LuaInterface.LuaFunction func)
    {
        // With Lua the load runs as a coroutine on the persistent Instance; otherwise the scene
        // loads synchronously by name.
        if (useLua)
        {
            Instance.StartCoroutine(DoLoadLevel(name, isAdditive, func));
        }
        else
        {
            if (isAdditive)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(name);
            }
        }
    }

    public static void LoadLevel(string name)
    {
        LoadLevel(name, false, null);
    }

    private static IEnumerator DoLoadLevel(string name, bool isAdditive, LuaInterface.LuaFunction func)
    {
        UIHelper.ShowProgressHUD();

        string assetbundleName = getBundlePath("gamescene", false);

        // The scene bundle is opened first so SceneManager can load its scenes by name. Yielding
        // the bundle itself only waits one frame.
        AssetBundle ab = LuaHelper.GetResManager().LoadAssetBundle(assetbundleName);
        yield return ab;

        AsyncOperation result = null;
        if (!isAdditive)
        {
            result = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
        }
        else
        {
            result = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        yield return result;

        UIHelper.HideProgressHUD();
        if (func != null)
        {
            func.Call(name);
        }

        // Unloaded with false once the scene is in, so objects the scene uses stay loaded; a full
        // garbage collection follows.
        UnLoadAssetBundle("gamescene", false);

        System.GC.Collect();

    }

    static void CreateLoadingPanel()
    {
        // Goes through LoadAsset, so it reads the game's UICommon bundle. The panel is kept
        // across scene loads.
        GameObject prefab = ((GameObject)LoadAsset("UICommon", "LoadingPanel"));
        GameObject go = Instantiate(prefab) as GameObject;
        go.name = "LoadingPanel";
        DontDestroyOnLoad(go);
    }
    #endregion

}
