// The fishing game offline (issue 3, jobs 1-5 and 16): from the start, through the game's own
// in-client servers (BYWebServer, BYRoomServer, BYServer), with clicks as NGUI delivers them.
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

    static void NoErrors()
    {
        Assert.True(Play.Errors.Count == 0, string.Join("\n", Play.Errors));
    }
}
