// The Da-Sheng boss and the table's debug tools, online. The Da-Sheng boss:
// the fishing app built as the Da-Sheng game (PlatformGameDefine.game = GameEntityDNTG): the lobby's
// island of the game's rooms, the desk hall's quick seat, the table (scene GameDNTG: DNTGManager
// beside BYMaster), against the socket server's Da-Sheng boss (stubs/Servers/SocketDasheng.cs). The
// debug tools: the table's debug buttons and the server's game_debug replies (SocketDebug.cs).
using System;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

public class DashengTests
{

    // A key or button down for a frame.
    static void Press(Action down, Action up)
    {
        down();
        Play.Until(() => false, 1);
        up();
    }

    // player1 at the table of the game (entity) in the room (number in the list) of the island at
    // that point, seated: the Da-Sheng game's room (type 20) on the island above the middle one.
    static BYMaster ToTable(string entity = "GameEntityDNTG", float islandY = 2.5f, int room = 0, string scene = "GameDNTG")
    {
        Servers.Program.StartAll();
        Store.Reset();
        Play.LogIn("platform=PlatformIndependent", "PlatformGameDefine.game=" + entity);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(0, islandY, 10)));
        Play.Click(UnityEngine.Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        GameObject entry = null;
        Assert.True(Play.Net(() => (entry = GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/" + room)) != null, 600));
        Play.Click(entry);
        Assert.True(Play.Scene("FKBY_Desks"));
        FKBY_Desks desks = UnityEngine.Object.FindObjectOfType<FKBY_Desks>();
        Assert.True(Play.Net(() => desks.mapDesk != null));
        Play.Click(desks.kQuickPlayButton);
        Assert.True(Play.Scene(scene));
        BYMaster master = UnityEngine.Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Net(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey("10001")));
        return master;
    }

    [Fact]
    public void DashengComesWithItsTipAndMusicIsBrokenForARewardStopsTheCannonsAndLeaves()
    {
        BYMaster master = ToTable();
        Player me = master.PlayerWithId("10001");

        // The boss comes: its tips, its music, the boss on its path.
        Boss_dasheng boss = null;
        Assert.True(Play.Net(() => (boss = UnityEngine.Object.FindObjectOfType<Boss_dasheng>()) != null));
        AudioSource music = Global.go.GetComponent<AudioSource>();
        Assert.Equal("backmusic_ds", music.clip.name);
        Assert.NotNull(GameObject.Find("out_tips"));
        Assert.NotNull(GameObject.Find("jingtou"));
        Assert.Contains(boss, master.FishList);

        // Its first attack warns: the break window opens. A tap on its break point (which locks the
        // boss), the lock let go (Q) and shots at it (space) break the attack, and the reward (20
        // times the cannon's 10) is paid.
        Assert.True(Play.Net(() => boss.BreakState == Boss_dasheng.SkillBreakState.OPEN));
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(boss.BreakPoint.position));
        Press(() => Input.SetMouseButton(0, true), () => Input.SetMouseButton(0, false));
        Assert.Same(boss.BreakPoint, boss.ClickPoint);
        Press(() => Input.SetKey(KeyCode.Q, true), () => Input.SetKey(KeyCode.Q, false));
        Input.SetKey(KeyCode.Space, true);
        UILabel reward = me.transform.Find("dsRewardTip/UIchuc/jlui/group2/pPlane5/New Text").GetComponent<UILabel>();
        Assert.True(Play.Net(() => reward.text == "200", 300));
        Input.SetKey(KeyCode.Space, false);

        // The second is not broken: it stops every cannon at the table until its 5 s are over.
        Assert.True(Play.Net(() => me.kCannon.IsPauseFire, 1200));
        Assert.True(Play.Net(() => !me.kCannon.IsPauseFire, 900));

        // After two attacks the boss leaves: the table's music is back.
        Assert.True(Play.Net(() => music.clip.name.StartsWith("theme2")));
        Assert.DoesNotContain(boss, master.FishList);

        // The bet up twice and down twice: the Da-Sheng cannon (11) fires at 30, then at 10. The
        // debug totals (shots, stakes, payouts) show the last shot's bet, and the bag paid the stakes
        // (and has the award of a task that the shots finished once its button pays it to the seat
        // and claims it: the next task comes when the bag has it).
        UILabel totals = GameObject.Find("UI Root/Panel_Game/test_gameDebug").GetComponent<UILabel>();
        Func<string> read = () =>
        {
            string before = totals.text;
            Play.Click(GameObject.Find("UI Root/Panel_Game/btn_gameDebug"));
            Assert.True(Play.Net(() => totals.text != before));
            return totals.text;
        };
        Func<string, string, long> value = (text, name) => long.Parse(System.Text.RegularExpressions.Regex.Match(text, name + ":(\\d+)").Groups[1].Value);
        GameObject award = UnityEngine.Object.FindObjectOfType<UI_Match>().gameTask.buttonAward;
        Func<long> claim = () =>
        {
            // A moment for a finished task's message (taskfinish shows the button with its award).
            Play.Net(() => false, 30);
            long score = me.Score;
            if (!award.activeSelf) return 0;
            Play.Click(award);
            Assert.True(Play.Net(() => UnityEngine.Object.FindObjectOfType<UI_Match>().gameTask.buttonTime.activeSelf));
            return me.Score - score;
        };
        string last = read();
        claim();
        foreach (var step in new[] { (master.self.button_add, 30), (master.self.button_sub, 10) })
        {
            Play.Click(step.Item1);
            Play.Click(step.Item1);
            Assert.True(Play.Net(() => me.CannonLevel == step.Item2));
            Assert.Equal(11, me.kCannon.GetGunType());
            long bag = Store.ByUid(10001).BagMoney;
            Input.SetKey(KeyCode.Space, true);
            Play.Until(() => false, 30);
            Input.SetKey(KeyCode.Space, false);
            // The shots have hit and their hits are sent (a hit waits for its shot's id to come back).
            Assert.True(Play.Net(() => master.BulletList.Count == 0 && master.bulletList.Count == 0));
            string now = read();
            long awarded = claim();
            long shots = value(now, "总玩手数") - value(last, "总玩手数"), cost = value(now, "个人玩分") - value(last, "个人玩分");
            Assert.True(shots > 0);
            Assert.Equal(step.Item2, value(now, "上次射击倍率"));
            Assert.Equal(shots * step.Item2, cost);
            Assert.Equal(bag - cost + value(now, "个人赢分") - value(last, "个人赢分") + awarded, Store.ByUid(10001).BagMoney);
            last = now;
        }
        NoErrors();
    }

    // No error was logged, but the messages the table logs with Debug.LogError (enter, the skills').
    static void NoErrors()
    {
        string[] errors = Play.Errors.Where(e => !e.StartsWith("{\"type\"")).ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }

    [Fact]
    public void DebugButtonsShowTheServersTotalsAndATestsResultByFish()
    {
        // The fishing game's practice room (no minimum) on the middle island.
        BYMaster master = ToTable("GameEntityCJFKBY", 0, 1, "Game");
        Func<string, GameObject> find = path => GameObject.Find("UI Root/Panel_Game/" + path);

        // The players' totals at the table: no shot yet.
        Play.Click(find("btn_gameDebug"));
        UILabel totals = find("test_gameDebug").GetComponent<UILabel>();
        Assert.True(Play.Net(() => totals.text.StartsWith("总玩手数:0,")));

        // A test: a shot at a fish (a tap locks it), then the result: the stakes and payouts since,
        // which the bag shows, and the fish's row.
        long bag = Store.ByUid(10001).BagMoney;
        Play.Click(find("btn_testFishRate"));
        Game_Fish fish = null;
        Assert.True(Play.Net(() => (fish = master.FishList.FirstOrDefault(f => f.isViewInCam(0.8f, 0.8f))) != null));
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(fish.GetFishPos()));
        Press(() => Input.SetMouseButton(0, true), () => Input.SetMouseButton(0, false));
        Assert.True(Play.Net(() => master.BulletList.Count == 0));
        Play.Click(find("btn_testStart"));
        UILabel result = find("PanelGameDebug/Panel/1").GetComponent<UILabel>();
        Assert.True(Play.Net(() => result.text.StartsWith("测试期间消耗的分:10,测试期间赢的分:")));
        long win = long.Parse(result.text.Split(',')[1].Split(':')[1]);
        Assert.Equal(bag - 10 + win, Store.ByUid(10001).BagMoney);
        Transform row = find("PanelGameDebug/Panel/Grid").transform.GetChild(0);
        Assert.Equal(fish.fishId + FishDefine.getFishInfo(fish.fishId).name, row.Find("1").GetComponent<UILabel>().text);
        Assert.Equal("10", row.Find("3").GetComponent<UILabel>().text);
        Assert.Equal(win.ToString(), row.Find("4").GetComponent<UILabel>().text);

        // A second test starts the score log again; the log holds the score at once.
        Play.Click(find("btn_testFishRate"));
        Play.Until(() => false, 2);
        using (System.IO.StreamReader log = new System.IO.StreamReader(System.IO.File.Open(Application.streamingAssetsPath + "/" + ZentezaUser.Instance.username + ".txt", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
            Assert.Equal(master.self.player.Score.ToString(), log.ReadLine());

        // The result panel hides.
        Play.Click(find("btn_debugPanel"));
        Assert.Null(find("PanelGameDebug"));
        NoErrors();
    }
}
