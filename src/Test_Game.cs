/*
 * Loads pool, fish and Array path data with Lua off, then requests fish array arrayid; the loads
 * must come first.
 */
using UnityEngine;

public class Test_Game : MonoBehaviour {

    public string spName;
    public int arrayid = 1;

    private void OnEnable()
    {
        PlatformGameDefine.game.GameScene = "GameDNTG";

        Global.useLua = false;
        PoolDefine.load();
        FishDefine.load();
        FishPathManager.loadScenePath("Array");

        GameObject bossEffect = FishPathManager.getFishArrayWithID("Array", arrayid, null);
    }
}
