// The Sichuan mahjong table and its slot game (issue 7): the mahjong app (built with a mahjong game
// entity, not for PC) from its start, online against the server stand-ins: login, the lobby's
// island, the room, the desk hall's quick seat, the loading scene, the table, whose other three
// seats the server plays. The tests set the next wall (SocketMahjong.NextWall) so a round goes as
// they need, and click like a person.
using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

public class MahjongTests
{
    // A hand with no tong, nothing to claim and no win near.
    static readonly int[] Scattered = { 21, 23, 25, 27, 29, 22, 31, 33, 35, 37, 39, 32, 34, 36 };

    // The wall: the player's 14 tiles (the player deals), the others' 39 (tong tiles, then what is
    // left), then the draws in turn: the three others' (each discarded at once) and the player's.
    static List<int> Wall(int[] hand, params int[] draws)
    {
        var used = hand.Concat(draws).ToList();
        var others = new List<int>();
        foreach (int tile in Enumerable.Range(11, 29).Where(t => t % 10 != 0))
            for (int n = used.Count(t => t == tile); n < 4 && others.Count < 39; n++) others.Add(tile);
        return hand.Concat(others).Concat(draws).ToList();
    }

    // From the mahjong app's start to its table (game 1082 unless another entity is given).
    static BoardControl ToTable(List<int> wall, string entity = "GameEntitySCMJDD", string table = "Game_xzdd")
    {
        Servers.Program.StartAll();
        Store.Reset();
        SocketMahjong.NextWall = wall;
        // A new start of the app: the tiles it loaded in an earlier test went with that test's objects.
        PAIAllLoad.isLoaded = false;
        typeof(PAIAllLoad).GetField("onlyOne", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        Play.Boot("platform=PlatformIndependent", "PlatformGameDefine.game=" + entity, "GlobalSCMJ.IsPcPlatform=false");
        Play.Until(() => false, 2);
        UI_Login login = Object.FindObjectOfType<UI_Login>();
        login.kUsername.value = "player1";
        login.kPassword.value = "123456";
        Play.Click(login.button_login);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Input.SetMousePosition(new Vector3(640, 369, 0));
        Play.Click(Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        GameObject rooms = null;
        Assert.True(Play.Until(() => (rooms = GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom")) != null && rooms.transform.childCount > 0, 300));
        Play.Click(rooms.transform.GetChild(0).gameObject);
        Assert.True(Play.Scene("FKBY_Desks"));
        Play.Until(() => false, 30);
        Play.Click(Object.FindObjectOfType<FKBY_Desks>().kQuickPlayButton);
        Assert.True(Play.Scene(table), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ": " + string.Join("; ", Play.Errors));
        Assert.True(Play.Until(() => BoardControl.Instance.users != null && BoardControl.Instance.users.All(u => u != null), 600));
        return BoardControl.Instance;
    }

    // Ready, the deal, and the lacking suit the table suggests.
    static void Deal()
    {
        Play.Click(StartControl.Instance.startButton);
        Assert.True(Play.Until(() => GameObject.Find("UI Root/DingQue") != null, 1200));
        int suit = BoardControl.players[0].sDingQue.nCardType;
        Play.Click(GameObject.Find("UI Root/DingQue/" + (suit == 3 ? "wan" : suit == 2 ? "tiao" : "tong")));
        Assert.True(Play.Until(() => BoardControl.players.All(p => p.sDingQue.bRecv), 300));
    }

    static List<int> Hand()
    {
        return playerControl.instance.standCards.Select(c => c.Card).ToList();
    }

    // Waits until the player may discard.
    static bool MyTurn()
    {
        return Play.Until(() => UIManager.instance.getPoint() == 0 && !UIManager.instance.shielding
            && playerControl.instance.standCards.Count % 3 == 2, 1200);
    }

    // Two clicks on a tile of the hand play it.
    static void Discard(int tile)
    {
        Play.Until(() => false, 2);
        GameObject go = playerControl.instance.standCards.Last(c => c.Card == tile).gameObject;
        Play.Click(go);
        Play.Until(() => false, 2);
        Play.Click(go);
        Play.Until(() => false, 2);
    }

    static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void LoadingSceneLoadsTheTilesAndOpensTheTableOfTheGame()
    {
        ToTable(Wall(Scattered), "GameEntitySCMJ", "Game_xlch");
        Assert.Equal("1081", PlatformGameDefine.game.GameID);
        Assert.True(PAIAllLoad.isLoaded);
        foreach (int tile in new[] { 11, 19, 21, 29, 31, 39 })
            Assert.NotNull(((GameObject)PAIAllLoad.Instance.PAIALLList[tile]).GetComponent<changeM>());
        Assert.NotNull(PAIAllLoad.Instance.player0_PAI.GetComponent<newMa>());
        Assert.NotNull(PAIAllLoad.Instance.handlv.GetComponent<handController>());
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SeatsReadyDealAndTheLackingSuit()
    {
        BoardControl board = ToTable(Wall(Scattered));
        HeadControl head = HeadControl.instance;
        Assert.Equal("Player One", head.names[0].GetComponent<UILabel>().text);
        Assert.Equal("机器人1", head.names[1].GetComponent<UILabel>().text);
        Assert.Equal("5万", head.money[0].GetComponent<UILabel>().text);
        Assert.Equal("ready", head.gameReady[2].GetComponent<UISprite>().spriteName);
        Assert.Equal("waited", head.gameReady[0].GetComponent<UISprite>().spriteName);

        Play.Click(StartControl.Instance.startButton);
        Assert.Equal("ready", head.gameReady[0].GetComponent<UISprite>().spriteName);
        Assert.True(Play.Until(() => board.gameRunning, 300));
        Assert.True(Play.Until(() => GameObject.Find("UI Root/DingQue") != null, 1200));
        Assert.Equal(Scattered.OrderBy(t => t), Hand().OrderBy(t => t));
        Assert.Equal("54", Label("yupai"));
        // The suggested lacking suit is the one the hand has fewest of: tong.
        Assert.Equal(1, BoardControl.players[0].sDingQue.nCardType);
        Play.Click(GameObject.Find("UI Root/DingQue/tong"));
        Assert.True(Play.Until(() => BoardControl.players.All(p => p.sDingQue.bRecv), 300));
        Assert.Equal("tong", head.que[0].GetComponent<UISprite>().spriteName);
        Assert.Equal("tiao", head.que[1].GetComponent<UISprite>().spriteName);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void DrawAndDiscardAndTheWallsCount()
    {
        int[] hand = { 11, 21, 23, 25, 27, 29, 22, 31, 33, 35, 37, 39, 32, 34 };
        BoardControl board = ToTable(Wall(hand, 24, 26, 28, 38));
        Deal();
        Assert.True(MyTurn());
        // A tile of another suit while the lacking suit's 11 is still in the hand stays there.
        Discard(21);
        Assert.Equal(14, Hand().Count);
        Assert.NotNull(GameObject.Find("tishi_QUE(Clone)"));
        Discard(11);
        Assert.True(MyTurn());
        Assert.Equal(new[] { 11 }, mainViewControl.Instance.outedCards[0].Select(c => int.Parse(c.name)));
        Assert.Equal(new[] { 24 }, mainViewControl.Instance.outedCards[1].Select(c => int.Parse(c.name)));
        Assert.Equal(new[] { 28 }, mainViewControl.Instance.outedCards[3].Select(c => int.Parse(c.name)));
        Assert.Equal(38, Hand().Last());
        Assert.Equal(51, UIManager.instance.cardLeft);
        Assert.Equal("51", Label("yupai"));
        Assert.Empty(Play.Errors);
    }
}
