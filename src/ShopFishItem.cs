/*
 * Shop entry for one fish; its Buy only writes the fish's name to the debug log.
 */
using UnityEngine;
using Altelix.Debuger;

public class ShopFishItem : BaseShopItem
{
    //数据源
    private FishData fishData;

    //激活鱼
    public void Activate(FishData data)
    {
    }

    //购买
    public void Buy(GameObject button)
    {
        Debuger.Log("button: " + fishData.FishName);
    }

}
