// The fishing app's boot: the player runs scene Startup offline through the loading stages to the
// login scene, with the shipped tables loaded on the way.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartupLoadsTablesAndReachesLoginOffline()
    {
        var errors = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(condition);
        };
        Debug.WriteToConsole = false;
        Application.logMessageReceived += onLog;
        try
        {
            UnityPlayer.Start("Startup", new[] { "platform=PlatformOffline" });
            bool reached = UnityPlayer.RunUntil(() => SceneManager.GetActiveScene().name == "FKBY_Login", 1000);

            Assert.True(reached, "Startup did not reach FKBY_Login: " + string.Join("; ", errors));
            Assert.Equal("FKBY_Login", SceneManager.GetActiveScene().name);
            Assert.Equal(Global.PlatformType.PlatformOffline, Global.platform);
            Assert.Equal(1f, BYResourceManager.getProgress());

            // Rows of both fish tables (the game's own bosses and the shared fish) and the coin table.
            FishInfo fish = FishDefine.getFishInfo(1);
            Assert.NotNull(fish);
            Assert.Equal("小黄鱼", fish.name);
            Assert.True(fish.isCommon);
            Assert.False(FishDefine.getFishInfo(30).isCommon);
            Assert.NotNull(FishDefine.getFishInfo(54));
            Assert.NotNull(FishDefine.getCoinInfo(30));
            Assert.NotNull(WeaponDefine.getWeaponInfo(0));
            Assert.NotNull(PoolDefine.getPrefab("coin"));
            Assert.Empty(errors);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Debug.WriteToConsole = true;
        }
    }
}
