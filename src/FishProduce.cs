/*
 * Shows what a farm fish has just produced: the drop popup (UI_FishDorp, taken from the pool under
 * the farm screen) falls from the fish with one mark per item it gave. The codes are Game_Fish's:
 * 0 experience, 1 food, 2 stone, 3 diamond; the items themselves reach the bag through the farm
 * server's reply.
 */
using System.Collections.Generic;
using Altelix.Debuger;
using UnityEngine;

public static class FishProduce
{
    public static void MakeProduce(Game_Fish gf, List<int> itType)
    {
        bool exp = itType.Contains(0);
        bool food = itType.Contains(1);
        bool stone = itType.Contains(2);
        bool diamond = itType.Contains(3);
        if (gf == null || !(exp || food || stone || diamond))
        {
            return;
        }
        GameObject prefab = PoolDefine.getPrefab("UI_FishDorp");
        if (prefab == null)
        {
            Debuger.LogError("no UI_FishDorp prefab for the fish produce");
            return;
        }
        UI_Farm uiFarm = FKBY_Singleton<UI_Farm>.Instance;
        GameObject go = prefab.Spawn(uiFarm.transform);
        go.transform.position = UIHelper.WorldToUI(gf.GetFishPos());
        go.transform.localScale = Vector3.one;
        UI_FishDorp drop = go.GetComponent<UI_FishDorp>();
        drop.Init(diamond, exp, food, stone);
    }
}
