// Lua mode and the Lua bindings: scripts run on the framework's Lua state (KeraLua) and reach the
// game's C# side through the registered wraps; in Lua mode the boot goes through the framework
// stand-in and calls the Lua entry points.
using System.IO;
using LuaInterface;
using SimpleFramework;
using UnityEngine;
using Xunit;

public class LuaTests
{
    [Fact]
    public void LuaChunkCallsIntoTheGameThroughTheWraps()
    {
        // The fish paths' scenes as a new start of the app loads them (an earlier test's tables
        // loaded others, which leave FishIds as their own).
        typeof(FishPathManager).GetField("mapSceneFishPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Play.Boot("platform=PlatformOffline");
        LuaScriptMgr lua = AppFacade.Instance.GetManager<LuaScriptMgr>("LuaScriptMgr");

        object[] r;
        try
        {
            r = lua.DoString(@"
            Global.SetSpecialGunId(16)
            local rooms = BYWebServer.getRoomInfo(15)
            FKBYConnectDefine.BAG_URL = 'http://127.0.0.1/bag'
            local ids = FishPathManager.FishIds
            return Global.specialGunId, rooms.Count, rooms[0]['room_name'].str, rooms[5]['unit_money'].n,
                GameConfig.get('HallQuickPlayError'), FKBYConnectDefine.BAG_URL, ids.Count, ids[0],
                Global.platform == Global.PlatformType.PlatformOffline");
            Assert.Equal("http://127.0.0.1/bag", FKBYConnectDefine.BAG_URL);
        }
        finally
        {
            // The bag's address is the app's own again (a static: the next tests' runs would keep it).
            FKBYConnectDefine.BAG_URL = null;
        }

        Assert.Equal(6, Global.specialGunId);
        Assert.Equal(new object[] { 6.0, 6.0, "火焰风暴", 1.0, "没有适合您的房间，请稍后再试", "http://127.0.0.1/bag",
            (double)FishPathManager.FishIds.Count, (double)FishPathManager.FishIds[0], true }, r);

        // a Game_Fish handed to Lua is read and written through its wrap
        GameObject go = new GameObject("fish");
        go.SetActive(false);
        Game_Fish fish = go.AddComponent<Game_Fish>();
        LuaFunction setId = (LuaFunction)lua.DoString("return function(f) f.fishId = 21 return f.fishId, f == f end")[0];
        Assert.Equal(new object[] { 21.0, true }, setId.Call(fish));
        Assert.Equal(21, fish.fishId);

        // the wrong number of arguments is the wrap's Lua error
        r = lua.DoString("return pcall(Global.SetSpecialGunId, 16, 17)");
        Assert.Equal(false, r[0]);
        Assert.Equal("no overload for method 'Global.SetSpecialGunId' takes '2' arguments", r[1]);
        Assert.Throws<LuaScriptException>(() => lua.DoString("GameConfig.get()"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void LuaModeBootCallsTheLuaEntryPoints()
    {
        string luaFolder = Path.Combine(Application.streamingAssetsPath, "lua");
        // The fishing app's game scene (PlatformGameDefine.game may still be what an earlier test's
        // start built; this start puts the app's own back).
        string scene = new GameEntityCJFKBY().GameScene;
        Directory.CreateDirectory(Path.Combine(luaFolder, "Logic"));
        File.WriteAllText(Path.Combine(luaFolder, "Logic", "Game.lua"), @"
            calls = {}
            " + scene + @" = " + scene + @" or {}
            Game = Game or {}
            function Game.OnInitOK() calls[#calls + 1] = 'Game.OnInitOK ' .. tostring(Global.useLua) end
            function " + scene + @".Awake(go) calls[#calls + 1] = 'Awake ' .. go.name end
            function " + scene + @".Start() calls[#calls + 1] = 'Start' end");
        try
        {
            Play.Boot("platform=PlatformOffline", "isLua=true");
            Assert.True(Global.useLua);

            // BYInit (a root script of the Lua game scene) waits for the framework, then puts
            // the game scene's object under a LuaBehaviour
            new GameObject("BYInit").AddComponent<BYInit>();
            Assert.True(Play.Until(() => GameObject.Find(scene) != null, 10));
            Play.Until(() => false, 2);
            Assert.NotNull(GameObject.Find(scene).GetComponent<LuaBehaviour>());
            Assert.Null(GameObject.Find("BYInit"));

            object[] calls = LuaScriptMgr.Instance.DoString("return table.concat(calls, ';')");
            Assert.Equal("Game.OnInitOK true;Awake " + scene + ";Start", calls[0]);

            // an object with no Lua script: nothing is called and nothing fails
            new GameObject("FKBY_NoScript").AddComponent<LuaBehaviour>();
            Play.Until(() => false, 2);
            Assert.Empty(Play.Errors);
        }
        finally
        {
            Directory.Delete(luaFolder, true);
        }
    }
}
