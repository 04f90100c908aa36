// The fishing app's boot: the player runs scene Startup offline through the loading stages to the
// login scene, with the shipped tables loaded on the way.
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartupLoadsTablesAndReachesLoginOffline()
    {
        Play.Boot("platform=PlatformOffline");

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
        Assert.Empty(Play.Errors);
    }
}
