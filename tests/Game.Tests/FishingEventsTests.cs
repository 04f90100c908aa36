// The fishing game offline: bosses, fish waves, tasks and prizes, NPC
// cannons, the guide and the house records, from the start through the game's own in-client
// servers, with clicks as NGUI delivers them.
using System.Linq;
using UnityEngine;
using Xunit;

public class FishingEventsTests
{
    [Fact]
    public void BossComesWithItsMusicAndTipAndLeavesAtItsPathEnd()
    {
        BYMaster master = ToTable(15, 2);
        Assert.Equal("1000", SocketConnectInfo.Instance.roomId);

        // The in-client server sends a boss on a path every bossInterval (120 s) of the room's rules.
        Assert.True(Play.Until(() => Boss(master) != null, 130 * 60));
        Game_Fish boss = Boss(master);
        FishInfo info = FishDefine.getFishInfo(boss.fishId);
        Assert.Equal(1, Global.bossCount);
        Assert.Equal("music_boss" + boss.fishId, Global.go.transform.FindChild("bossMusic").GetComponent<AudioSource>().clip.name);
        Assert.Contains(Object.FindObjectsOfType<UItip>(), tip => tip.label.text == info.name + "来袭！");

        // At its path's end (30 s) the boss goes and the table's music is back alone (sooner when
        // another seat's shots kill it; its death then takes a second more; later when another
        // seat's trident freezes the sea, which holds the paths for up to 10 s).
        Assert.True(Play.Until(() => Boss(master) == null, 42 * 60));
        Assert.Equal(0, Global.bossCount);
        NoErrors();
    }

    [Fact]
    public void WaveSweepsTheSeaThenAFishArrayCrossesItAndSoloFishCome()
    {
        BYMaster master = Play.ToTableOffline();
        Play.Errors.Clear();
        Game_Gun gun = master.self.player.kCannon;

        // Every 300 s the in-client server sends a fish array (newfish with path -1): the wave
        // comes first and the cannons hold their fire while it sweeps.
        Assert.True(Play.Until(() => Object.FindObjectOfType<CutWave>() != null, 310 * 60));
        Assert.True(gun.IsCutWave);
        Assert.True(Play.Until(() => ArrayFish(master).Length > 0, 8 * 60));
        Assert.False(gun.IsCutWave);
        Game_Fish[] array = ArrayFish(master);
        Assert.Equal(5, array.Length);
        Assert.All(array, fish => Assert.Same(fish, master.FishWithId(fish.ID.ToString())));

        // The array crosses in 36 s and goes; then the server sends solo fish again.
        Assert.True(Play.Until(() => ArrayFish(master).Length == 0 && master.FishList.Count > 0, 45 * 60));
        Assert.Null(GameObject.Find("array01(Clone)") ?? GameObject.Find("array02(Clone)") ?? GameObject.Find("array03(Clone)"));
        NoErrors();

        // Left while the next array crosses, the table joined after it runs its own paths.
        Assert.True(Play.Until(() => ArrayFish(master).Length > 0, 310 * 60));
        LeaveAndQuickJoin();
        Play.Until(() => false, 40 * 60);
        NoErrors();
    }

    [Fact]
    public void HousePanelShowsTheRoomsTakingsAndKeepsThemAcrossTables()
    {
        BYMaster master = ToTable(15, 2);
        BYGameRecord record = Object.FindObjectOfType<BYGameRecord>();
        PlayerBreakeven breakeven = record.playerBreakeven;

        // The player fires a while (the mouse held over the sea); the seats' lines follow the bets.
        Input.SetMousePosition(new Vector3(640, 500, 0));
        Input.SetMouseButton(0, true);
        Play.Until(() => false, 5 * 60);
        Input.SetMouseButton(0, false);
        Play.Until(() => false, 60);
        int seat = master.playerSeatIndex[ZentezaUser.Instance.uid];
        Assert.StartsWith("总得:", breakeven.itemParent.transform.Find(seat.ToString()).GetComponent<UILabel>().text);
        Assert.Contains("（桌子" + BYRoomServer.getDeskID() + "）", breakeven.deskMessage.text);

        // The record button shows the records of this room (1000) in place of the seats' lines.
        Play.Click(record.btnShowRecord.gameObject);
        Play.Until(() => false, 2);
        Assert.True(record.content.activeSelf);
        Assert.False(breakeven.gameObject.activeSelf);
        Assert.Equal(1000, record.currentRoomId);
        int betOut = int.Parse(record.revenueRecord.BetOut.text);
        Assert.True(betOut > 0);
        Transform desk = record.deskRecord.itemParent.transform.Find(BYRoomServer.getDeskID().ToString());
        Assert.True(int.Parse(desk.GetComponent<DeskRecordItem>().BetOutScore.text) > 0);

        // Leaving writes record.txt; at the next table the panel shows what was kept.
        LeaveAndQuickJoin();
        record = null;
        Assert.True(Play.Until(() => (record = Object.FindObjectOfType<BYGameRecord>()) != null, 60));
        Play.Until(() => false, 2);
        Play.Click(record.btnShowRecord.gameObject);
        Play.Until(() => false, 2);
        Play.Click(record.content.transform.Find("rooms/1000").gameObject);
        Play.Until(() => false, 2);
        Assert.Equal(1000, record.currentRoomId);
        Assert.True(int.Parse(record.revenueRecord.BetOut.text) >= betOut);
        NoErrors();
    }

    [Fact]
    public void TaskIsShownCountedAndItsAwardClaimedAndJackpotPoolsRoll()
    {
        BYMaster master = Play.ToTableOffline();
        UI_Match match = Object.FindObjectOfType<UI_Match>();
        Player me = master.self.player;

        // The in-client server has no tasks or pools: these are the messages a server sends.
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"newtask\",\"body\":{\"fishes\":[[1,10,0],[5,5,0]],\"finishtime\":120}}");
        Assert.True(match.panel_task.activeSelf);
        Assert.Equal("小黄鱼", match.gameTask.iconFish1.spriteName);
        Assert.Equal("/10", match.gameTask.labelTotal1.text);
        Assert.False(match.gameTask.buttonAward.activeSelf);
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"taskupdate\",\"body\":[[5,5],[1,4]]}");
        Assert.Equal("4", match.gameTask.labelKilled1.text);
        Assert.Equal("5", match.gameTask.labelKilled2.text);
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"taskfinish\",\"body\":[500]}");
        Assert.True(match.gameTask.buttonAward.activeSelf);
        long score = me.Score;
        Play.Click(match.gameTask.buttonAward);
        Assert.Equal(score + 500, me.Score);
        Assert.False(match.gameTask.buttonAward.activeSelf);

        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"mypool\",\"body\":1234}");
        Assert.Equal("1234", match.handsel.lb_myHandsel.text);
        // The first total shows at once, the next one rolls there in 30 s.
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"pool\",\"body\":{\"money\":56789,\"msg\":\"\"}}");
        Assert.Equal(56789, Shown(match.handsel.rollNumber, 5));
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"pool\",\"body\":{\"money\":60123,\"msg\":\"\"}}");
        Play.Until(() => false, 60);
        Assert.NotEqual(60123, Shown(match.handsel.rollNumber, 5));
        Assert.True(Play.Until(() => Shown(match.handsel.rollNumber, 5) == 60123, 30 * 60));
        NoErrors();
    }

    // The number the jackpot's lowest digit strips show (a digit d sits at y = -150 + 30 d).
    internal static int Shown(UI_RollNumber roll, int digits)
    {
        int number = 0;
        for (int i = digits - 1; i >= 0; i--)
            number = number * 10 + Mathf.RoundToInt((roll.go_digits[i].transform.localPosition.y + 150) / 30) % 10;
        return number;
    }

    [Fact]
    public void RedPacketsRainAndOpenOnATapAndThePrizeWheelSpinsToASector()
    {
        BYMaster master = Play.ToTableOffline();
        UI_Match match = Object.FindObjectOfType<UI_Match>();

        Play.Click(match.transform.Find("button_packets").gameObject);
        Game_Packets rain = Object.FindObjectOfType<Game_Packets>();
        Assert.NotNull(rain);
        // A tap on a packet falling across the screen (the packets are read at the pointer).
        Camera ui = UICamera.mainCamera;
        Packet packet = null;
        Assert.True(Play.Until(() => (packet = rain.GetComponentsInChildren<Packet>().FirstOrDefault(p => ui.pixelRect.Contains(ui.WorldToScreenPoint(p.transform.position)))) != null, 20 * 60));
        RuntimePlatform platform = Application.platform;
        Application.platform = RuntimePlatform.WindowsEditor;
        try
        {
            Input.SetMousePosition(ui.WorldToScreenPoint(packet.transform.position));
            Input.SetMouseButton(0, true);
            Play.Until(() => false, 1);
            Input.SetMouseButton(0, false);
            Assert.True(Play.Until(() => packet.addCoin.text.StartsWith("+"), 2 * 60));
            Assert.Contains(packet.addCoin.text, new[] { "+0", "+20", "+100" });

            // On Android a tap opens a packet as well.
            Packet other = null;
            Assert.True(Play.Until(() => (other = rain.GetComponentsInChildren<Packet>().FirstOrDefault(p => p != packet && !p.addCoin.text.StartsWith("+") && ui.pixelRect.Contains(ui.WorldToScreenPoint(p.transform.position)))) != null, 20 * 60));
            Application.platform = RuntimePlatform.Android;
            Play.Tap(ui.WorldToScreenPoint(other.transform.position));
            Assert.True(Play.Until(() => other.addCoin.text.StartsWith("+"), 2 * 60));
        }
        finally
        {
            Application.platform = platform;
        }

        Play.Click(match.transform.Find("button_handselWin").gameObject);
        UI_HandselWin wheel = match.panel_HandselWinning.GetComponent<UI_HandselWin>();
        Assert.True(wheel.gameObject.activeSelf);
        Play.Click(wheel.startButton);
        Assert.False(wheel.getTurntableStatus());
        // Five turns up, the draw, four more down to the middle of the sector drawn, then it closes.
        Assert.True(Play.Until(() => wheel.getTurntableStatus(), 8 * 60));
        float angle = wheel.Turntable.transform.eulerAngles.z;
        Assert.Equal(22.5f, angle % 45f, 3);
        Assert.InRange((int)(angle / 45f), 1, 7);
        Assert.True(Play.Until(() => !wheel.gameObject.activeSelf, 2 * 60));
        NoErrors();
    }

    [Fact]
    public void NpcCannonsLockFishFireAndPayAndTheServersLockonSteersThemOnlyWhenItRunsThem()
    {
        BYMaster master = Play.ToTableOffline();
        BYServer server = master.GetComponent<BYServer>();
        if (master.playerSeatIndex.Count == 1)
        {
            Call(server, "comePlayer");
            Play.Until(() => master.playerSeatIndex.Count == 2, 10);
        }
        Player npc = master.PlayerWithId(master.playerSeatIndex.Keys.First(uid => uid != ZentezaUser.Instance.uid));
        Game_Gun gun = npc.kCannon;

        // The in-client server gives the client the NPC seats (npc_control 1): each locks a fish on
        // the screen, fires at it, and its hits are paid for at the server as its shots (between
        // fish it pauses a second for each shot it spent on the last, 10-20 s at a gun change).
        Assert.True(master.NpcControl);
        Assert.True(Play.Until(() => Shots(master, gun).Any(b => b.Target != null), 40 * 60));
        Assert.True(Play.Until(() => server.playersInfo[int.Parse(npc.uid)].nBetout > 0, 300 * 60));

        // A server that runs the NPCs itself (npc_control 0) steers them by lockon: the seat holds
        // its fire while the lock is off (its shots in flight hit and are gone), and fires only at
        // the fish it is given.
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"npc_control\",\"body\":0}");
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"lockon\",\"body\":[" + npc.uid + ",0,0]}");
        Assert.True(Play.Until(() => Shots(master, gun).Length == 0, 10 * 60));
        Game_Fish fish = null;
        Assert.True(Play.Until(() => (fish = master.FishList.FirstOrDefault(f => f != null && f.isViewInCam(0.8f, 0.8f))) != null, 10 * 60));
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"lockon\",\"body\":[" + npc.uid + "," + fish.name + ",1]}");
        Assert.True(Play.Until(() => Shots(master, gun).Length > 0 && Shots(master, gun).All(b => b.Target == fish), 3 * 60));
        master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"lockon\",\"body\":[" + npc.uid + ",0,0]}");
        Assert.True(Play.Until(() => Shots(master, gun).Length == 0, 3 * 60));
        Play.Until(() => false, 60);
        Assert.Empty(Shots(master, gun));
        NoErrors();
    }

    [Fact]
    public void NewPlayersGuideGreetsInTheLobbyAndAtTheTableWhereItHoldsTheButtons()
    {
        Play.Boot("platform=PlatformOffline");
        // A new player: the guide is pending and not complete (the game's own saved settings).
        Global.NewGuide = true;
        Global.CompleteGuide = false;
        try
        {
            Play.Until(() => false, 2);
            Play.Click(Object.FindObjectOfType<UI_Login>().button_login);
            Assert.True(Play.Scene("FKBY_Select"));
            Play.Until(() => false, 2);

            UI_Select lobby = Object.FindObjectOfType<UI_Select>();
            UI_Guide guide = lobby.panel_guide.GetComponent<UI_Guide>();
            Assert.True(lobby.panel_guide.activeSelf);
            Assert.Equal(UI_Guide.DialogList["welcome"], guide.dialog.GetComponent<UILabel>().text);
            Play.Click(guide.rawRecruitsButton);
            Assert.Equal(UI_Guide.DialogList["begin"], guide.dialog.GetComponent<UILabel>().text);
            Assert.False(guide.aceButton.activeSelf);

            // At the table the guide comes back 3 s after the start, and until it is complete the
            // table's buttons do nothing.
            Play.Click(lobby.button[6]);
            Assert.True(Play.Scene("Game"));
            UI_Match match = Object.FindObjectOfType<UI_Match>();
            Play.Until(() => false, 2 * 60);
            Assert.False(match.panel_guide.activeSelf);
            Assert.True(Play.Until(() => match.panel_guide.activeSelf, 2 * 60));
            Play.Click(match.button_back);
            Play.Click(match.back.button_OK);
            Assert.False(Play.Scene("FKBY_Select", 60));
            NoErrors();
        }
        finally
        {
            // The settings are saved: the next runs are no new players.
            Global.NewGuide = false;
            Global.CompleteGuide = true;
        }
    }

    // The bullets of a cannon in flight.
    static Game_Bullet[] Shots(BYMaster master, Game_Gun gun)
    {
        return master.BulletList.Where(b => b != null && b.Gun == gun && b.gameObject.activeInHierarchy).ToArray();
    }

    static Game_Fish[] ArrayFish(BYMaster master)
    {
        return master.FishList.Where(fish => fish != null && fish.transform.root.name.StartsWith("array")).ToArray();
    }

    // The back button's OK to the lobby, then the lobby's quick join to a table again.
    static void LeaveAndQuickJoin()
    {
        UI_Match match = Object.FindObjectOfType<UI_Match>();
        Play.Click(match.button_back);
        Play.Click(match.back.button_OK);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Select>().button[6]);
        Assert.True(Play.Scene("Game"));
    }

    static Game_Fish Boss(BYMaster master)
    {
        return master.FishList.FirstOrDefault(fish => fish != null && fish.fishKind == Game_Fish.FishKind.Boss);
    }

    // Offline from the start to a table of the given room: login, a tap on the island of the room
    // type, the room at that place of its list, the desk hall's quick button.
    static BYMaster ToTable(int roomType, int roomIndex)
    {
        Play.Boot("platform=PlatformOffline");
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<UI_Login>().button_login);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Transform island = Object.FindObjectOfType<FKBY_Rooms>().transform.Find("Islands/" + roomType);
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(island.GetComponent<BoxCollider>().center));
        Play.Click(Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        string room = "GUI/Panel_RoomList/Scroll View/vRoom/" + roomIndex;
        Assert.True(Play.Until(() => GameObject.Find(room) != null, 300));
        Play.Click(GameObject.Find(room));
        Assert.True(Play.Scene("FKBY_Desks"));
        Play.Until(() => false, 2);
        Play.Click(Object.FindObjectOfType<FKBY_Desks>().kQuickPlayButton);
        Assert.True(Play.Scene("Game"));
        BYMaster master = Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Until(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey(ZentezaUser.Instance.uid), 600));
        Play.Errors.Clear();
        return master;
    }

    static void Call(object target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, args);
    }

    // The table logs some of the server's messages as errors (enter, switch_cannon): those are
    // not faults.
    static void NoErrors()
    {
        string[] errors = Play.Errors.Where(e => !e.StartsWith("{\"type\"")).Distinct().ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }
}
