/*
 * Loads fish path tables from CSV into per-scene caches, then uses them to pick and load path
 * prefabs and fill them with spawned fish. loadScenePath must run for a scene before the lookup
 * methods work. For an unknown scene, fish ID or path ID, those methods log an error and return
 * nothing. Rows are grouped by fish ID so a random path can be chosen per fish. Path IDs map
 * straight to a prefab name and a fish ID for spawns by ID. Fish are placed under children named
 * "fishNode", optionally named and numbered from a list of JSON entries, and registered with
 * byMaster when it is set.
 */
using System;
using System.Collections.Generic;
using Altelix.Debuger;
using UnityEngine;
using UnityEngine.UI;

public class FishPathManager
{
    /// <summary>
    /// Distinct fish IDs read by loadScenePath, in first-seen order. It is cleared before each
    /// newly loaded scene other than "Array", so rows of the "Array" scene are added to the
    /// previous scene's list.
    /// </summary>
    public static List<int> FishIds;
    /// <summary>
    /// Keyed by scene name. An entry is stored before its CSV is read, so each scene is parsed at
    /// most once.
    /// </summary>
    private static Dictionary<string, FishPathInScene> mapSceneFishPath = null;
    /// <summary>
    /// Maps an array ID to its prefab path in the "Shoal" group. It is filled once by loadArrayID,
    /// which also fills ArrayID with the same IDs in file order.
    /// </summary>
    private static Dictionary<int, string> mapFishArray;
    private static List<int> ArrayID;

    /// <summary>
    /// When set, every fish built by newFish that has a Game_Fish component is passed to AddFish.
    /// </summary>
    public static BYMaster byMaster;

    /// <summary>
    /// Final per-fish record: fishPath[i] and listFishPathid[i] come from the same CSV row.
    /// </summary>
    private struct FishPathDefine
    {
        public int fishID;
        public int arrayID;
        public int[] listFishID;
        public string[] arrayName;
        public string[] fishPath;
        public int[] listFishPathid;
    }

    /// <summary>
    /// mapFishPath groups paths by fish ID. mapPathId and mapFishId are keyed by path ID and give
    /// that row's prefab name and fish ID.
    /// </summary>
    private struct FishPathInScene
    {
        public Dictionary<int, FishPathDefine> mapFishPath;
        public Dictionary<int, string> mapPathId;
        public Dictionary<int, int> mapFishId;
    }

    /// <summary>
    /// Growable builder used while rows are read, converted into a FishPathDefine with arrays once
    /// the file is done.
    /// </summary>
    private struct _FishPathDefine
    {
        public int fishID;
        public int arrayID;
        public List<int> listFishID;
        public List<string> arrayName;
        public List<string> fishPath;
        public List<int> listFishPathid;
    }

    /// <summary>
    /// The null check makes every call after the first do nothing. Each row holds the array ID in
    /// column 0 and the prefab path in column 1. A repeated array ID throws from Dictionary.Add
    /// after it was already appended to ArrayID.
    /// </summary>
    private static void loadArrayID()
    {
        if (mapFishArray != null)
        {
            return;
        }
        mapFishArray = new Dictionary<int, string>();
        ArrayID = new List<int>();
        CSVReader reader = new CSVReader("Configer/FishArrayDefine.csv", true);
        for (int i = 0, c = reader.getRowCount(); i < c; i++)
        {
            int x = 0;
            int ArrayID = reader.getInt(i, x++);
            string sPath = reader.getString(i, x++);
            FishPathManager.ArrayID.Add(ArrayID);
            mapFishArray.Add(ArrayID, sPath);
        }
    }

    /// <summary>
    /// Reads Configer/FishPath&lt;scene&gt;.csv, where each row is path ID, fish ID, prefab path.
    /// The scene name "Array" also loads the fish array table. A repeated path ID throws from
    /// Dictionary.Add.
    /// </summary>
    public static void loadScenePath(string szSceneName)
    {
        bool isArray = false;
        if (szSceneName.Equals("Array"))
        {
            isArray = true;
            loadArrayID();
        }

        if (mapSceneFishPath == null)
        {
            mapSceneFishPath = new Dictionary<string, FishPathInScene>();
        }

        FishPathInScene fpis;
        if (!mapSceneFishPath.TryGetValue(szSceneName, out fpis))
        {
            fpis = new FishPathInScene();
            fpis.mapFishPath = new Dictionary<int, FishPathDefine>();
            fpis.mapPathId = new Dictionary<int, string>();
            fpis.mapFishId = new Dictionary<int, int>();
            mapSceneFishPath.Add(szSceneName, fpis);
        }
        else
        {
            return;
        }
        if (isArray == false)
        {
            FishIds = null;
        }

        Dictionary<int, _FishPathDefine> mapFishPath = new Dictionary<int, _FishPathDefine>();
        String filename = "Configer/FishPath" + szSceneName + ".csv";
        CSVReader reader = new CSVReader(filename, false);
        // Only "Solo0" is opened with the second CSVReader argument set to true; the reader made
        // above is replaced.
        if (szSceneName.Equals("Solo0"))
        {
            reader = new CSVReader(filename, true);
        }
        for (int i = 0, c = reader.getRowCount(); i < c; i++)
        {
            int x = 0;
            int pathID = reader.getInt(i, x++);
            int fishID = reader.getInt(i, x++);
            statisticsFishIds(fishID);
            String fishPath = reader.getString(i, x++);

            _FishPathDefine fpd_temp;
            // Rows are grouped by fish: rows (1, 5, "a") and (2, 5, "b") give fish 5 the paths
            // ["a", "b"] with IDs [1, 2]. The struct copy from TryGetValue still updates the
            // stored entry because its lists are shared references.
            if (!mapFishPath.TryGetValue(fishID, out fpd_temp))
            {
                fpd_temp = new _FishPathDefine();
                fpd_temp.fishID = fishID;
                fpd_temp.fishPath = new List<string>();
                fpd_temp.listFishPathid = new List<int>();
                mapFishPath.Add(fishID, fpd_temp);
            }
            fpd_temp.fishPath.Add(fishPath);
            fpd_temp.listFishPathid.Add(pathID);

            fpis.mapPathId.Add(pathID, fishPath);
            fpis.mapFishId.Add(pathID, fishID);
        }

        //将临时数据转存到正式数据
        Dictionary<int, _FishPathDefine>.Enumerator it = mapFishPath.GetEnumerator();
        // Each builder is copied into array form under the same fish ID.
        while (it.MoveNext())
        {
            FishPathDefine fpd = new FishPathDefine();
            fpd.fishID = it.Current.Value.fishID;
            fpd.fishPath = it.Current.Value.fishPath.ToArray();
            fpd.listFishPathid = it.Current.Value.listFishPathid.ToArray();
            fpis.mapFishPath.Add(it.Current.Key, fpd);
        }
    }

    //通过场景名随机一条path
    public static GameObject getRandomPath(string szSceneName, int nFishID, int fishPathid, string fileName = "Solo")
    {
        if (mapSceneFishPath == null)
        {
            Debuger.LogError("path list is null");
            fishPathid = 0;
            return null;
        }
        FishPathInScene fpis;
        if (!mapSceneFishPath.TryGetValue(szSceneName, out fpis))
        {
            Debuger.LogError("can't find scene name=" + szSceneName);
            fishPathid = 0;
            return null;
        }

        FishPathDefine fpd;
        if (!fpis.mapFishPath.TryGetValue(nFishID, out fpd))
        {
            Debuger.LogError("can't find fish id=" + nFishID);
            fishPathid = 0;
            return null;
        }

        // With 3 paths, Range(0, 3) yields index 0, 1 or 2, because the int overload excludes its
        // upper bound.
        if (fishPathid == 0)
        {
            int i = UnityEngine.Random.Range(0, fpd.fishPath.Length);
            fishPathid = fpd.listFishPathid[i];
            GameObject go = BYResourceManager.LoadNeedAsset(fileName, fpd.fishPath[i], true) as GameObject;
            return go;
        }

        // Linear search for the requested path ID among this fish's paths.
        for (int i = 0; i < fpd.listFishPathid.Length; i++)
        {
            if (fpd.listFishPathid[i] == fishPathid)
            {
                GameObject go = BYResourceManager.LoadNeedAsset(fileName, fpd.fishPath[i], true) as GameObject;
                return go;
            }
        }
        // When the requested ID is not among this fish's paths, this falls back to index 1, or to
        // index 0 when the fish has a single path, and loads from fileName.
        int fallback = Math.Min(1, fpd.listFishPathid.Length - 1);
        fishPathid = fpd.listFishPathid[fallback];
        GameObject gos = BYResourceManager.LoadNeedAsset(fileName, fpd.fishPath[fallback], true) as GameObject;
        return gos;
    }

    public static int[] getArrayID()
    {
        // ArrayID is only created by loadArrayID, so loadScenePath("Array") must have run first.
        int[] id = new int[ArrayID.Count];
        for (int i = 0; i < ArrayID.Count; i++)
        {
            id.SetValue(ArrayID[i], i);
        }
        return id;
    }

    public static GameObject getRandomFishArray(string szSceneName)
    {
        // Uniform pick over all loaded array IDs. It has the same precondition as getArrayID.
        int nArrayID = ArrayID[UnityEngine.Random.Range(0, ArrayID.Count)];
        return getFishArrayWithID(szSceneName, nArrayID);
    }

    /// <summary>
    /// Resolves the array ID to a "Shoal" prefab, then hands it to getFishArray to instantiate and
    /// populate.
    /// </summary>
    public static GameObject getFishArrayWithID(string szSceneName, int nArrayID, List<JSONObject> soleInfos = null)
    {
        string sPath;
        if (!mapFishArray.TryGetValue(nArrayID, out sPath))
        {
            Debuger.LogError("can't get fishArray with id=" + nArrayID);
            return null;
        }
        GameObject prefab = BYResourceManager.LoadNeedAsset("Shoal", sPath, true) as GameObject;
        // A null prefab is logged and not passed on to getFishArray.
        if (prefab == null)
        {
            Debuger.LogError("fish Array = " + nArrayID + " is null");
            return null;
        }
        return getFishArray(szSceneName, nArrayID, prefab, soleInfos);
    }

    //获得一个鱼阵行动轨迹
    public static GameObject getFishArray(string szSceneName, int nArrayID, GameObject fishArray, List<JSONObject> soleInfos = null)
    {
        if (mapSceneFishPath == null)
        {
            Debuger.LogError("path list is null");
            return null;
        }
        FishPathInScene fpis;
        if (!mapSceneFishPath.TryGetValue(szSceneName, out fpis))
        {
            Debuger.LogError("can't find scene name=" + szSceneName);
            return null;
        }

        GameObject path = (GameObject)GameObject.Instantiate(fishArray);
        addFishToArrayPath(path, soleInfos);
        return path;
    }

    //通过路径ID获得一个客户端路径轨迹
    public static void getPathWithID(string szSceneName, int nPathID, List<JSONObject> soleInfos, Action<GameObject> go)
    {
        if (mapSceneFishPath == null)
        {
            Debuger.LogError("path list is null");
            return;
        }
        FishPathInScene fpis;
        if (!mapSceneFishPath.TryGetValue(szSceneName, out fpis))
        {
            Debuger.LogError("can't find scene name=" + szSceneName);
            return;
        }
        string sPath;
        if (!fpis.mapPathId.TryGetValue(nPathID, out sPath))
        {
            Debuger.LogError("can't find path id=" + nPathID);
            return;
        }
        int fishId;
        if (!fpis.mapFishId.TryGetValue(nPathID, out fishId))
        {
            Debuger.LogError("can't find fishPathDefine id=" + nPathID);
            return;
        }

        // soleInfos is read only when the load completes, so the caller's list is trimmed by
        // addFishToPath at that point.
        BYResourceManager.Instance.LoadBYAssetAsync("solo", sPath, obj =>
        {
            GameObject path = GameObject.Instantiate(obj) as GameObject;
            addFishToPath(path, fishId, soleInfos);
            if (go != null)
            {
                go(path);
            }
        });
    }

    /// <summary>
    /// Sets the Cutscene start offset, then collects the empty "fishNode" children in order. Each
    /// soleInfos entry is read as [ID, node index]. With 3 free nodes, [101, 2] puts a fish named
    /// "101" on the third node, while [102, 5] is skipped. soleInfos must not be null.
    /// </summary>
    public static void AddFishToPathForEnter(GameObject path, GameObject fishObject, int nFishID, float offsetTime, List<JSONObject> soleInfos)
    {
        int childCount = path.transform.childCount;
        Cutscene cutscene = path.GetComponent<Cutscene>();
        if (cutscene != null)
        {
            cutscene.offsetTime = offsetTime;
        }

        List<Transform> canUseFishNode = new List<Transform>();
        for (int i = 0; i < childCount; i++)
        {
            var child = path.transform.GetChild(i);
            if (child != null && child.gameObject.name.Equals("fishNode") && child.childCount <= 0)
            {
                canUseFishNode.Add(child);
            }
        }

        for (int i = 0; i < soleInfos.Count; i++)
        {
            JSONObject a = soleInfos[i];
            int ID = (int)a[0].n;
            int fishIndex = (int)a[1].n;
            if (fishIndex < canUseFishNode.Count)
            {
                var t = canUseFishNode[fishIndex];
                newFish(t, fishObject, nFishID, ID.ToString());
            }
        }
    }

    //根据鱼的ID来转入新的游戏物体
    public static void AddFishToPathForEnter(GameObject path, int nFishID, float offsetTime, List<JSONObject> soleInfos)
    {
        // Nothing happens when FishDefine has no prefab for the ID.
        GameObject fishObject = FishDefine.getFish(nFishID);
        if (fishObject != null)
        {
            AddFishToPathForEnter(path, fishObject, nFishID, offsetTime, soleInfos);
        }
    }

    //在路径分支中添加对象结点的鱼
    public static void addFishToPath(GameObject path, GameObject fishObject, int nFishID, List<JSONObject> soleInfos = null)
    {
        int childCount = path.transform.childCount;
        int fishIndex = 0;
        for (int i = 0; i < childCount; i++)
        {
            var child = path.transform.GetChild(i);
            if (child != null && child.gameObject.name.Equals("fishNode") && child.childCount <= 0)
            {
                //有FishNode脚本的表示直接在编辑器编辑，没有则需要代码添加
                FishNode fishNode = child.GetComponent<FishNode>();
                if(fishNode){
                    if(fishNode.fishId == 0){
                        Debuger.LogError("fish id can't be 0 with path:{0}".Fmt((path as GameObject).name));
                    }
                    GameObject game_fish = FishDefine.getFish(fishNode.fishId);
                    if(game_fish != null){
                        if (soleInfos == null)
                        {
                            newFish(child, game_fish, fishNode.fishId);
                        }
                        else
                        {
                            newFish(child, game_fish, fishNode.fishId, soleInfos[fishIndex].ToString());
                        }
                    }
                }
                else{
                    if (soleInfos == null)
                    {
                        newFish(child, fishObject, nFishID);
                    }
                    else
                    {
                        newFish(child, fishObject, nFishID, soleInfos[fishIndex].ToString());
                    }
                }
                // Counts the node even when its FishNode prefab was missing, so that node's
                // soleInfos entry is still used up.
                fishIndex++;
            }
        }
        if (soleInfos != null)
        {
            // Drops the used entries from the front. With 4 nodes, the first 4 go, so the next
            // path filled from the same list starts at the fifth.
            soleInfos.RemoveRange(0, fishIndex);
        }
    }
    //根据鱼的ID来转入新的游戏物体
    public static void addFishToPath(GameObject path, int nFishID, List<JSONObject> soleInfos = null)
    {
        GameObject fishObject = FishDefine.getFish(nFishID);
        if (fishObject != null)
        {
            addFishToPath(path, fishObject, nFishID, soleInfos);
        }
    }

    public delegate void AddFishBack(GameObject path, Game_Fish fish);

    //添加一条鱼到指定路径上并返回
    public static void AddSingleFishToPath(string szSceneName, int nPathID, AddFishBack action)
    {
        if (mapSceneFishPath == null)
        {
            Debuger.LogError("path list is null");
            return ;
        }
        FishPathInScene fpis;
        if (!mapSceneFishPath.TryGetValue(szSceneName, out fpis))
        {
            Debuger.LogError("can't find scene name=" + szSceneName);
            return ;
        }
        string sPath;
        if (!fpis.mapPathId.TryGetValue(nPathID, out sPath))
        {
            Debuger.LogError("can't find path id=" + nPathID);
            return ;
        }
        int fishId;
        if (!fpis.mapFishId.TryGetValue(nPathID, out fishId))
        {
            Debuger.LogError("can't find fishPathDefine id=" + nPathID);
            return ;
        }

        BYResourceManager.Instance.LoadBYAssetAsync("solo", sPath, obj =>
        {
            GameObject path = GameObject.Instantiate(obj) as GameObject;
            Game_Fish fish = AddSingleFishToPath(path, fishId);
            if (action != null && fish != null)
            {
                action(path, fish);
            }
        }
        );
    }

    //添加一条鱼到指定路径上并返回
    public static Game_Fish AddSingleFishToPath(GameObject path, int fishID)
    {
        GameObject fishObject = FishDefine.getFish(fishID);
        Game_Fish fish = null;
        if (fishObject != null)
        {
            int childCount = path.transform.childCount;
            //所有可用的位置
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < childCount; i++)
            {
                var child = path.transform.GetChild(i);
                if (child != null && child.gameObject.name.Equals("fishNode") && child.childCount <= 0)
                {
                    FishNode fishNode = child.GetComponent<FishNode>();
                    if (fishNode)
                    {
                        if(fishNode.fishId != fishID){
                            continue;
                        }
                    }
                    list.Add(child);
                }
            }
            int fishIndex =  UnityEngine.Random.Range(0,list.Count);

            Transform t = list[fishIndex];
            fish = newFish(t, fishObject, fishID);
        }
        return fish;
    }

    //在路径分支中添加对象结点的鱼
    public static void addFishToArrayPath(GameObject path, List<JSONObject> soleInfos = null)
    {
        int fishIndex = 0;
        FishNode[] fishs = path.GetComponentsInChildren<FishNode>(true);
        foreach (FishNode node in fishs)
        {
            int fishId = node.fishId;
            // A zero ID is skipped without advancing fishIndex, so it uses up no soleInfos entry.
            if (fishId == 0)
            {
                Debuger.LogError("fishid can't be 0 with path {0}".Fmt((path as GameObject).name));
                continue;
            }
            GameObject fishObject = FishDefine.getFish(fishId);
            if (fishObject != null)
            {
                if (soleInfos == null)
                {
                    newFish(node.transform, fishObject, fishId);
                }
                else
                {
                    newFish(node.transform, fishObject, fishId, soleInfos[fishIndex].ToString());
                }
            }
            fishIndex++;
        }
    }

    /// <summary>
    /// Parents a spawned copy of the prefab at the node's origin, scaled by
    /// FishDefine.getFishScale. A non-empty soleId becomes the object name and, parsed as an int,
    /// the fish's ID, so it must be numeric. Returns null when the copy has no Game_Fish.
    /// </summary>
    private static Game_Fish newFish(Transform parent, GameObject fishPrefab, int nFishID, string soleId = "")
    {
        GameObject fish = fishPrefab.Spawn();
        fish.transform.parent =  parent;
        fish.transform.localScale = Vector3.one * FishDefine.getFishScale(nFishID);
        fish.transform.localPosition = Vector3.zero;
        // Copies the prefab's own rotation, so the fish keeps its authored facing relative to the
        // node.
        fish.transform.localRotation = Quaternion.Euler(fishPrefab.transform.localEulerAngles);
        Game_Fish gfish = fish.GetComponent<Game_Fish>();
        if (gfish != null)
        {
            gfish.setFishId(nFishID);
            if (!soleId.Equals(string.Empty))
            {
                fish.name = soleId;
                gfish.ID = int.Parse(soleId);
                gfish.IsClient = false;
            }
            if (byMaster != null)
            {
                byMaster.AddFish(gfish);
            }
            // init runs only in play mode.
            if (Application.isPlaying)
            {
                gfish.init();
            }
        }
        else
        {
            Debuger.LogError("fish name = {0} does not contain Component Game_Fish".Fmt(fish.name));
        }
        return gfish;
    }

    private static void statisticsFishIds(int fishId)
    {
        if (FishIds == null) FishIds = new List<int>();
        // The linear scan keeps the list free of duplicates.
        for (int i = 0; i < FishIds.Count; i++)
        {
            if (FishIds[i] == fishId)
                return;
        }

        FishIds.Add(fishId);
    }

    private static int nRandom = 0;
    public static void addSkinnedMesh(GameObject ob)
    {
    }
}
