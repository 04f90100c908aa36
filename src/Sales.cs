/*
 * Fills grid_gun with one clone of go_gunItem per shop item, activates each clone's UI_ShopItem
 * with its item, then asks the grid to relayout.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sales : ModuleBase
{
    //初始化item实例
    public GameObject go_gunItem;
    public UIGrid grid_gun;
    //Init初始数据
    public void Init(List<Msg.ShopItem> data)
    {
        foreach (var item in data)
        {
            var go = NGUITools.AddChild(grid_gun.gameObject, go_gunItem);
            var uiGun = go.GetComponent<UI_ShopItem>();
            uiGun.Activate(item);
            go.SetActive(true);

        }
        grid_gun.repositionNow = true;
    }
}
