/*
 * Simulates the room side of the fishing game locally: static state holds per-room totals
 * (RoomData), per-desk totals and seats (DeskData) and per-fish-type records, loaded from and
 * saved to record.txt under StreamingAssets. initRoom reads the reward table and the record file,
 * then picks the current room from SocketConnectInfo's room id; randomRoom also seats the player
 * at a random desk. An instance acts as a local socket: Start queues a seat list for its listener,
 * SendMessage queues incoming text, and Update delivers replies and answers sit requests with
 * on_sitdown. Records are saved in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using Altelix.Debuger;

public class BYRoomServer : MonoBehaviour
{
    /// <summary>
    /// Chooses which sub-total BetIn and BetOut grow besides the overall totals; None grows only
    /// the overall totals.
    /// </summary>
    public enum BetInType
    {
        None,
        Fish,
        Special,
        Crazy,
    }
    /// <summary>
    /// Per-fish-type tally kept in RoomData.fishDieRecordInfo, created zeroed by getFishDieRecord
    /// and saved as [type, betIn, dieCount, betOut] without the name.
    /// </summary>
    public class FishDieRecord
    {
        public string szFishName;
        public int nFishType;
        public int nBetIn;
        public int nDieCount;
        public int nBetOut;
        public FishDieRecord(int fishType, string fishName)
        {
            this.szFishName = fishName;
            this.nFishType = fishType;
            this.nBetIn = 0;
            this.nDieCount = 0;
            this.nBetOut = 0;
        }
    }
    /// <summary>
    /// Totals and seats for one desk: position is a 4-bit mask with bit i set when seat i is taken,
    /// and selfPosition is the player's seat or -1 before one is chosen.
    /// </summary>
    public class DeskData
    {
        public int deskid;
        public float reward;
        public long nBetin;//投定数
        public long nBetout;//中奖数
        public int position;
        public int selfPosition;

        public DeskData(int deskId)
        {
            this.deskid = deskId;
            reward = 0;
            nBetin = 0;
            nBetout = 0;
            selfPosition = -1;

            position = 0;
            // Each seat is taken with probability 2/3, since Range(0, 3) returns 0, 1 or 2 and
            // only 0 leaves it empty. Example: draws 1, 0, 2, 1 set bits 0, 2 and 3, so position
            // is 13.
            for (int i = 0; i < 4; i++)
            {
                if (UnityEngine.Random.Range(0, 3) > 0)
                {
                    position += (1 << i);
                }
            }
        }
    }

    /// <summary>
    /// BetIn and BetOut add to both the room and currentDesk, so setDesks must have chosen a desk
    /// before any bet is recorded.
    /// </summary>
    public class RoomData
    {
        public int roomId;
        public long nBetin;//投定数
        public long nBetout;//中奖数
        public long nFishBetIn;//投定数
        public long nFishBetOut;//中奖数
        public long nSpecialBetIn;
        public long nSpecialBetOut;
        public long nCrazyBetIn;
        public long nCrazyCount;

        public Dictionary<int, BYRoomServer.DeskData> deskData;
        public List<BYRoomServer.FishDieRecord> fishDieRecordInfo;
        public BYRoomServer.DeskData currentDesk;

        public RoomData(int roomid)
        {
            this.roomId = roomid;
            nBetin = 0;
            nBetout = 0;
            nFishBetIn = 0;
            nFishBetOut = 0;
            nSpecialBetIn = 0;
            nSpecialBetOut = 0;
            nCrazyBetIn = 0;
            nCrazyCount = 0;

            this.deskData = new Dictionary<int, BYRoomServer.DeskData>();
            this.fishDieRecordInfo = new List<BYRoomServer.FishDieRecord>();
        }

        /// <summary>
        /// Linear search by type; a type seen for the first time gets a new zeroed record named
        /// from FishDefine, so a lookup also registers the type.
        /// </summary>
        public BYRoomServer.FishDieRecord getFishDieRecord(int nFishType)
        {
            for (int i = 0; i < fishDieRecordInfo.Count; i++)
            {
                if (fishDieRecordInfo[i].nFishType == nFishType)
                {
                    return fishDieRecordInfo[i];
                }
            }
            FishInfo info = FishDefine.getFishInfo(nFishType);
            BYRoomServer.FishDieRecord record = new BYRoomServer.FishDieRecord(nFishType, info.name);
            fishDieRecordInfo.Add(record);
            return record;
        }

        /// <summary>
        /// The first request for an id creates the desk with random seat occupancy and zero totals.
        /// </summary>
        public BYRoomServer.DeskData getDesks(int nDeskID)
        {
            BYRoomServer.DeskData deskData;
            if (!this.deskData.TryGetValue(nDeskID, out deskData))
            {
                deskData = new BYRoomServer.DeskData(nDeskID);
                this.deskData.Add(nDeskID, deskData);
            }
            return deskData;
        }

        /// <summary>
        /// Besides returning the desk, makes it currentDesk, the desk that BetIn, BetOut, getReward
        /// and getDeskID act on.
        /// </summary>
        public BYRoomServer.DeskData setDesks(int nDeskID)
        {
            this.currentDesk = getDesks(nDeskID);
            return this.currentDesk;
        }

        /// <summary>
        /// Every call grows the room and current desk totals; the type only decides which sub-total
        /// also grows.
        /// </summary>
        public void BetIn(int score, BYRoomServer.BetInType betInType)
        {
            this.nBetin += score;
            this.currentDesk.nBetin += score;
            if(betInType == BYRoomServer.BetInType.Fish)
            {
                this.nFishBetIn += score;
            }
            else if(betInType == BYRoomServer.BetInType.Special)
            {
                this.nSpecialBetIn += score;
            }
            else if(betInType == BYRoomServer.BetInType.Crazy)
            {
                this.nCrazyBetIn += score;
            }
        }

        /// <summary>
        /// Only Special and Fish have payout sub-totals; Crazy and None payouts count just in the
        /// room and desk totals.
        /// </summary>
        public void BetOut(int score, BYRoomServer.BetInType betInType)
        {
            this.nBetout += score;
            this.currentDesk.nBetout += score;
            if(betInType == BYRoomServer.BetInType.Special)
            {
                this.nSpecialBetOut += score;
            }
            else if(betInType == BYRoomServer.BetInType.Fish)
            {
                this.nFishBetOut += score;
            }
        }
    }
    /// <summary>
    /// Player's desk, 1 to 30; set by randomRoom and ProcessSit and read by getDeskPosition.
    /// </summary>
    static int sitDeskId = 0;

    /// <summary>
    /// Shared by every instance; loadRecord replaces it wholesale and getRoom adds rooms that are
    /// missing.
    /// </summary>
    public static Dictionary<int, RoomData> mapRoomData;
    /// <summary>
    /// Set by initRoom; the static bet, desk and reward accessors all act on it and need initRoom
    /// to have run.
    /// </summary>
    static RoomData currentRoom;
    /// <summary>
    /// Row i of Reward.csv becomes entry i, indexed by the ratioId getRoom derives from a room id.
    /// </summary>
    static List<float> rewardMap;

    #region socket数据存取
    List<string> sendMessageList = new List<string>();
    public SocketListener socketListener;

    List<string> receiveMessageList = new List<string>();
    #endregion
    /// <summary>
    /// The reward table loads first because getRoom reads rewardMap when it creates a room absent
    /// from the record file; a room id that fails to parse becomes room 0.
    /// </summary>
    static void initRoom()
    {
        loadReward();
        loadRecord();
        int nRoomId = 0;
        int.TryParse(SocketConnectInfo.Instance.roomId, out nRoomId);
        currentRoom = getRoom(nRoomId);
    }
    /// <summary>
    /// Range(1, 31) gives desks 1 to 30; the seat is chosen later by getDeskPosition or ProcessSit.
    /// </summary>
    public static void randomRoom()
    {
        initRoom();
        sitDeskId = UnityEngine.Random.Range(1, 31);
        DeskData myDesk = currentRoom.setDesks(sitDeskId);
    }
    static void loadReward()
    {
        CSVReader reader = new CSVReader("Numerical/Reward.csv", false);
        int nCount = reader.getRowCount();
        rewardMap = new List<float>();
        for (int i = 0; i < nCount; i++)
        {
            string szCnmment = reader.getString(i, 0);
            // Only column 2 of each row is kept.
            float reward = reader.getFloat(i, 2);
            rewardMap.Add(reward);
        }
    }
    /// <summary>
    /// Rebuilds the map from the file each time, dropping totals held only in memory. Room and desk
    /// totals are read back as long, matching the fields they were written from.
    /// </summary>
    public static void loadRecord()
    {
        mapRoomData = new Dictionary<int, RoomData>();
        // With no file the map stays empty and getRoom later builds each room with its default
        // desks.
        if (!File.Exists(Application.streamingAssetsPath + "/record.txt"))
        {
            return;
        }
        string szText = System.IO.File.ReadAllText(Application.streamingAssetsPath + "/record.txt");
        JSONObject jsdata = new JSONObject(szText);
        // Text that does not parse to a JSON list also leaves the map empty.
        if (jsdata.list == null)
        {
            return;
        }
        for (int i = 0; i < jsdata.Count; i++)
        {
            JSONObject jsRoom = jsdata[i];
            int roomid = (int)jsRoom["roomid"].n;
            long betin = jsRoom["betin"].i;
            long betout = jsRoom["betout"].i;
            long fishbetin = jsRoom["fishbetin"].i;
            long fishbetout = jsRoom["fishbetout"].i;
            long specialbetin = jsRoom["specialbetin"].i;
            long specialbetout = jsRoom["specialbetout"].i;
            long crazybetin = jsRoom["crazybetin"].i;
            long crazycount = jsRoom["crazycount"].i;

            RoomData roomData = new RoomData(roomid);
            roomData.nBetin = betin;
            roomData.nBetout = betout;
            roomData.nFishBetIn = fishbetin;
            roomData.nFishBetOut = fishbetout;
            roomData.nSpecialBetIn = specialbetin;
            roomData.nSpecialBetOut = specialbetout;
            roomData.nCrazyBetIn = crazybetin;
            roomData.nCrazyCount = crazycount;
            roomData.deskData = new Dictionary<int, DeskData>();
            roomData.fishDieRecordInfo = new List<FishDieRecord>();
            // A room read from the file holds only the desks it lists; desks added later by
            // getDesks start with reward 0, not the table value.
            mapRoomData.Add(roomid, roomData);
            JSONObject JsDesks = jsRoom["Desks"];
            if (JsDesks.list != null)
            {
                for (int j = 0; j < JsDesks.Count; j++)
                {
                    JSONObject JsDesk = JsDesks[j];
                    int deskid = (int)JsDesk[0].n;
                    float reward = JsDesk[1].f;
                    long deskbetin = JsDesk[2].i;
                    long deskbetout = JsDesk[3].i;

                    // Seats are not saved, so getDesks gives each loaded desk fresh random
                    // occupancy; only reward and totals come from the file.
                    DeskData deskData = roomData.getDesks(deskid);
                    deskData.reward = reward;
                    deskData.nBetin = deskbetin;
                    deskData.nBetout = deskbetout;
                }
            }
            JSONObject JsFishdie = jsRoom["fish"];
            if (JsFishdie.list != null)
            {
                for (int j = 0; j < JsFishdie.Count; j++)
                {
                    JSONObject JsFish = JsFishdie[j];
                    int fishType = (int)JsFish[0].n;
                    int recordBetIn = (int)JsFish[1].n;
                    int dieCount = (int)JsFish[2].n;
                    int recordBetOut = (int)JsFish[3].n;

                    FishDieRecord FishDieRecord = roomData.getFishDieRecord(fishType);
                    FishDieRecord.nBetIn = recordBetIn;
                    FishDieRecord.nDieCount = dieCount;
                    FishDieRecord.nBetOut = recordBetOut;
                }
            }
        }
    }
    /// <summary>
    /// Writes the layout loadRecord reads: one object per room with named totals, Desks as [id,
    /// reward, betIn, betOut] and fish as [type, betIn, dieCount, betOut]; seat occupancy and fish
    /// names are not written. Nothing is written when no room has been loaded or created.
    /// </summary>
    public static void saveRecord()
    {
        if (mapRoomData == null)
        {
            return;
        }
        JSONObject jsdata = new JSONObject();
        Dictionary<int, RoomData>.Enumerator enumerator = mapRoomData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            RoomData roomData = enumerator.Current.Value;
            JSONObject jsRoom = new JSONObject();
            JSONObject jsDesk = new JSONObject(JSONObject.Type.ARRAY);
            JSONObject jsFish = new JSONObject(JSONObject.Type.ARRAY);
            jsdata.Add(jsRoom);
            jsRoom.AddField("roomid", roomData.roomId);
            jsRoom.AddField("betin", roomData.nBetin);
            jsRoom.AddField("betout", roomData.nBetout);
            jsRoom.AddField("fishbetin", roomData.nFishBetIn);
            jsRoom.AddField("fishbetout", roomData.nFishBetOut);
            jsRoom.AddField("specialbetin", roomData.nSpecialBetIn);
            jsRoom.AddField("specialbetout", roomData.nSpecialBetOut);
            jsRoom.AddField("crazybetin", roomData.nCrazyBetIn);
            jsRoom.AddField("crazycount", roomData.nCrazyCount);
            jsRoom.AddField("Desks", jsDesk);

            jsRoom.AddField("fish", jsFish);
            Dictionary<int, DeskData>.Enumerator Deskenumerator = roomData.deskData.GetEnumerator();
            while (Deskenumerator.MoveNext())
            {
                JSONObject jsInfo = new JSONObject(JSONObject.Type.ARRAY);
                DeskData deskData = Deskenumerator.Current.Value;
                jsInfo.Add(deskData.deskid);
                jsInfo.Add(deskData.reward);
                jsInfo.Add(deskData.nBetin);
                jsInfo.Add(deskData.nBetout);
                jsDesk.Add(jsInfo);
            }
            for (int k = 0; k < roomData.fishDieRecordInfo.Count; k++)
            {
                JSONObject jsInfo = new JSONObject(JSONObject.Type.ARRAY);
                FishDieRecord FishDieRecord = roomData.fishDieRecordInfo[k];
                jsInfo.Add(FishDieRecord.nFishType);
                jsInfo.Add(FishDieRecord.nBetIn);
                jsInfo.Add(FishDieRecord.nDieCount);
                jsInfo.Add(FishDieRecord.nBetOut);
                jsFish.Add(jsInfo);
            }
        }
        File.WriteAllText(Application.streamingAssetsPath + "/record.txt", jsdata.ToString());
    }
    public static FishDieRecord getFishDieRecord(int nFishType)
    {
        return currentRoom.getFishDieRecord(nFishType);
    }

    /// <summary>
    /// Returns a packed value: bits 0 to 3 are seat occupancy and bit 4 + selfPosition marks the
    /// player's seat, whose own bit is set too. Example: position 5 with selfPosition 1 becomes 7,
    /// then adds 1 &lt;&lt; 5 = 32, returning 39.
    /// </summary>
    public static int getDeskPosition()
    {
        DeskData desk = currentRoom.getDesks(sitDeskId);
        if (desk.selfPosition == -1)
        {
            desk.selfPosition = UnityEngine.Random.Range(0, 4);
        }
        if ((desk.position & (1 << desk.selfPosition)) == 0)
        {
            desk.position += 1 << (desk.selfPosition & 0x1f);
        }
        int position = (1 << (desk.selfPosition + 4)) + desk.position;
        return position;
    }

    public static void betIn(int score, BetInType betInType)
    {
        currentRoom.BetIn(score, betInType);
    }

    public static void betOut(int score, BetInType betInType)
    {
        currentRoom.BetOut(score, betInType);
    }

    public static void increaseCrazyCount()
    {
        currentRoom.nCrazyCount++;
    }
    /// <summary>
    /// Reward of the current desk, taken from rewardMap when the room was created or from the
    /// record file.
    /// </summary>
    public static float getReward()
    {
        return currentRoom.currentDesk.reward;
    }
    public static RoomData getCurrentRoom()
    {
        return currentRoom;
    }
    public static int getDeskID()
    {
        return currentRoom.currentDesk.deskid;
    }
    /// <summary>
    /// Creates mapRoomData if nothing has loaded it yet. A new room gets desks 1 to 30, each with
    /// reward rewardMap[ratioId]; ids outside the list fall back to ratioId 5, the row room 1 uses,
    /// so rewardMap needs at least ratioId + 1 rows. Example: room 1000 uses row 2.
    /// </summary>
    public static RoomData getRoom(int roomId)
    {
        if (mapRoomData == null)
        {
            mapRoomData = new Dictionary<int, RoomData>();
        }
        RoomData roomData;
        if (!mapRoomData.TryGetValue(roomId, out roomData))
        {
            int ratioId = 5;
            if (roomId == 100000)
            {
                ratioId = 0;
            }
            else if (roomId == 10000)
            {
                ratioId = 1;
            }
            else if (roomId == 1000)
            {
                ratioId = 2;
            }
            else if (roomId == 100)
            {
                ratioId = 3;
            }
            else if (roomId == 10)
            {
                ratioId = 4;
            }
            else if (roomId == 1)
            {
                ratioId = 5;
            }
            else if (roomId == 0)
            {
                ratioId = 6;
            }
            roomData = new RoomData(roomId);
            mapRoomData.Add(roomId, roomData);
            for (int i = 1; i <= 30; i++)
            {
                DeskData deskData = roomData.getDesks(i);
                deskData.reward = rewardMap[ratioId];
            }
        }
        
        return roomData;
    }

    #region MonoBehaviour
    void Start()
    {
        // Queues the seat list as the first reply; Update delivers it once socketListener has been
        // set.
        initRoom();
        PushMessage(getRoomData().ToString());
    }
    void OnDestroy()
    {
        // Room, desk and fish totals reach record.txt when this component is destroyed.
        saveRecord();
    }

    /// <summary>
    /// Each desk entry is [id, true, four seats, false]; an occupied seat is [0, random 1 to 17]
    /// and an empty one is null (the desk hall takes any array for a taken seat).
    /// </summary>
    public JSONObject getRoomData()
    {
        JSONObject jsdata = new JSONObject();
        jsdata.AddField("type", "seatmatch");
        jsdata.AddField("tag", "seatlist");
        JSONObject seatdata = new JSONObject(JSONObject.Type.ARRAY);
        jsdata.AddField("body", seatdata);
        JSONObject jsranks = new JSONObject();
        JSONObject jsdesks = new JSONObject();
        seatdata.AddField("ranks", jsranks);//名人榜暂时不用
        seatdata.AddField("desks", jsdesks);//位子信息
        // Only desks already in the current room are listed, in dictionary enumeration order, with
        // seat bits read from position on each call.
        Dictionary<int, DeskData>.Enumerator enumerator = currentRoom.deskData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            JSONObject jsdesk = new JSONObject();
            DeskData desVal = enumerator.Current.Value;
            jsdesk.Add(desVal.deskid);//座位号
            jsdesk.Add(true);
            JSONObject jsdeskpower = new JSONObject(JSONObject.Type.ARRAY);//座位信息，数组长度为4
            for (int i = 0; i < 4; i++)
            {
                JSONObject jsPosition = (desVal.position & (1 << i)) != 0 ? new JSONObject(JSONObject.Type.ARRAY) : new JSONObject();
                if ((desVal.position & (1 << i)) != 0)
                {
                    jsPosition.Add(0);
                    jsPosition.Add(UnityEngine.Random.Range(1, 18));
                }
                jsdeskpower.Add(jsPosition);
            }
            jsdesk.Add(jsdeskpower);
            jsdesk.Add(false);
            jsdesks.Add(jsdesk);
        }
        return jsdata;
    }
    #endregion

    #region Socket交互
    /// <summary>
    /// Outgoing queue toward the listener, drained in Update.
    /// </summary>
    private void PushMessage(string message)
    {
        sendMessageList.Add(message);
    }
    /// <summary>
    /// Named from the listener's side: text given here is incoming to this object and waits in
    /// receiveMessageList for ProcessReceiveMessage.
    /// </summary>
    public void SendMessage(string message)
    {
        receiveMessageList.Add(message);
    }
    // Update is called once per frame

    void Update()
    {
        // Replies go out before incoming messages are handled, so an on_sitdown pushed while
        // handling waits for the next frame; without a listener, replies stay queued while
        // incoming messages are still processed.
        while (socketListener != null && sendMessageList.Count > 0)
        {
            string message = sendMessageList[0];
            sendMessageList.RemoveAt(0);
            if (message != null)
            {
                socketListener.SocketReceiveMessage(message);
            }
        }
        while (receiveMessageList.Count > 0)
        {
            string message = receiveMessageList[0];
            receiveMessageList.RemoveAt(0);
            if (message != null)
            {
                ProcessReceiveMessage(message);
            }
        }
    }

    void ProcessReceiveMessage(string message)
    {
        JSONObject jsonObj = new JSONObject(message);
        string type = jsonObj["type"].str;
        string tag = jsonObj["tag"].str;
        // Only seatmatch/sit is acted on; every other message is dropped.
        if (type == "seatmatch" && tag == "sit")
        {
            ProcessSit(jsonObj);
        }
    }

    /// <summary>
    /// Body is [deskId, seat]; seat -1 picks both desk (1 to 30) and seat (0 to 3) at random. The
    /// desk becomes current, the seat is marked taken and stored as the player's, and an on_sitdown
    /// reply [deskId, userId, random 1 to 17, seat] is queued.
    /// </summary>
    void ProcessSit(JSONObject message)
    {
        JSONObject body = message["body"];
        int deskID = (int)body[0].n;
        int sitPosition = (int)body[1].n;
        if (sitPosition == -1)
        {
            deskID = UnityEngine.Random.Range(1, 31);
            sitPosition = UnityEngine.Random.Range(0, 4);
        }
        sitDeskId = deskID;
        DeskData desk = currentRoom.setDesks(deskID);
        if ((desk.position & (1 << sitPosition)) == 0)
        {
            desk.position += 1 << (sitPosition & 0x1f);
        }
        desk.selfPosition = sitPosition;

        JSONObject jsdata = new JSONObject();
        JSONObject seatdata = new JSONObject();
        jsdata.AddField("type", "seatmatch");
        jsdata.AddField("tag", "on_sitdown");
        jsdata.AddField("body", seatdata);
        seatdata.Add(deskID);//座位号
        int value = 0;
        // A uid that fails to parse is sent as 0.
        int.TryParse(ZentezaUser.Instance.uid, out value);
        seatdata.Add(value);//玩家userid
        seatdata.Add(UnityEngine.Random.Range(1, 18));
        seatdata.Add(sitPosition);
        PushMessage(jsdata.ToString());
    }
    #endregion
}
