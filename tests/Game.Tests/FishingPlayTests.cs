// The fishing game offline at the table: fire and hit, the cannon, a locked
// fish and the assist skills, frenzy, bombs and the freeze. From the start, through the in-client
// BYServer, with the mouse, keys and clicks set as the host sets them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FishingPlayTests
{
    [Fact]
    public void HeldMouseFiresAndACatchPaysTheScoreAndTheRecord()
    {
        BYMaster master = Table();
        Player me = master.self.player;
        BYServer.PlayerInfo info = Me(master);
        BYRoomServer.RoomData room = BYRoomServer.getCurrentRoom();
        long stakes = room.nBetout, payouts = room.nBetin;

        // The mouse pressed over the sea above the cannon, a shot at a time (each bullet lands before
        // the next), until a catch pays: each shot costs the bet, the score is the server's, also on
        // a device whose locale writes decimals with a comma.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Input.SetMousePosition(new Vector3(640, 600, 0));
        try
        {
            for (int shot = 0; shot < 300 && info.nBetin == 0; shot++)
            {
                Input.SetMouseButton(0, true);
                Play.Until(() => false, 1);
                Input.SetMouseButton(0, false);
                Assert.True(Play.Until(() => !master.bulletList.Any(b => b.uid == me.uid), 900));
                Play.Until(() => false, 4);
            }
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }

        Assert.True(info.nBetin > 0);
        Assert.Equal(1000L * info.nShootCount, info.nBetout);
        Assert.Equal(10000000 - info.nBetout + info.nBetin, me.Score);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Game_Fish>(), fish => fish.IsKilled);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Game_Coin>());
        NoErrors();

        // Leaving the table writes the room's totals, this table's stakes and payouts in them.
        UI_Match match = UnityEngine.Object.FindObjectOfType<UI_Match>();
        Play.Click(match.button_back);
        Play.Click(match.back.button_OK);
        Assert.True(Play.Scene("FKBY_Select"));
        JSONObject saved = new JSONObject(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "record.txt")));
        JSONObject totals = saved.list.First(r => (int)r["roomid"].n == room.roomId);
        Assert.True(totals["betout"].n >= stakes + info.nBetout);
        Assert.True(totals["betin"].n >= payouts + info.nBetin);
    }

    [Fact]
    public void CannonSwitchesTypeFromTheWeaponPanelAndStepsTheBet()
    {
        BYMaster master = Table();
        Self self = master.self;
        Player me = self.player;
        BYServer.PlayerInfo info = Me(master);

        // A click on the cannon opens the weapon panel: the normal guns (special guns and their
        // crystals need a unit money of 1 or 10).
        Play.Click(me.gameObject);
        Assert.True(self.panel_weapon.activeSelf);
        Transform guns = self.panel_weapon.transform.Find("Sprite_bg/gun");
        Assert.Equal(new[] { "0", "1", "2", "3", "4", "10" }, Enumerable.Range(0, guns.childCount).Select(i => guns.GetChild(i).name));
        Play.Click(guns.Find("10").gameObject);
        Assert.True(Play.Until(() => me.kCannon.GetGunType() == 10 && !self.panel_weapon.activeSelf, 60));

        // Bet up by the button, down twice by the arrow key: the minimum holds.
        Play.Click(self.button_add);
        Assert.True(Play.Until(() => me.CannonLevel == 2000, 10));
        Assert.Equal(2000, self.current_bullet_mulriple_);
        Assert.Equal(2000, info.nCannonLevel);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal(1000, me.CannonLevel);
        Assert.Equal(1000, info.nCannonLevel);

        // The space key fires the new cannon's shell at the bet.
        Press(KeyCode.Space);
        Game_Bullet shell = master.BulletList.Last(b => b.Gun == me.kCannon);
        Assert.IsType<bullet_normal_05>(shell);
        Assert.Equal(10, shell.Type);
        Assert.Equal(1, info.nShootCount);
        Assert.Equal(1000, info.nBetout);
        NoErrors();
    }

    [Fact]
    public void ClickedFishIsLockedAndTheAssistSkillsChangeTheCannon()
    {
        BYMaster master = Table();
        Player me = master.self.player;
        Game_Gun gun = me.kCannon;
        UI_Match match = UnityEngine.Object.FindObjectOfType<UI_Match>();

        // A click on a fish locks it: the sight shows and the bullet homes on it.
        Game_Fish fish = null;
        Assert.True(Play.Until(() => (fish = master.FishList.OrderBy(f => f.fishId).FirstOrDefault(f => InSight(f))) != null, 900));
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(fish.GetFishPos()));
        Input.SetMouseButton(0, true);
        Play.Until(() => false, 1);
        Input.SetMouseButton(0, false);
        Play.Until(() => false, 1);
        Assert.Same(fish, master.BulletList.Last(b => b.Gun == gun).Target);
        Assert.True(match.frontSight.activeSelf);

        // Speed: a quarter off the fire interval; auto fire: shots with no input.
        float interval = gun.gun.originalIntervalTime;
        AssistSkill[] skills = master.self.assistSkills;
        Play.Click(skills[0].gameObject);
        Assert.Equal(interval * 0.75f, gun.gun.intervalTime);
        Assert.True(me.kSkillEffect.activeSelf);
        int shots = Me(master).nShootCount;
        Play.Click(skills[1].gameObject);
        Assert.True(Play.Until(() => Me(master).nShootCount > shots + 3, 120));

        // Tracking the big fish or the fish king, one at a time: a king that comes is locked.
        Play.Click(skills[2].gameObject);
        Assert.True(gun._trackBigFish);
        Play.Click(skills[3].gameObject);
        Assert.True(gun._trackFishKing);
        Assert.False(gun._trackBigFish);
        NewFish(master, 25);
        Assert.True(Play.Until(() => master.BulletList.Any(b => b.Gun == gun && b.Target != null && b.Target.fishType == Game_Fish.FishType.King), 1200));

        // All off again: the interval and the skill effect go back.
        foreach (int skill in new[] { 0, 1, 3 })
            Play.Click(skills[skill].gameObject);
        Assert.Equal(interval, gun.gun.intervalTime);
        Assert.False(gun._trackFishKing);
        Assert.False(me.kSkillEffect.activeSelf);
        NoErrors();
    }

    // Each cannon's frenzy: 0 fires missiles, 2 lets piranhas loose, 4 drops the turntable.
    [Theory]
    [InlineData(KeyCode.F1, typeof(bullet_missile))]
    [InlineData(KeyCode.F3, typeof(bullet_piranha))]
    [InlineData(KeyCode.F5, typeof(crazy_launcher))]
    public void FullEnergyStartsTheCannonsFrenzyWhoseHitsPay(KeyCode cannon, Type frenzy)
    {
        BYMaster master = Table();
        Player me = master.self.player;
        BYRoomServer.RoomData room = BYRoomServer.getCurrentRoom();
        long frenzyPayouts = room.nCrazyBetIn;
        Press(cannon);

        // Every shot fills the energy; full, it asks the server for the frenzy.
        Input.SetMousePosition(new Vector3(640, 600, 0));
        Input.SetKey(KeyCode.Space, true);
        Assert.True(Play.Until(() => me.kCannon.gun.crazy_energy > 0.2f, 900));
        Assert.False(me.kCannon.isCrazy);
        Assert.True(Play.Until(() => me.kCannon.isCrazy, 3600));
        Assert.Equal(0f, Me(master).getCrazyInfo(me.kCannon.GetGunType()).nowEnergy);
        Assert.True(Play.Until(() => UnityEngine.Object.FindObjectsOfType(frenzy).Length > 0, 600));
        Assert.True(Play.Until(() => !me.kCannon.isCrazy, 700));
        Input.SetKey(KeyCode.Space, false);

        Assert.True(room.nCrazyBetIn > frenzyPayouts);
        NoErrors();
    }

    [Fact]
    public void CaughtEelSweepsTheFishAroundIt()
    {
        BYMaster master = Table();
        ServerMessages server = new ServerMessages(master);

        // An eel (fish 10, path 18) is a bomb: caught (catchsweep), it chains to fish on the
        // screen and the server judges them (catchsweepresult). Eels come until one sweeps a fish.
        JSONObject result = null;
        for (int eel = 0; eel < 5 && result == null; eel++)
        {
            Game_Fish bomb = Catch(master, 18, 10);
            Assert.Contains(server.Tagged("catchsweep"), m => m["body"]["fishid"][0].ToString() == bomb.name);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Fish_Special>());
            Play.Until(() => (result = server.Tagged("catchsweepresult").LastOrDefault()) != null, 30);
        }
        Assert.NotNull(result);
        foreach (JSONObject swept in result["body"][2].list)
            Assert.Null(master.FishWithId(swept[0].ToString()));
        NoErrors();
    }

    [Fact]
    public void CaughtTridentFreezesTheSeaUntilTheLockTimesOut()
    {
        BYMaster master = Table();
        ServerMessages server = new ServerMessages(master);

        // The trident (fish 43, path 33) stops every fish and shows the ice panel; ten seconds on,
        // the server's locktimeout sets them going again.
        Catch(master, 33, 43);
        int timeouts = server.Tagged("locktimeout").Count();
        // (Another seat may catch a fish meanwhile: its death moves it.)
        Game_Fish[] others = master.FishList.Where(f => !f.IsKilled).ToArray();
        Play.Until(() => false, 5);
        Vector3[] stopped = others.Select(f => f.transform.position).ToArray();
        Play.Until(() => false, 10);
        Assert.All(others.Where(f => !f.IsKilled), f => Assert.Equal(stopped[Array.IndexOf(others, f)], f.transform.position));
        GameObject ice = GameObject.Find("panel_Ice(Clone)");
        Assert.True(ice.activeSelf);

        Assert.True(Play.Until(() => server.Tagged("locktimeout").Count() > timeouts, 620));
        Assert.False(ice.activeSelf);
        Play.Until(() => false, 5);
        Assert.Contains(others, f => !f.IsKilled && f.transform.position != stopped[Array.IndexOf(others, f)]);
        NoErrors();
    }

    // The offline table, its server started afresh (as a new start of the app has it), the local
    // player seated and fish in the sea; the log emptied.
    static BYMaster Table()
    {
        Play.Fresh(typeof(BYServer));
        BYMaster master = Play.ToTableOffline();
        Play.Until(() => master.FishList.Count > 0, 120);
        Play.Errors.Clear();
        return master;
    }

    static BYServer.PlayerInfo Me(BYMaster master)
    {
        return master.GetComponent<BYServer>().playersInfo[int.Parse(ZentezaUser.Instance.uid)];
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Play.Until(() => false, 1);
        Input.SetKey(key, false);
        Play.Until(() => false, 5);
    }

    // Well inside the screen (a fish just made sits at the camera for a frame, before its path
    // places it).
    static bool InSight(Game_Fish fish)
    {
        return fish.transform.position.z > 1 && fish.isViewInCam(0.85f, 0.85f);
    }

    // The in-client server sends a fish along one of its solo paths, as its spawners do.
    static void NewFish(BYMaster master, int path)
    {
        typeof(BYServer).GetMethod("newFish", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(master.GetComponent<BYServer>(), new object[] { Global.themeIndex, path });
    }

    // A fish comes along the path; once it is in view a click locks it and the mouse stays down
    // until it is caught (another comes if it swims away). Returns the caught fish, mouse up.
    static Game_Fish Catch(BYMaster master, int path, int fishId)
    {
        for (int tries = 0; tries < 3; tries++)
        {
            NewFish(master, path);
            Game_Fish fish = null;
            Assert.True(Play.Until(() => (fish = master.FishList.LastOrDefault(f => f.fishId == fishId && InSight(f))) != null, 600));
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(fish.GetFishPos()));
            Input.SetMouseButton(0, true);
            Play.Until(() => fish.IsKilled || !fish.isViewInCam(), 1200);
            Input.SetMouseButton(0, false);
            if (fish.IsKilled)
                return fish;
        }
        throw new Exception("no fish " + fishId + " was caught");
    }

    // Stands between the in-client server and the table, keeping what the server sends.
    class ServerMessages : SocketListener
    {
        readonly SocketListener table;
        readonly List<JSONObject> messages = new List<JSONObject>();

        public ServerMessages(BYMaster master)
        {
            BYServer server = master.GetComponent<BYServer>();
            table = server.socketListener;
            server.socketListener = this;
        }

        public IEnumerable<JSONObject> Tagged(string tag)
        {
            return messages.Where(m => m["tag"].str == tag);
        }

        public void SocketReceiveMessage(string message)
        {
            messages.Add(new JSONObject(message));
            table.SocketReceiveMessage(message);
        }

        public void SocketDisconnect(string disconnectInfo) { }
        public void OnSocketDisconnect(string disconnectInfo) { }
        public void OnSocketManagerDisconnect(string errMsg) { }
        public void OnSocketManagerTimeOut(string errMsg) { }
    }

    // No error in the log but the table's own traffic lines (the game logs some messages as
    // errors).
    static void NoErrors()
    {
        string[] errors = Play.Errors.Where(e => !e.StartsWith("{")).ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }
}
