/*
 * Lists the rooms of the current theme and lets the player join one. Each enable caches the
 * container and template, loads rooms from BYWebServer in client mode or over HTTP otherwise,
 * clears old entries and clones one entry per room. Each entry is named by its index into mRooms,
 * which a click parses back to connect and load the desk scene; the quick button picks a room
 * itself and starts the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomsList : MonoBehaviour
{
    private Transform vRoom;				// All rooms list parent

    /// <summary>
    /// Rooms behind the shown entries; an entry named "2" stands for mRooms[2]. The client branch
    /// of quick entry refills it too.
    /// </summary>
    private List<GameRoom> mRooms;
    private GameObject roomInfoPrefab;

    /// <summary>
    /// Start runs after the first OnEnable has already called init, so this mainly wires the quick
    /// and close buttons once.
    /// </summary>
    void Start()
    {
        init();
        UIEventListener.Get(transform.FindChild("Button_quick").gameObject).onClick = OnClickQuick;
        UIEventListener.Get(transform.FindChild("Button_close").gameObject).onClick = ButtonCloseHandle;
    }
    void OnEnable()
    {
        UILabel title = transform.FindChild("left/title").GetComponent<UILabel>();
        title.text = Global.gunSpriteNmae;

        init();
        StartCoroutine(DoLoadRooms());
        
        // StartCoroutine returns at the coroutine's first yield, and both branches yield before
        // LoadRoomsInfo, so old entries are cleared before new ones are added.
        ZentezaTools.ClearChildren(vRoom);
    }

    private void init()
    {
        if (vRoom == null)
        {
            vRoom = transform.Find("Scroll View/vRoom");
        }
        if (roomInfoPrefab == null)
        {
            roomInfoPrefab = transform.Find("Scroll View/roomInfo").gameObject;
        }
    }

    IEnumerator DoLoadRooms()
    {
        if (Global.IsClient)
        {        

            int nRoomType = 1;
            // TryParse writes 0 to nRoomType when the theme index text does not parse.
            int.TryParse(Global.themeIndex.ToString(), out nRoomType);
            JSONObject resultObject = BYWebServer.getRoomInfo(nRoomType);
            // create rooms
            mRooms = new List<GameRoom>();
            foreach (JSONObject roomInfo in resultObject.list)
            {
                GameRoom room = new GameRoom(roomInfo.ToDictionary());
                mRooms.Add(room);
            }

            yield return null;
            
            UIHelper.HideProgressHUD();

            LoadRoomsInfo();
        }
        else
        {
            UIHelper.ShowProgressHUD();

            System.Random ro = new System.Random();
            // The query fixes the money range to 20000-39999 and ends with a random double, so
            // each request URL differs, e.g. ...&maxv=39999&0.5381.
            string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + Global.themeIndex
                + "&minv=20000&maxv=39999&" + ro.NextDouble();
            if (Global.Test)
            {
                url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=1&minv=20000&maxv=39999&" + ro.NextDouble();
            }

            WWW www = HttpConnect.Instance.HttpRequest(url, null);
            yield return www;

            HttpResult result = HttpConnect.Instance.RoomListResult(www);

            UIHelper.HideProgressHUD();

            // On success resultObject holds the room list; otherwise it holds the message text,
            // and no entries are built.
            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                mRooms = result.resultObject as List<GameRoom>;
                LoadRoomsInfo();
            }
            else
            {
                UIHelper.ShowMessage(result.resultObject as string, 1f);
            }
        }

    }



    // 加载所有房间到游戏桌子中
    private void LoadRoomsInfo()
    {
        // Each clone is named by its index so a click can find its room; parenting then resetting
        // position and scale puts it in the grid at unit size before the grid lays it out.
        for (int i = 0; i < mRooms.Count; i++)
        {
            GameRoom _data = mRooms[i];
            Transform _trans = (Instantiate(roomInfoPrefab) as GameObject).transform;
            _trans.name = i.ToString();
            _trans.parent = vRoom;
            _trans.localPosition = Vector3.zero;
            _trans.localScale = Vector3.one;
            // The state text comes from the online count: up to 10 and 11-30 get their own texts,
            // 31-80 keeps the default, and above 80 gets a fourth text in red; the rest stay
            // green. E.g. 45 keeps the default, 95 turns red. int.Parse throws on a non-numeric
            // count.
            int _onlineNum = int.Parse(_data.onlineNum);
            string state = "流畅";
            Color clr = new Color(77f/255,229f/255,77f/255);
            if (_onlineNum <= 10)
            {
                state = "空闲";
            }
            else if (_onlineNum <= 30)
            {
                state = "正常";
            }
            else if (_onlineNum > 80)
            {
                state = "拥挤";
                clr =Color.red;
            }
            UILabel lblState = _trans.FindChild("state").GetComponent<UILabel>();  
            lblState.text = state ; 
            lblState.color = clr;

            _trans.FindChild("title").GetComponent<UILabel>().text = _data.title;
            _trans.FindChild("condition").GetComponent<UILabel>().text = _data.minMoney + "-" + _data.maxMoney;

            _trans.gameObject.SetActive(true);

            SpwanFishToRoom(i, _trans);            
            UIEventListener.Get(_trans.gameObject).onClick = OnClickRoomEntry;
        }

        vRoom.GetComponent<UIGrid>().repositionNow = true;
    }

    private void OnClickRoomEntry(GameObject roomEntry)
    {
        int index = 0;
        // The checks skip entry names that are not numbers or that point past the end of the
        // current mRooms.
        if (int.TryParse(roomEntry.name, out index) && index >= 0 && index < mRooms.Count)
        {
            
            SocketConnectInfo.Instance.Init(ZentezaUser.Instance, mRooms[index]);

            gameObject.SetActive(false);

            BYResourceManager.LoadLevel("FKBY_Desks");
        }
    }

    void OnClickQuick(GameObject go)
    {
        QuickEnter();
    }

    public void QuickEnter()
    {
        StartCoroutine(OnClickQuick());
    }

    /// <summary>
    /// Chooses a room without the list: a random one from a fresh BYWebServer read in client mode,
    /// otherwise the first HTTP room whose minimum the player's bag money reaches. It then sets up
    /// the connection and starts the game.
    /// </summary>
    IEnumerator OnClickQuick()
    {
        GameRoom selectedRoom = null;
        List<GameRoom> roomlist = null;

        if (Global.IsClient)
        {
            int nRoomType = 1;
            int.TryParse(Global.themeIndex.ToString(), out nRoomType);
            JSONObject resultObject = BYWebServer.getRoomInfo(nRoomType);
            // create rooms
            mRooms = new List<GameRoom>();
            foreach (JSONObject roomInfo in resultObject.list)
            {
                GameRoom room = new GameRoom(roomInfo.ToDictionary());
                mRooms.Add(room);
            }

            yield return null;

            // Random.Range with ints excludes the upper bound, so four rooms give an index of 0 to
            // 3.
            selectedRoom = mRooms[UnityEngine.Random.Range(0, mRooms.Count)];
            
        }else
        {
            UIHelper.ShowProgressHUD();

            System.Random ro = new System.Random();
            string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + Global.themeIndex
                + "&minv=20000&maxv=39999&" + ro.NextDouble();

            WWW www = HttpConnect.Instance.HttpRequest(url, null);

            yield return www;

            HttpResult result = HttpConnect.Instance.RoomListResult(www);

            if (result.resultType != HttpResult.ResultType.Sucess)
            {
                UIHelper.HideProgressHUD();
                UIHelper.ShowMessage(result.resultObject as string, 1f);
                yield break;
            }

            // The HTTP list goes to a local, so mRooms and the shown entries stay as they were.
            roomlist = result.resultObject as List<GameRoom>;

            long userMoney = long.Parse(ZentezaUser.Instance.bagMoney);

            // Rooms are checked in server order and only minMoney is compared: with 25000 in the
            // bag and minimums of 1000 then 20000, the 1000 room is taken.
            foreach (GameRoom room in roomlist)
            {
                if (userMoney >= long.Parse(room.minMoney))
                {
                    selectedRoom = room;
                    break;
                }
            }
        }

        if (selectedRoom != null)
        {
            selectedRoom.fixseat = false;

            SocketConnectInfo.Instance.Init(ZentezaUser.Instance, selectedRoom);

            if (!Global.IsClient)
            {
                SocketManager socketManager = SocketManager.Instance;
                yield return socketManager;
                socketManager.Connect(SocketConnectInfo.Instance, null, true);

                UIHelper.HideProgressHUD();
            }
            else
            {
                BYRoomServer.randomRoom();

            }

            // Deactivating this object halts its coroutines at their next yield; none follows, so
            // StartGame still runs.
            gameObject.SetActive(false);

            BYResourceManager.StartGame();
        }
        else
        {
            UIHelper.HideProgressHUD();
            // selectedRoom stays null only on the HTTP path, when no room's minimum is met.
            UIHelper.ShowMessage(GameConfig.@get("HallQuickPlayError"), 1f);
        }
    }


    /// <summary>
    /// Puts one fish model inside a room entry with a fixed pose and scale per index 0-5; the
    /// parameter is the entry's transform, not the vRoom field, and other indices get no fish.
    /// </summary>
    void SpwanFishToRoom(int index, Transform vRoom)
    {
        switch (index)
        {
            case 0:
                GameObject tnp = FishDefine.getFish(44).Spawn(vRoom);
                tnp.transform.localPosition = new Vector3(0, 50, 0);
                tnp.transform.localEulerAngles = new Vector3(0, -145, 0);
                tnp.transform.localScale = Vector3.one * 2000;
                break;
            case 1:
                tnp = FishDefine.getFish(46).Spawn(vRoom);
                tnp.transform.localPosition = new Vector3(-15, 30, 0);
                tnp.transform.localEulerAngles = new Vector3(0, -50, 0);
                tnp.transform.localScale = Vector3.one * 1500;
                break;
            case 2:
                tnp = FishDefine.getFish(8).Spawn(vRoom);
                tnp.transform.localPosition = new Vector3(0, 35, 0);
                tnp.transform.localEulerAngles = new Vector3(0, -130, 0);
                tnp.transform.localScale = Vector3.one * 800;
                break;
            case 3:
                tnp = FishDefine.getFish(10).Spawn(vRoom);
                tnp.transform.localPosition = new Vector3(0, 60, 0);
                tnp.transform.localEulerAngles = new Vector3(0, -140, 0);
                tnp.transform.localScale = Vector3.one * 1000;
                break;
            case 4:
                tnp = FishDefine.getFish(9).Spawn(vRoom);
                tnp.transform.localPosition = new Vector3(0, 50, 0);
                tnp.transform.localEulerAngles = new Vector3(0, -145, 0);
                tnp.transform.localScale = Vector3.one * 130;
                break;
            case 5:
                tnp = FishDefine.getFish(13).Spawn(vRoom);
                tnp.transform.localPosition = new Vector3(-15, 35, 0);
                tnp.transform.localEulerAngles = new Vector3(0, -145, 0);
                tnp.transform.localScale = Vector3.one * 100;
                break;

        }
    }

    void ButtonCloseHandle(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
