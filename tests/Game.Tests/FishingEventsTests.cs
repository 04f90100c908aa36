// The fishing game offline (issue 3, jobs 11-15 and 17): bosses, fish waves, tasks and prizes, NPC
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

        // At its path's end (30 s) the boss goes and the table's music is back alone.
        Assert.True(Play.Until(() => Boss(master) == null, 31 * 60));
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
    }

    static Game_Fish[] ArrayFish(BYMaster master)
    {
        return master.FishList.Where(fish => fish != null && fish.transform.root.name.StartsWith("array")).ToArray();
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

    // The table logs some of the server's messages as errors (enter, switch_cannon): those are
    // not faults.
    static void NoErrors()
    {
        string[] errors = Play.Errors.Where(e => !e.StartsWith("{\"type\"")).Distinct().ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }
}
