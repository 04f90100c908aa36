// The Da-Sheng boss (issue 3 job 11): the fishing app built as the Da-Sheng game
// (PlatformGameDefine.game = GameEntityDNTG), online: the lobby's island of the game's rooms, the desk
// hall's quick seat, the table (scene GameDNTG: DNTGManager beside BYMaster), against the socket
// server's Da-Sheng boss (stubs/Servers/SocketDasheng.cs).
using System;
using System.Linq;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

public class DashengTests
{
    // Runs frames until the condition holds, giving the network a moment each frame.
    static bool Net(Func<bool> condition, int maxFrames = 3000)
    {
        return Play.Until(() =>
        {
            if (condition()) return true;
            Thread.Sleep(1);
            return false;
        }, maxFrames);
    }

    // player1 at the Da-Sheng game's table, seated.
    static BYMaster ToTable()
    {
        Servers.Program.StartAll();
        Store.Reset();
        Play.Boot("platform=PlatformIndependent", "PlatformGameDefine.game=GameEntityDNTG");
        Play.Until(() => false, 2);
        UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        login.kUsername.value = "player1";
        login.kPassword.value = "123456";
        Play.Click(login.button_login);
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
        // The island of the game's rooms (type 20), above the middle one.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(0, 2.5f, 10)));
        Play.Click(UnityEngine.Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        GameObject room = null;
        Assert.True(Net(() => (room = GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/0")) != null, 600));
        Play.Click(room);
        Assert.True(Play.Scene("FKBY_Desks"));
        FKBY_Desks desks = UnityEngine.Object.FindObjectOfType<FKBY_Desks>();
        Assert.True(Net(() => desks.mapDesk != null));
        Play.Click(desks.kQuickPlayButton);
        Assert.True(Play.Scene("GameDNTG"));
        BYMaster master = UnityEngine.Object.FindObjectOfType<BYMaster>();
        Assert.True(Net(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey("10001")));
        return master;
    }

    [Fact]
    public void DashengComesWithItsTipAndMusicIsBrokenForARewardStopsTheCannonsAndLeaves()
    {
        BYMaster master = ToTable();
        Player me = master.PlayerWithId("10001");

        // The boss comes: its tips, its music, the boss on its path.
        Boss_dasheng boss = null;
        Assert.True(Net(() => (boss = UnityEngine.Object.FindObjectOfType<Boss_dasheng>()) != null));
        AudioSource music = Global.go.GetComponent<AudioSource>();
        Assert.Equal("backmusic_ds", music.clip.name);
        Assert.NotNull(GameObject.Find("out_tips"));
        Assert.NotNull(GameObject.Find("jingtou"));
        Assert.Contains(boss, master.FishList);

        // Its first attack warns: the break window opens; the player's shots at its break point break
        // it, and the reward (20 times the cannon's 10) is paid.
        Assert.True(Net(() => boss.BreakState == Boss_dasheng.SkillBreakState.OPEN));
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(boss.GetFishPos()));
        Input.SetMouseButton(0, true);
        UILabel reward = me.transform.Find("dsRewardTip/UIchuc/jlui/group2/pPlane5/New Text").GetComponent<UILabel>();
        Assert.True(Net(() => reward.text == "200", 120));
        Input.SetMouseButton(0, false);

        // The second is not broken: it stops every cannon at the table until its 5 s are over.
        Assert.True(Net(() => me.kCannon.IsPauseFire, 1200));
        Assert.True(Net(() => !me.kCannon.IsPauseFire, 400));

        // After two attacks the boss leaves: the table's music is back.
        Assert.True(Net(() => music.clip.name.StartsWith("theme2")));
        Assert.DoesNotContain(boss, master.FishList);
        string[] errors = Play.Errors.Where(e => !e.StartsWith("{\"type\"")).ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }
}
