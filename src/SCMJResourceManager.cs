/*
 * Loads game assets from packed asset bundles through the framework's resource manager and caches
 * them in a static dictionary keyed by lower-case name, which all callers share. LoadAllNeedAsset
 * has to run first: it creates that dictionary, fills it from the bundles listed in routePath and
 * moves m_progress from 0 to 1. LoadNeedAsset and LoadBYAssetAsync then read and extend the same
 * cache. The component also builds UI panels under a tagged GUI root and loads scenes, through
 * bundles when GlobalSCMJ.useLua is set and straight through SceneManager otherwise. Instance
 * finds or creates one persistent component to run the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using SimpleFramework;
using SimpleFramework.Manager;
using Altelix.Debuger;

//资源管理器
public class SCMJResourceManager : MonoBehaviour
{
    #region 成员变量
    /// <summary>
    /// This prefix is stripped from bundle asset paths to form cache keys. GetAllAssetNames returns
    /// lower-case paths, so the prefix is lowered before the comparison.
    /// </summary>
    private const string szAssetPrefix = "Assets/_GameSCMJ/Build/";
    //装载的所有模型
    private static System.Collections.Generic.Dictionary<string, Object> m_mapObject;

    private static SCMJResourceManager _instance;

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

    #region public static方法
    public static SCMJResourceManager Instance
    {
        get
        {
            // Unity's bool test treats a destroyed component as missing. In that case a scene
            // search comes first, then a new persistent object.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(SCMJResourceManager)) as SCMJResourceManager;
                if (!_instance)
                {
                    var obj = new GameObject();
                    obj.name = "SCMJResourceManager";
                    _instance = obj.AddComponent(typeof(SCMJResourceManager)) as SCMJResourceManager;
                    DontDestroyOnLoad(obj);
                }
            }
            return _instance;
        }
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
    public static Object LoadNeedAsset(string szAssetBundle, string szAssetName)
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
            obj = LoadAsset(szAssetBundle, szAssetName);
            if (obj != null && !m_mapObject.ContainsKey(szAssetName))
            {
                m_mapObject.Add(szAssetName, obj);
            }
        }

        return obj;
    }

    public static Object loadAsset(string szPrefab)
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

        return LoadAsset(bundleName, prefabName);
    }

    public static Object LoadAsset(string szAssetBundle, string szAssetName)
    {
        Object obj = null;

        szAssetBundle = "gamescmj/" + szAssetBundle + ".assetbundle";
        // Only the file-name part is passed, so folders are ignored: "ui/panel/x" loads "x" from
        // gamescmj/<bundle>.assetbundle.
        obj = LuaHelper.GetResManager().LoadAsset(szAssetBundle, Path.GetFileName(szAssetName));

        return obj;
    }
    //读取assetbundle end 

    public static void UnLoadAssetBundle(string szAssetBundle, bool unloadAllLoadedObjects)
    {
        // Does nothing unless useLua is set. The bundle is unloaded and also removed from the
        // manager's bundles dictionary, so the manager no longer holds the unloaded handle.
        if (GlobalSCMJ.useLua)
        {
            szAssetBundle = szAssetBundle.ToLower();
            szAssetBundle = "gamescmj/" + szAssetBundle + ".assetbundle";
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
        if (m_mapObject.TryGetValue(szAssetName, out obj))
        {
            getObject(obj);
            return;
        }

        if (GlobalSCMJ.useLua)
        {
            StartCoroutine(LoadAssetAsync(szAssetBundle, szAssetName, getObject));
        }
        else
        {
        }

    }

    IEnumerator LoadAssetAsync(string szAssetBundle, string szAssetName, System.Action<Object> getObject)
    {
        // Builds the bundle path as "gamescmj/" plus the lower-cased bundle name; the asset is
        // then looked up by file name only.
        szAssetBundle = "GameSCMJ/" + szAssetBundle;
        szAssetBundle = szAssetBundle.ToLower();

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
            m_mapObject.Add(szAssetName, o);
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

    public void CreateLuaPanel(string abname, string name, bool isAddLua)
    {
        StartCoroutine(DoCreateLuaPanel(abname, name, isAddLua, null));
    }

    IEnumerator DoCreateLuaPanel(string abname, string name, bool isAddLua, LuaInterface.LuaFunction func)
    {
        abname = "Panel_pc";

        abname = "Panel_mobile";
        GameObject prefab = ((GameObject)LuaHelper.GetResManager().LoadAsset("GameSCMJ/" + abname, name));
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
    public static void StartGame()
    {
    }

    /// <summary>
    /// 载入一个关卡
    /// </summary>
    /// <param name="stage"></param>
    public static void LoadLevel(string name, bool isAdditive, LuaInterface.LuaFunction func)
    {
        // With useLua the load runs as a coroutine on the persistent Instance; otherwise the scene
        // loads synchronously by name.
        if (GlobalSCMJ.useLua)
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
        UIHelperSCMJ.ShowProgressHUD();

        string assetbundleName = "gamescmj/gamescene";
        assetbundleName = assetbundleName.ToLower();

        // The scene bundle is opened first so SceneManager can load its scenes by name. Yielding
        // the bundle itself only waits one frame.
        AssetBundle ab = LuaHelper.GetResManager().LoadAssetBundle(assetbundleName);
        yield return ab;

        AsyncOperation result = null;
        if (!isAdditive)
        {
            result = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
        }
        yield return result;

        // Unloaded with false once the scene is in, so objects the scene uses stay loaded; a full
        // garbage collection follows.
        UnLoadAssetBundle("gamescene", false);

        System.GC.Collect();

    }

    static void CreateLoadingPanel()
    {
        // Goes through LoadAsset, so it reads gamescmj/UICommon.assetbundle. The panel is kept
        // across scene loads.
        GameObject prefab = ((GameObject)LoadAsset("UICommon", "LoadingPanel"));
        GameObject go = Instantiate(prefab) as GameObject;
        go.name = "LoadingPanel";
        DontDestroyOnLoad(go);
    }
    #endregion

}
