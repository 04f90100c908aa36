// The fishing game offline (login, lobby, islands, desk hall, the table's start and leaving): from
// the start, through the game's own in-client servers (BYWebServer, BYRoomServer, BYServer), with
// clicks as NGUI delivers them.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FishingOfflineTests
{
    [Fact]
    public void LoginFillsTheUserAndOpensTheLobby()
    {
        Play.Boot("platform=PlatformOffline");
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Login>().button_login);

        Assert.True(Play.Scene("FKBY_Select"));
        Assert.Equal("demo_player", ZentezaUser.Instance.nickname);
        Assert.Equal("227535", ZentezaUser.Instance.uid);
        NoErrors();
    }

    [Fact]
    public void IslandOpensTheRoomListAndARoomTheDeskHall()
    {
        Play.Boot("platform=PlatformOffline");
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Login>().button_login);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);

        // A tap on the island in the middle of the screen (room type 13, the practice rooms).
        Input.SetMousePosition(new Vector3(640, 369, 0));
        Play.Click(Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        Assert.True(Play.Until(() => Object.FindObjectOfType<RoomsList>() != null, 300));
        Transform rooms = GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom").transform;
        Play.Until(() => rooms.childCount > 0, 10);
        Assert.Equal(13, Global.themeIndex);
        Assert.Equal(1, rooms.childCount);

        Play.Click(rooms.GetChild(0).gameObject);
        Assert.True(Play.Scene("FKBY_Desks"));
        Assert.Equal("0", SocketConnectInfo.Instance.roomId);
        NoErrors();
    }

    [Fact]
    public void LobbyLogsOutAndQuickJoinsARoom()
    {
        Play.Boot("platform=PlatformOffline");
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Login>().button_login);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Select>().button[7]);
        Assert.True(Play.Scene("FKBY_Login"));
        Assert.True(string.IsNullOrEmpty(ZentezaUser.Instance.uid));

        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Login>().button_login);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Select>().button[6]);
        Assert.True(Play.Scene("Game"));
        // A random practice or special room: its id is its unit money, its desk one of 1..30.
        Assert.Contains(SocketConnectInfo.Instance.roomType, new[] { "13", "15", "16", "17", "18", "19" });
        Assert.InRange(BYRoomServer.getDeskID(), 1, 30);
        NoErrors();
    }

    [Fact]
    public void DeskHallListsTheSeatsAndSitsThePlayerDown()
    {
        ToDeskHall();
        FKBY_Desks desks = Object.FindObjectOfType<FKBY_Desks>();
        Assert.True(Play.Until(() => desks.mapDesk != null, 10));
        Assert.Equal(30, desks.mapDesk.Count);
        DeskSeatInfo[] seats = desks.mapDesk["7"].GetComponentsInChildren<DeskSeatInfo>();
        Assert.Equal(new[] { 0, 1, 2, 3 }, System.Array.ConvertAll(seats, seat => seat.seatId));
        Assert.All(seats, seat => Assert.Equal("7", seat.deskId));

        // The first hall's desks (1-12) are in view: a tap on a taken seat (its ipad shown) does
        // nothing, a tap on a free one sits the player at that desk and seat.
        DeskSeatInfo[] hall = System.Array.FindAll(Object.FindObjectsOfType<DeskSeatInfo>(), seat => int.Parse(seat.deskId) <= 12);
        DeskSeatInfo taken = System.Array.Find(hall, seat => seat.transform.Find("ipad").gameObject.activeSelf);
        DeskSeatInfo free = System.Array.Find(hall, seat => !seat.transform.Find("ipad").gameObject.activeSelf);
        Play.Tap(desks.mCamera.WorldToScreenPoint(taken.transform.position));
        Assert.False(Play.Scene("Game", 60));
        Play.Tap(desks.mCamera.WorldToScreenPoint(free.transform.position));
        Assert.True(Play.Scene("Game"));
        BYMaster master = Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Until(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey(ZentezaUser.Instance.uid), 600));
        Assert.Equal(int.Parse(free.deskId), BYRoomServer.getDeskID());
        Assert.Equal(free.seatId, master.playerSeatIndex[ZentezaUser.Instance.uid]);

        // Again from the start: the quick button sits the player at a desk and seat of the server's.
        ToDeskHall();
        desks = Object.FindObjectOfType<FKBY_Desks>();
        Assert.True(Play.Until(() => desks.mapDesk != null, 10));
        Play.Click(desks.kQuickPlayButton);
        Assert.True(Play.Scene("Game"));
        master = Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Until(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey(ZentezaUser.Instance.uid), 600));
        // The table seats the player where the desk hall sat them down.
        Assert.Equal(BYRoomServer.getCurrentRoom().currentDesk.selfPosition, master.playerSeatIndex[ZentezaUser.Instance.uid]);
    }

    [Fact]
    public void TableEntersSeatsCannonsMapAndMusicAndTakesComersAndLeavers()
    {
        BYMaster master = Play.ToTableOffline();
        Play.Errors.Clear();
        Player me = master.PlayerWithId(ZentezaUser.Instance.uid);
        Assert.True(me.gameObject.activeSelf);
        Assert.True(master.self.gameObject.activeSelf);
        Assert.Same(me, master.self.player);
        Assert.Equal(10000000f, master.mUnitMoney);
        Assert.Equal(10000000, me.Score);
        Assert.Equal(1000, master.self.current_bullet_mulriple_);
        foreach (string uid in master.playerSeatIndex.Keys)
            Assert.NotNull(master.PlayerWithId(uid).kCannon.gun);
        Assert.NotNull(GameObject.Find("map0" + Global.sceneIndex + "(Clone)"));
        Assert.Equal("theme" + Global.themeIndex, Global.go.GetComponent<AudioSource>().clip.name);
        Assert.True(Play.Until(() => master.FishList.Count > 0, 120));

        // The in-client server's own come and leave (nothing offline calls them).
        BYServer server = master.GetComponent<BYServer>();
        int seated = master.playerSeatIndex.Count;
        if (seated < 4)
        {
            Call(server, "comePlayer");
            Assert.True(Play.Until(() => master.playerSeatIndex.Count == seated + 1, 10));
        }
        string other = null;
        foreach (string uid in master.playerSeatIndex.Keys)
            if (uid != ZentezaUser.Instance.uid) other = uid;
        Call(server, "leavePlayer", int.Parse(other));
        Assert.True(Play.Until(() => !master.playerSeatIndex.ContainsKey(other), 10));
        Assert.Null(master.PlayerWithId(other));
        NoErrors();
    }

    [Fact]
    public void BackButtonLeavesTheTableForTheLobby()
    {
        BYMaster master = Play.ToTableOffline();
        UI_Match match = Object.FindObjectOfType<UI_Match>();
        Play.Click(match.button_back);
        Assert.True(match.panel_back.activeSelf);
        Play.Click(match.back.button_cancel);
        Play.Until(() => false, 60);
        Assert.False(match.panel_back.activeSelf);

        Play.Click(match.button_back);
        Play.Click(match.back.button_OK);
        Assert.True(Play.Scene("FKBY_Select"));
        Assert.Equal("dating", Global.go.GetComponent<AudioSource>().clip.name);

        // From the lobby the player goes on as the first time: the middle island opens its rooms.
        Play.Until(() => false, 2);
        Input.SetMousePosition(new Vector3(640, 369, 0));
        Play.Click(Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        Assert.True(Play.Until(() => GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/0") != null, 300));
    }

    // Offline from the start to the desk hall of the practice rooms (island 13, its only room).
    static void ToDeskHall()
    {
        Play.Boot("platform=PlatformOffline");
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Login>().button_login);
        Play.Scene("FKBY_Select");
        Play.Until(() => false, 2);
        Input.SetMousePosition(new Vector3(640, 369, 0));
        Play.Click(Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        Play.Until(() => GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/0") != null, 300);
        Play.Click(GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/0"));
        Assert.True(Play.Scene("FKBY_Desks"));
    }

    static void Call(object target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    static void NoErrors()
    {
        Assert.True(Play.Errors.Count == 0, string.Join("\n", Play.Errors));
    }
}
