/*
 * Shows one owned fish species. Activate(Msg.Item) looks up the fish data by item id, fills the
 * labels and icon, and subscribes to bag changes; the handler keeps the count current and hides
 * the entry while none are owned. NGUI's OnClick message passes the fish data to fishItemHandler.
 */
using System;
using UnityEngine;
using Altelix.Debuger;
using Msg;

public class MyFishItem : BaseShopItem
{
    //数据源
    private FishData fishData;

    Msg.Item item;
    //单击时托管事件
    public Action<FishData> fishItemHandler;

    //激活鱼
    public void Activate(FishData data)
    {
    }

    public void Activate(Msg.Item item)
    {
        this.item = item;
        fishData = FishDefine.GetFishDataByItemId(item.Id);
        LabelName.text = fishData.FishName;
        LabelText.text = string.Format("{0}条", item.Num);
        LabelRemarks.text = fishData.FishType;       
        LabelPrice.text = fishData.Price.ToString();        
        fishIcon.spriteName = fishData.SpriteName;
        fishIcon.MakePixelPerfect();
        // Removing before adding keeps one subscription however often Activate runs.
        BagData.OnItemChanged -= Bagdata_OnBagChanged;
        BagData.OnItemChanged += Bagdata_OnBagChanged;
        UIEventListener.Get(ButtonEnter.gameObject).onClick = ButtonClick;
    }
    void Bagdata_OnBagChanged(Msg.Item item)
    {
        // Reacts only to fish items of this entry's species, reading the count from BagData.Fish
        // and treating a missing key as 0.
        if (item.Type == Msg.ItemType.Fish && fishData.FishItemId == item.Id)
        {
            int num = BagData.Fish.ContainsKey(item.Id) ? BagData.Fish[item.Id].Num : 0;
            // A hidden entry stays subscribed until OnDestroy, so it reappears when the count
            // rises again.
            if (num > 0)
            {
                NGUITools.SetActive(gameObject, true);
            }
            else
            {
                NGUITools.SetActive(gameObject, false);
            }
            LabelText.text = string.Format("{0}条", num);
        }
    }
    //单击按钮
    public void ButtonClick(GameObject button)
    {
    }

    private void OnClick()
    {
        if (fishItemHandler != null)
        {
            fishItemHandler(fishData);
            Debuger.Log("详细信息");
        }
    }

    public void OnDestroy()
    {
        BagData.OnItemChanged -= Bagdata_OnBagChanged;
    }
}
