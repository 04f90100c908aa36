// The Sichuan mahjong table and its slot game: the mahjong app (built with a mahjong game
// entity, not for PC) from its start, online against the server stand-ins: login, the lobby's
// island, the room, the desk hall's quick seat, the loading scene, the table, whose other three
// seats the server plays. The tests set the next wall (SocketMahjong.NextWall) so a round goes as
// they need, and click like a person.
using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

public class MahjongTests : System.IDisposable
{
    // The tables and views the app loads (the fishing ones too, which the mahjong app looks for in
    // its own folder and does not find) are kept in statics that outlive a test in this process:
    // they go back to what they were, as does the connection to the table (the socket outlives a
    // run).
    static readonly System.Type[] Loaded = { typeof(FishDefine), typeof(FishPathManager), typeof(WeaponDefine), typeof(GameConfig), typeof(PoolDefine), typeof(UIHelper) };
    readonly Dictionary<System.Reflection.FieldInfo, object> m_Loaded = new Dictionary<System.Reflection.FieldInfo, object>();

    public MahjongTests()
    {
        foreach (System.Type type in Loaded)
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) m_Loaded[field] = field.GetValue(null);
    }

    public void Dispose()
    {
        foreach (var loaded in m_Loaded) loaded.Key.SetValue(null, loaded.Value);
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("the app ended");
    }

    // Waits (at most 30 s) for what comes from the servers: the table's seats move in real time (0.1 s
    // a move), while frames run as fast as they can, or, paced, give the network a moment each.
    static bool Server(System.Func<bool> condition, bool paced = false)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 30)
            if (paced ? Play.Net(condition, 100) : Play.Until(condition, 100)) return true;
        return false;
    }

    // The scene loaded, paced (the desk hall gives up on the room's server after 10 s of its own).
    static bool Scene(string name)
    {
        return Server(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == name, true);
    }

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
        Play.LogIn("platform=PlatformIndependent", "PlatformGameDefine.game=" + entity, "GlobalSCMJ.IsPcPlatform=false");
        ToRoom();
        return SitDown(table);
    }

    // From the lobby to the desk hall of the game's room (on the island in the middle).
    static void ToRoom()
    {
        Assert.True(Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Input.SetMousePosition(new Vector3(640, 369, 0));
        Play.Click(Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        GameObject rooms = null;
        Assert.True(Server(() => (rooms = GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom")) != null && rooms.transform.childCount > 0));
        Play.Click(rooms.transform.GetChild(0).gameObject);
        Assert.True(Scene("FKBY_Desks"));
    }

    // The desk hall's quick seat, once the hall has its seat list.
    static BoardControl SitDown(string table)
    {
        FKBY_Desks desks = Object.FindObjectOfType<FKBY_Desks>();
        Assert.True(Server(() => desks.mapDesk != null));
        Play.Click(desks.kQuickPlayButton);
        // The game's loading scene, then its table.
        Assert.True(Scene(PlatformGameDefine.game.GameScene));
        Assert.True(Scene(table));
        Assert.True(Server(() => BoardControl.Instance.users != null && BoardControl.Instance.users.All(u => u != null)));
        return BoardControl.Instance;
    }

    // Ready, the deal, and the lacking suit the table suggests.
    static void Deal()
    {
        Play.Click(StartControl.Instance.startButton);
        Assert.True(Server(() => GameObject.Find("UI Root/DingQue") != null));
        int suit = BoardControl.players[0].sDingQue.nCardType;
        Play.Click(GameObject.Find("UI Root/DingQue/" + (suit == 3 ? "wan" : suit == 2 ? "tiao" : "tong")));
        Assert.True(Server(() => BoardControl.players.All(p => p.sDingQue.bRecv)));
    }

    static List<int> Hand()
    {
        return playerControl.instance.standCards.Select(c => c.Card).ToList();
    }

    // Waits until the player may discard.
    static bool MyTurn()
    {
        return Server(() => UIManager.instance.getPoint() == 0 && !UIManager.instance.shielding
            && playerControl.instance.standCards.Count % 3 == 2);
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
        Assert.True(Server(() => board.gameRunning));
        Assert.True(Server(() => GameObject.Find("UI Root/DingQue") != null));
        Assert.True(Play.Until(() => Hand().Count == 14, 300));
        Assert.Equal(Scattered.OrderBy(t => t), Hand().OrderBy(t => t));
        Assert.Equal(108 - 53, UIManager.instance.cardLeft);
        // The suggested lacking suit is the one the hand has fewest of: tong.
        Assert.Equal(1, BoardControl.players[0].sDingQue.nCardType);
        Play.Click(GameObject.Find("UI Root/DingQue/tong"));
        Assert.True(Server(() => BoardControl.players.All(p => p.sDingQue.bRecv)));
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
        // The refusal shows once for the double tap.
        Assert.Single(Object.FindObjectsOfType<Transform>().Where(t => t.name == "tishi_QUE(Clone)"));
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

    static GameObject Button(string name)
    {
        return Listenbutton.instance.transform.Find("Buttons/" + name).gameObject;
    }

    // Waits for the claim bar's button and clicks it.
    static void Claim(string name)
    {
        Assert.True(Server(() => Button(name).activeSelf), name + " was not offered");
        Play.Click(Button(name));
        Play.Until(() => false, 2);
    }

    [Theory]
    [InlineData("GameEntitySCMJDD", "Game_xzdd")]
    [InlineData("GameEntitySCMJ", "Game_xlch")]
    public void PengKongsTheKongChoicePassTingHintsAndASelfDrawnWin(string entity, string table)
    {
        int[] hand = { 22, 22, 33, 33, 33, 36, 36, 36, 24, 24, 24, 38, 38, 29 };
        BoardControl board = ToTable(Wall(hand, 22, 33, 24, 31, 27, 28, 39, 22, 27, 28, 39, 36, 37, 37), entity, table);
        Deal();
        SCMJPlayer me = BoardControl.players[0];
        Assert.True(MyTurn());
        Discard(29);
        // Waiting on 22 and 38: the hint button lights up and lists both.
        Assert.True(Server(() => mainViewControl.Instance.outedCards[0].Count == 1));
        Assert.True(tishiListen.Instance.GetComponent<UISprite>().enabled);
        Play.Click(tishiListen.Instance.gameObject);
        Assert.Equal(2, GameObject.Find("UI Root/TishiPanel/box").transform.childCount);

        Claim("peng");
        Assert.True(MyTurn());
        Assert.Equal(1, ListUtils.ListFind(me.pengCards, 22));
        Discard(38);
        Claim("gang");
        Assert.True(Server(() => ListUtils.ListFind(me.actCards, 133) == 1));
        // The kong's replacement tile is the fourth 24: its concealed kong is offered and made.
        Claim("gang");
        Assert.True(MyTurn());
        Assert.Equal(1, ListUtils.ListFind(me.actCards, 224));
        // Paid: 2 units (100) from each other seat.
        Assert.True(Server(() => board.ScoreData.Count == 2));
        Assert.Equal(new object[] { 7, 600, true, true, true }, new object[] { board.ScoreData[1].yuanying, board.ScoreData[1].fenshu, board.ScoreData[1].xiajia, board.ScoreData[1].duijia, board.ScoreData[1].shangjia });
        Discard(31);
        // The fourth 22 drawn: the added kong is offered and passed.
        Claim("pass");
        Assert.True(MyTurn());
        Assert.Contains(22, Hand());
        Discard(38);
        // The fourth 36 drawn: two kongs to choose from.
        Claim("gang");
        Transform box = GANG_choose.instance.box.transform;
        Assert.Equal(new[] { "22", "36" }, box.Cast<Transform>().Select(t => t.name));
        Play.Click(box.Find("36").gameObject);
        Assert.True(MyTurn());
        Assert.Equal(1, ListUtils.ListFind(me.actCards, 236));
        // The added kong is offered again with the replacement tile.
        Claim("gang");
        Assert.True(Server(() => ListUtils.ListFind(me.actCards, 122) == 1));
        // The kong's replacement tile wins.
        Claim("hu");
        Assert.True(Server(() => me.HuEd));
        // Self-drawn (3) after the kongs' rows (5 kong, 7 concealed kong).
        Assert.True(Play.Until(() => board.ScoreData.Any(d => d.yuanying == 3), 600));
        Assert.Equal(new[] { 5, 7, 7, 5, 3 }, board.ScoreData.Select(d => d.yuanying));
        Assert.Empty(Play.Errors);
    }

    static bool Toast(string text)
    {
        return Object.FindObjectsOfType<UItip>().Any(t => t.gameObject.activeInHierarchy && t.GetComponentInChildren<UILabel>().text == text);
    }

    // A pull of the slot game's lever (a drag of 120 pixels).
    static void PullLever()
    {
        GameObject handle = SlotMachine.Instance.buttonStart.transform.GetChild(0).gameObject;
        Input.SetMousePosition(new Vector3(1000, 500, 0));
        UICamera.Notify(handle, "OnDragStart", null);
        Input.SetMousePosition(new Vector3(1000, 380, 0));
        UICamera.Notify(handle, "OnDragEnd", null);
    }

    [Fact]
    public void SlotGameRollsTheOutcomeAndShowsItsAward()
    {
        ToTable(Wall(Scattered));
        SlotMachine slot = SlotMachine.Instance;
        Line[] reels = slot.GetComponentsInChildren<Line>();
        Play.Click(GameObject.Find("UI Root/Slot/rate"));
        Assert.Equal("[b]10", slot.labelCount.text);

        SocketMahjong.NextRoll = 11;
        PullLever();
        // The rate can not change while the reels roll.
        Play.Until(() => false, 2);
        Play.Click(GameObject.Find("UI Root/Slot/rate"));
        Assert.True(Toast("滚动过程中不能改变押分"));
        Assert.True(Server(() => slot.labelPaiXing.GetComponent<UILabel>().text != ""));
        Assert.Equal("满福", slot.labelPaiXing.GetComponent<UILabel>().text);
        Assert.Equal("+5000", slot.Labelaward.text);
        Assert.All(reels, r => Assert.Equal(0, r.GetResult()));
        Assert.Equal(54990, Store.ByUsername("player1").BagMoney);

        // The award shows until the machine is idle again.
        Assert.True(Play.Until(() => !slot.awardPanel.activeSelf, 1200));
        SocketMahjong.NextRoll = 9;
        PullLever();
        // Auto play switched on while the reels run to their result keeps this round going.
        Assert.True(Server(() => reels.All(r => r.lineState == LineState.Start)));
        Play.Until(() => false, 30);
        Play.Click(GameObject.Find("UI Root/Slot/auto"));
        Assert.True(slot.RollTg);
        Assert.True(Server(() => slot.awardPanel.activeSelf));
        Assert.Equal("箭三条", slot.labelPaiXing.GetComponent<UILabel>().text);
        Assert.Equal("+1000", slot.Labelaward.text);
        // Three 发 (36); the first reel may show the joker (0) in its place.
        Assert.Equal(new[] { 36, 36 }, reels.Skip(1).Select(r => r.GetResult()));
        Assert.Contains(reels[0].GetResult(), new[] { 0, 36 });
        // When its award is over the next roll starts by itself.
        SocketMahjong.NextRoll = 0;
        Assert.True(Server(() => SocketMahjong.NextRoll == null));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AutoPlayQuickChatAndEmoji()
    {
        ToTable(Wall(Scattered));
        Deal();
        Assert.True(MyTurn());
        // The menu's auto-play hands the player's turns to the table, which plays them.
        Play.Click(GameObject.Find("UI Root/Menu/auto"));
        Assert.True(Server(() => UIManager.instance.isTuoGuan));
        Assert.True(playerControl.instance.tuoguanText.activeSelf);
        Assert.True(Server(() => mainViewControl.Instance.outedCards[0].Count >= 2));
        Play.Click(GameObject.Find("UI Root/Menu/auto"));
        Assert.True(Server(() => !UIManager.instance.isTuoGuan));

        HeadControl head = HeadControl.instance;
        Play.Click(GameObject.Find("UI Root/Talk/line1"));
        Assert.True(Server(() => head.text[0].activeSelf));
        Assert.Equal("快点嘛，莫磨蹭了", head.text[0].GetComponentInChildren<UILabel>().text);
        // A second line within five seconds is refused.
        Play.Click(GameObject.Find("UI Root/Talk/line2"));
        Assert.True(Toast("休息一下再发吧"));
        Play.Click(GameObject.Find("UI Root/Emoji/emoji1"));
        Assert.True(head.emoji[0].activeSelf);
        Assert.Equal("00001", head.emoji[0].GetComponent<UISprite>().spriteName);
        Assert.Empty(Play.Errors);
    }

    [Theory]
    [InlineData("GameEntitySCMJDD", "Game_xzdd")]
    [InlineData("GameEntitySCMJ", "Game_xlch")]
    public void RoundEndScoresContinueAndQuit(string entity, string table)
    {
        BoardControl board = ToTable(Wall(new[] { 22, 22, 23, 24, 25, 31, 32, 33, 35, 36, 37, 38, 39, 29 }, 37), entity, table);
        Deal();
        Assert.True(MyTurn());
        Discard(29);
        Play.Click(Object.FindObjectOfType<SCMJ_Setting>().button_AutoStart_on_off);
        // The first other seat gives 37: a plain win of 100 from it.
        Claim("hu");
        Assert.True(Server(() => board.ScoreData.Count == 1));
        Play.Click(GameObject.Find("UI Root/JiesuanButton"));
        GameOverData_child row = JiesuanControl.Instance.jiesuan.GetComponentInChildren<GameOverData_child>();
        Assert.Equal(new[] { "胡（平胡）", "1倍", "+100", "下家" }, row.box.Select(b => b.GetComponent<UILabel>().text));

        // The others play the wall out; the settlement shows the rows and the scores.
        Assert.True(Server(() => UIManager.instance.GameOver2.activeSelf));
        // The avatars' idle loop ended with the round: nothing moves them while the settlement
        // shows (kept on screen, auto-start off).
        string poses = string.Join(",", HeadControl.instance.renwus.Select(r => r.g_mState + "/" + r.g_nextState));
        Play.Until(() => false, 1200);
        Assert.Equal(poses, string.Join(",", HeadControl.instance.renwus.Select(r => r.g_mState + "/" + r.g_nextState)));
        Assert.Equal(0, UIManager.instance.cardLeft);
        Assert.Equal("+100", GameOverControl.Instance.topMoney.GetComponent<UILabel>().text);
        row = GameOverControl.Instance.jiesuan.GetComponentInChildren<GameOverData_child>();
        Assert.Equal(new[] { "胡（平胡）", "1倍", "+100", "下家" }, row.box.Select(b => b.GetComponent<UILabel>().text));
        Assert.Equal("-100", GameOverControl.Instance.player1.GetComponent<gameoverHEAD>().fen.text);

        // Continue: the next round is dealt and played; leaving in it asks first.
        SocketMahjong.NextWall = Wall(Scattered, 24, 26, 28, 38);
        Play.Click(GameObject.Find("UI Root/GameOver/again"));
        Assert.True(Server(() => board.gameRunning));
        Assert.True(Server(() => GameObject.Find("UI Root/DingQue") != null));
        Play.Click(GameObject.Find("UI Root/DingQue/tong"));
        Assert.True(MyTurn());
        Discard(21);
        Assert.True(MyTurn());
        Assert.Equal(new[] { 21 }, Outs(0));
        Assert.Equal(38, Hand().Last());
        Play.Click(GameObject.Find("UI Root/Close"));
        Play.Click(GameObject.Find("UI Root/CloseConfirm/ok"));
        Assert.True(Scene("Module_Desks"));
        Assert.Empty(Play.Errors);
    }

    static int[] Outs(int chair)
    {
        return mainViewControl.Instance.outedCards[chair].Select(c => int.Parse(c.name)).ToArray();
    }

    [Theory]
    [InlineData("GameEntitySCMJDD", "Game_xzdd")]
    [InlineData("GameEntitySCMJ", "Game_xlch")]
    public void RejoinARunningRound(string entity, string table)
    {
        int[] hand = { 22, 22, 23, 25, 27, 29, 31, 33, 35, 37, 39, 32, 34, 36 };
        ToTable(Wall(hand, 22, 24, 26, 28, 38), entity, table);
        Deal();
        Assert.True(MyTurn());
        Discard(29);
        Claim("peng");
        Assert.True(MyTurn());
        Discard(39);
        Assert.True(MyTurn());
        // Leaving in the middle of the round: the table keeps the seat and waits for it.
        Play.Click(GameObject.Find("UI Root/Close"));
        Play.Click(GameObject.Find("UI Root/CloseConfirm/ok"));
        Assert.True(Scene("Module_Desks"));

        // Coming back to the room sits the player down at the table as it is (run2).
        Assert.True(Scene(table));
        Assert.True(Server(() => BoardControl.Instance.gameRunning && Hand().Count == 11));
        Assert.Equal(new[] { 23, 25, 27, 31, 32, 33, 34, 35, 36, 37, 38 }, Hand().OrderBy(t => t));
        Assert.Equal(1, ListUtils.ListFind(BoardControl.players[0].actCards, 22));
        Assert.Equal(new[] { 29, 39 }, Outs(0));
        Assert.Equal(new[] { 24 }, Outs(1));
        Assert.Equal(new[] { 28 }, Outs(3));
        Assert.Equal("tong", HeadControl.instance.que[0].GetComponent<UISprite>().spriteName);
        Assert.Equal(50, UIManager.instance.cardLeft);
        Assert.True(MyTurn());
        // A tile of the restored hand is played, and the round goes on to the player's next turn.
        Discard(23);
        Assert.True(Server(() => Outs(1).Length == 2));
        Assert.Equal(new[] { 29, 39, 23 }, Outs(0));
        Assert.True(MyTurn());
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SettingsAvatarsAndChangingDesks()
    {
        BoardControl board = ToTable(Wall(Scattered));
        // Each seat has its model (a man for an even avatar number: player1's 2; the second other
        // seat's 3 is a woman).
        Transform models = GameObject.Find("UI Root/RenWu2").transform;
        for (int chair = 0; chair < 4; chair++)
        {
            Assert.Same(models, RenWuManager.renwus[chair].transform.parent);
            Assert.Same(RenWuManager.renwus[chair], HeadControl.instance.renwus[chair]);
        }
        Assert.True(BoardControl.players[0].sex);
        Assert.False(BoardControl.players[2].sex);
        Assert.True(Play.Until(() => RenWuManager.renwus[2].RenwuAnim.IsPlaying("a6"), 10));

        SCMJ_Setting settings = Object.FindObjectOfType<SCMJ_Setting>();
        AudioSource music = board.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Play.Click(settings.button_Music_on_off);
        Assert.False(AudioHelperSCMJ.getInstance().getMusicState());
        Assert.False(music.isPlaying);
        Assert.Equal("xia-off", settings.button_Music_on_off.GetComponent<UIButton>().normalSprite);
        Play.Click(settings.button_Music_on_off);
        Assert.True(music.isPlaying);
        Play.Click(settings.button_Effect_on_off);
        Assert.False(GlobalSCMJ.Effect);
        Play.Click(settings.button_Effect_on_off);
        Assert.True(GlobalSCMJ.Effect);
        // The other language shows the other quick-chat list.
        Play.Click(settings.button_Language_on_off);
        Assert.False(GlobalSCMJ.ChuanLanguage);
        Play.Click(GameObject.Find("UI Root/Menu/talk"));
        Assert.True(xialaControl.instance.talk2.activeSelf);
        Assert.False(xialaControl.instance.talk1.activeSelf);
        Play.Click(settings.button_Language_on_off);
        Assert.True(GlobalSCMJ.ChuanLanguage);

        // Changing desks goes back to the desk hall, which has lost the room and says so.
        Play.Click(GameObject.Find("UI Root/ChangeDesk"));
        Assert.True(Scene("Module_Desks"));
        Assert.True(Play.Until(() => Toast("连接信息无效，请重新登录"), 60));
        Assert.Empty(Play.Errors);
    }
}
