/*
 * Fills five NGUI grids with bag widgets built from the BagData collections: fish stones, gun
 * stones, exchange cards, other items and guns. For each category, CreatItem compares the cached
 * widget list with the data count. When the counts differ, it destroys every widget and clones new
 * ones from the category's template. When they match, it re-activates the existing widgets with
 * the current entries, matched by position. Fish and gun stone widgets report clicks to
 * EnterMoreFishStoneInfo, which swaps the bag for the detail panel. Init is the entry point, and
 * calling it again refreshes the grids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Msg;

public class Bag :ModuleBase {

    public UIGrid grid_gunStone;
    public UIGrid grid_fishStone;
    public GameObject go_gunStone;
    public GameObject go_fishStone;
    public GameObject go_exchangeCard;
    public UIGrid grid_exchangeCard;
    public GameObject go_otherItem;
    public UIGrid grid_otherItem;
    public GameObject go_gun;
    public UIGrid grid_gun;
    public UI_MoreFishStoneInfo panel_moreStoneInfo;
    /// <summary>
    /// Each list holds the live widgets of one category in the enumeration order of the matching
    /// BagData dictionary, so position i corresponds to the i-th entry.
    /// </summary>
    List<ShopStoneItem> fishStoneMsgs = new List<ShopStoneItem>();
    List<ShopStoneItem> gunStoneMsgs = new List<ShopStoneItem>();
    List<MyBagItem> exchangeCardMsgs = new List<MyBagItem>();
    List<MyBagItem> otherItemMsgs = new List<MyBagItem>();
    List<MyBagItem> gunMsgs = new List<MyBagItem>();
    public void Init()
    {
        CreatItem();
    }
    void CreatItem()
    {
        // A rebuild happens only when the counts differ. With 3 widgets and 4 stones, the 3 old
        // objects are destroyed and 4 new ones are cloned. With 4 and 4, nothing is created.
        if (fishStoneMsgs.Count != BagData.FishStone.Count)
        {
            for (int i = 0; i < fishStoneMsgs.Count; i++)
            {
                // Unity's Destroy removes the object at the end of the frame, so the list is
                // cleared immediately below to stop the stale references from being reused.
                Destroy(fishStoneMsgs[i].gameObject);
            }
            fishStoneMsgs.Clear();

            foreach (KeyValuePair<int, Item> itemPrefab in BagData.FishStone)
            {
                // Clones the hidden template as a child of the grid. The clone is then activated
                // because the template itself stays inactive.
                GameObject go = NGUITools.AddChild(grid_fishStone.gameObject, go_fishStone);
                go.SetActive(true);
                ShopStoneItem bagItem = go.GetComponent<ShopStoneItem>();
                // Each fresh widget subscribes once, and old widgets are destroyed rather than
                // reused, so the handler is not stacked.
                bagItem.StoneHandler += EnterMoreFishStoneInfo;
                bagItem.Activate(itemPrefab.Value);
                fishStoneMsgs.Add(bagItem);
            }
            // Asks the grid to lay out its children again on its next update, after the child set
            // changed.
            grid_fishStone.repositionNow = true;
        }
        else
        {
            // Counts match, so widgets are reused by position. If the dictionary holds different
            // keys with the same count, widgets are re-bound to the new entries without being
            // recreated.
            int index = 0;
            foreach (KeyValuePair<int, Item> itemPrefab in BagData.FishStone)
            {
                fishStoneMsgs[index].Activate(itemPrefab.Value);
                index ++;
            }
        }

        
        if (gunStoneMsgs.Count != BagData.GunStone.Count)
        {
            for (int i = 0; i < gunStoneMsgs.Count; i++)
            {
                Destroy(gunStoneMsgs[i].gameObject);
            }
            gunStoneMsgs.Clear();

            foreach (KeyValuePair<int, Item> itemPrefab in BagData.GunStone)
            {
                GameObject go = NGUITools.AddChild(grid_gunStone.gameObject, go_gunStone);
                go.SetActive(true);
                ShopStoneItem bagItem = go.GetComponent<ShopStoneItem>();
                // Gun stones use the same detail handler as fish stones, so both open the same
                // panel.
                bagItem.StoneHandler += EnterMoreFishStoneInfo;
                bagItem.Activate(itemPrefab.Value);
                gunStoneMsgs.Add(bagItem);
            }
            grid_gunStone.repositionNow = true;
        }
        else
        {
            int index = 0;
            foreach (KeyValuePair<int, Item> itemPrefab in BagData.GunStone)
            {
                gunStoneMsgs[index].Activate(itemPrefab.Value);
                index++;
            }
        }
        if (exchangeCardMsgs.Count != BagData.ExchangeCard.Count)
        {
            for (int i = 0; i < exchangeCardMsgs.Count; i++)
            {
                Destroy(exchangeCardMsgs[i].gameObject);
            }
            exchangeCardMsgs.Clear();

            foreach (KeyValuePair<int, Item> itemPrefab in BagData.ExchangeCard)
            {
                
                // Exchange cards, other items and guns get no click handler. They are activated
                // after being filled and added to the list.
                GameObject go = NGUITools.AddChild(grid_exchangeCard.gameObject, go_exchangeCard);
                MyBagItem bagItem = go.GetComponent<MyBagItem>();
                
                bagItem.Activate(itemPrefab.Value);
                exchangeCardMsgs.Add(bagItem);
                go.SetActive(true);
            }
            grid_exchangeCard.repositionNow = true;
        }
        else
        {
            int index = 0;
            foreach (KeyValuePair<int, Item> itemPrefab in BagData.ExchangeCard)
            {
                exchangeCardMsgs[index].Activate(itemPrefab.Value);
                index++;
            }
        }


        if (otherItemMsgs.Count != BagData.OtherItem.Count)
        {
            for (int i = 0; i < otherItemMsgs.Count; i++)
            {
                Destroy(otherItemMsgs[i].gameObject);
            }
            otherItemMsgs.Clear();

            foreach (KeyValuePair<int, Item> itemPrefab in BagData.OtherItem)
            {
                GameObject go = NGUITools.AddChild(grid_otherItem.gameObject, go_otherItem);
                MyBagItem bagItem = go.GetComponent<MyBagItem>();
                bagItem.Activate(itemPrefab.Value);
                otherItemMsgs.Add(bagItem);
                go.SetActive(true);
            }
            grid_otherItem.repositionNow = true;
        }
        else
        {
            int index = 0;
            foreach (KeyValuePair<int, Item> itemPrefab in BagData.OtherItem)
            {
                otherItemMsgs[index].Activate(itemPrefab.Value);
                index++;
            }
        }


        if (gunMsgs.Count != BagData.Gun.Count)
        {
            for (int i = 0; i < gunMsgs.Count; i++)
            {
                Destroy(gunMsgs[i].gameObject);
            }
            gunMsgs.Clear();

            foreach (KeyValuePair<int, Item> itemPrefab in BagData.Gun)
            {
                GameObject go = NGUITools.AddChild(grid_gun.gameObject, go_gun);
                MyBagItem bagItem = go.GetComponent<MyBagItem>();
                bagItem.Activate(itemPrefab.Value);
                gunMsgs.Add(bagItem);
                go.SetActive(true);
            }
            grid_gun.repositionNow = true;
        }
        else
        {
            int index = 0;
            foreach (KeyValuePair<int, Item> itemPrefab in BagData.Gun)
            {
                gunMsgs[index].Activate(itemPrefab.Value);
                index++;
            }
        }
    }

    /// <summary>
    /// Hides the bag and activates the detail panel before passing it the clicked item.
    /// </summary>
    void EnterMoreFishStoneInfo(Item item)
    {
        this.gameObject.SetActive(false);
        panel_moreStoneInfo.gameObject.SetActive(true);
        panel_moreStoneInfo.Init(item);
    }

}
