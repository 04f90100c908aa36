/*
 * Drives a simulated fishing-game session from the client side: it adds a BYServer component to
 * its own game object, sets itself as that component's socket listener and exchanges JSON text
 * with it. Every half second Update sends a shoot message for each player in byServer.playersInfo,
 * plus a crazy request when that player's cannon energy is full. Replies are routed by tag through
 * ProcesserMap: shoot replies become hit or crazyhit messages naming randomly picked fish, and
 * catchsweep replies become catchsweep messages listing the fish a bomb takes out.
 */
using Altelix.Debuger;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BYClient : MonoBehaviour, SocketListener
{
    /// <summary>
    /// Created in Start; SendPackage skips sending while it is still null, but the handlers and
    /// Update use it directly.
    /// </summary>
    BYServer byServer;

    #region 消息处理器
    /// <summary>
    /// 处理器映射 cmd - processer
    /// </summary>
    private Dictionary<String, Action<JSONObject>> ProcesserMap;
    #endregion

    // Use this for initialization
    static float shootTime = 0;
    void Start()
    {
        // Set before BYRoomServer.randomRoom because initRoom parses this id, so room 1 becomes
        // the static current room and gets a random desk.
        SocketConnectInfo.Instance.roomId = "1";
        BYRoomServer.randomRoom();

        byServer = gameObject.AddComponent<BYServer>();
        byServer.playerCount = 40;
        // byServer holds this object as its SocketListener, the interface whose
        // SocketReceiveMessage routes replies below.
        byServer.socketListener = this;
        SendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
        ProcesserRegister();
    }
    #region Send Socket Message
    /// <summary>
    /// Every outgoing message builder in this class ends here; a message is dropped if byServer
    /// does not exist yet.
    /// </summary>
    public void SendPackage(String message)
    {
        if(byServer != null)
        {
            byServer.SendMessage(message);
        }
    }
    #endregion

    #region Socket Interface
    /// <summary>
    /// Dispatch goes by the tag field alone; tags other than shoot and catchsweep have no handler
    /// and are ignored.
    /// </summary>
    public virtual void SocketReceiveMessage(string message)
    {
        JSONObject jsonObj = new JSONObject(message);
        string type = jsonObj["type"].str;
        string tag = jsonObj["tag"].str;

        Action<JSONObject> processer = null;
        if (ProcesserMap.TryGetValue(tag, out processer))
        {
            processer.Invoke(jsonObj);
        }
    }

    public virtual void SocketDisconnect(string disconnectInfo)
    {

    }

    public virtual void OnSocketDisconnect(string message)
    {
        
    }

    public virtual void OnSocketManagerDisconnect(string errMsg)
    {
       
    }

    public virtual void OnSocketManagerTimeOut(string errMsg)
    {
       
    }
    #endregion

    #region Process Bind

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this may run only once per instance, which
    /// Start does.
    /// </summary>
    private void ProcesserRegister()
    {
        ProcesserMap = new Dictionary<string, Action<JSONObject>>();
        ProcesserMap.Add("shoot", ProcessShoot);
        ProcesserMap.Add("catchsweep", ProcessCatchsweep);
    }
    /// <summary>
    /// The shoot body is a positional array [bulletId, uid, bulletType, cannonLevel]; the cannon
    /// level sets how many fish the bullet hits, and the answer is a crazyhit when the player has
    /// an active crazy id, otherwise a plain hit.
    /// </summary>
    void ProcessShoot(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int nBulletId = (int)body[0].n;
        int uid = (int)body[1].n;
        int nBulletType = (int)body[2].n;
        int nCannonLevel = (int)body[3].n;

        int nHitCount = 1;
        // Random.Range with int arguments excludes the upper bound: level 4 or below hits exactly
        // 1 fish, level 10 hits 1 to 3, and every other level hits 4 to 9.
        if(nCannonLevel <= 4)
        {
            nHitCount = 1;
        }
        else if(nCannonLevel == 10)
        {
            nHitCount = UnityEngine.Random.Range(1, 4);
        }
        else
        {
            nHitCount = UnityEngine.Random.Range(4, 10);
        }
        // getRandomFish clamps to the number of fish on the map, so fewer ids than nHitCount can
        // come back.
        List<int> fishs = getRandomFish(nHitCount);
        BYServer.PlayerInfo player;
        // A uid missing from playersInfo, or a player whose nCrazyID is zero or less, falls
        // through to a normal hit message.
        if (byServer.playersInfo.TryGetValue(uid, out player))
        {
            if(player.nCrazyID > 0)
            {
                SendCrazyHit(uid, player.nCrazyID, fishs);
                return;
            }
        }
        SendHitMessage(nBulletId, fishs);
    }


    /// <summary>
    /// Picks nCount distinct fish keys in two passes: first distinct enumeration positions in
    /// 0..Count-1 are drawn and kept sorted ascending, then one forward walk over the dictionary
    /// swaps each position for the key at that place. The sorting is what lets the second pass be a
    /// single walk.
    /// </summary>
    List<int> getRandomFish(int nCount)
    {
        // The clamp keeps the retry loop below from spinning forever: with only 3 fish there are
        // only 3 distinct positions to draw.
        if (nCount > byServer.mapFishInfo.Count)
        {
            nCount = byServer.mapFishInfo.Count;
        }
        List<int> fishs = new List<int>();
        for (int i = 0; i < nCount; i++)
        {
            int index = UnityEngine.Random.Range(0, byServer.mapFishInfo.Count);
            // Sorted insert: a duplicate does i-- to repeat this draw and sets nPos to -1 to skip
            // the insert; otherwise nPos stops at the first larger value. Example: with [2, 7],
            // index 5 stops at nPos 1 and gives [2, 5, 7], while index 7 is rejected and redrawn.
            int nPos = 0;
            for (; nPos < fishs.Count; nPos++)
            {
                if(fishs[nPos] == index)
                {
                    i--;
                    nPos = -1;
                    break;
                }
                if(fishs[nPos] > index)
                {
                    break;
                }
            }
            if(nPos != -1)
            {
                fishs.Insert(nPos, index);
            }
        }

        // Example: positions [0, 2] with keys enumerating as 11, 14, 20 match at nCurrent 0 and 2
        // and become [11, 20].
        Dictionary<int, BYServer.FishesInfo>.Enumerator enumerator = byServer.mapFishInfo.GetEnumerator();
        int nCurrent = 0;
        int nIndex = 0;
        while (nIndex < nCount && enumerator.MoveNext())
        {
            if(nCurrent == fishs[nIndex])
            {
                fishs[nIndex] = enumerator.Current.Key;
                nIndex++;
            }
            nCurrent++;
        }
        return fishs;
    }

    /// <summary>
    /// Body order is [uid, bulletType, cannonType, cannonId, cannonName, cannonLevel, 0]; cannonId
    /// and cannonName are concatenated unquoted, so both appear as the number 0.
    /// </summary>
    public void SendFire(int uid, int nCannonLevel, int nCannonType)
    {
        string cannonId = "0";
        string cannonName = "0";
        int bulletType = 0;
        string bulletPack = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" +
            uid + "," + bulletType + "," + nCannonType + "," +
            cannonId + "," + cannonName + "," + nCannonLevel + ",0]}";
        SendPackage(bulletPack);
    }
    /// <summary>
    /// Builds [bulletId,[id,id,...]] by hand with a comma after every element but the last; an
    /// empty list gives [bulletId,[]].
    /// </summary>
    public void SendHitMessage(int bulletId, List<int> fishs)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"hit\", \"body\":[" + bulletId + ",[";
        for(int i = 0; i < fishs.Count; i++)
        {
            if(i == fishs.Count - 1)
            {
                message += fishs[i];
            }
            else
            {
                message += fishs[i] + ",";
            }
        }
        message += "]]}";
        SendPackage(message);
    }

    /// <summary>
    /// In the body, fishid holds the bomb fish id at index 0; the bomb fish's type, looked up in
    /// byServer.mapFishInfo, decides which other fish are swept.
    /// </summary>
    void ProcessCatchsweep(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body["uid"].n;
        List<JSONObject> fishs = body["fishid"].list;
        int fishCatchId = (int)fishs[1].n;
        int bombFishId = (int)fishs[0].n;
        long score = (long)body["score"].n;
        BYServer.FishesInfo bombFish;
        // A bomb fish no longer on the map ends processing with a warning and nothing is sent.
        if(!byServer.mapFishInfo.TryGetValue(bombFishId, out bombFish))
        {
            Debuger.LogWarning("can't find Bomb Fish");
            return;
        }
        int nFishType = bombFish.nFishType;
        List<int> bombFishs;
        // A type found in BYServer._fish_king selects the entry at the same index of
        // _fish_king_pair, and every other fish on the map of that paired type is gathered.
        int nIndex = Array.IndexOf(BYServer._fish_king, nFishType);
        if(nIndex != -1)
        {
            bombFishs = new List<int>();
            Dictionary<int, BYServer.FishesInfo>.Enumerator enumerator = byServer.mapFishInfo.GetEnumerator();
            while(enumerator.MoveNext())
            {
                int key = enumerator.Current.Key;
                BYServer.FishesInfo fish = enumerator.Current.Value;
                if(key != bombFishId && BYServer._fish_king_pair[nIndex] == fish.nFishType)
                {
                    bombFishs.Add(enumerator.Current.Key);
                }
            }
        }
        else if(nFishType == 49)
        {
            // This type gathers every fish on the map except the bomb itself.
            bombFishs = new List<int>();
            Dictionary<int, BYServer.FishesInfo>.Enumerator enumerator = byServer.mapFishInfo.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Current.Key;
                BYServer.FishesInfo fish = enumerator.Current.Value;
                if (key != bombFishId)
                {
                    bombFishs.Add(enumerator.Current.Key);
                }
            }
        }
        else
        {
            int nHitCount = 1;
            // The remaining known types take a random count, upper bound excluded: 4 to 6, 8 to 12
            // or 15 to 20 fish; an unknown type logs a warning and sends nothing.
            if (nFishType == 10 || nFishType == 48)
            {
                nHitCount = UnityEngine.Random.Range(4, 7);
            }
            else if (nFishType == 30 || nFishType == 32 || 
                nFishType == 33 || nFishType == 34)
            {
                nHitCount = UnityEngine.Random.Range(8, 13);
            }
            else if (nFishType == 31)
            {
                nHitCount = UnityEngine.Random.Range(15, 21);
            }
            else
            {
                Debuger.LogWarning("bomb fish type=" + nFishType + " is unknown");
                return;
            }
            // This random draw covers the whole map, so it can include the bomb fish itself,
            // unlike the two branches above.
            bombFishs = getRandomFish(nHitCount);
        }
        SendHitBomb(uid, bombFishId, bombFishs);
    }

    /// <summary>
    /// An empty list sends nothing, which happens when no other fish of the paired type is on the
    /// map.
    /// </summary>
    void SendHitBomb(int uid, int bombID, List<int> fishsID)
    {
        if(fishsID.Count < 1)
        {
            return;
        }
        string message = "{\"type\":\"fish\", \"tag\":\"catchsweep\", \"body\":["+
            uid + "," + bombID + ",[";
        for (int i = 0; i < fishsID.Count; i++)
        {
            message += fishsID[i];
            if(i != fishsID.Count - 1)
            {
                message += ",";
            }
        }

        message += "]]}";

        SendPackage(message);
    }

    void SendCrazy(int uid, int _bulletType)
    {
        SendPackage("{\"type\":\"fish\", \"tag\":\"crazy\", \"body\":["+
            uid + "," + _bulletType + "]}");
    }

    /// <summary>
    /// Same layout as SendHitBomb but tagged crazyhit with the crazy id second; unlike SendHitBomb
    /// it also sends an empty fish list.
    /// </summary>
    void SendCrazyHit(int uid, int _crazyid, List<int> fishsID)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"crazyhit\", \"body\":[" +
           uid + "," + _crazyid + ",[";
        for (int i = 0; i < fishsID.Count; i++)
        {
            message += fishsID[i];
            if (i != fishsID.Count - 1)
            {
                message += ",";
            }
        }

        message += "]]}";

        SendPackage(message);
    }

    #endregion
    void Update()
    {
        // shootTime is static, so every BYClient instance shares one timer; once at least 0.5 s
        // has built up it resets to zero and one volley is fired.
        shootTime += Time.deltaTime;
        if(shootTime < 0.5f)
        {
            return;
        }
        // Cannon type 0 is used both to read crazy energy and in the crazy and fire messages.
        int nCannonType = 0;
        shootTime = 0;
  
        Dictionary<int, BYServer.PlayerInfo>.Enumerator enumerator = byServer.playersInfo.GetEnumerator();
        while(enumerator.MoveNext())
        {
            BYServer.PlayerInfo player = enumerator.Current.Value;
            BYServer.PlayerInfo.CannonCrazy crazyInfo = player.getCrazyInfo(nCannonType);
            // A full energy bar sends the crazy request before the shot, so both go out in the
            // same tick.
            if(crazyInfo.nowEnergy >= crazyInfo.needEnergy)
            {
                SendCrazy(player.nUID, nCannonType);
            }
            SendFire(player.nUID, player.nCannonLevel, nCannonType);
        }
    }
}
