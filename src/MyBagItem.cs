/*
 * Shows one bag item. Activate fills its name and count, takes the icon from the gun, other or
 * exchange-card table chosen by item type, and subscribes to BagData.OnItemChanged to keep the
 * count current; Close and OnDestroy both drop that subscription.
 */
using UnityEngine;
using Msg;

public class MyBagItem : BaseShopItem
{
    //数据源
Msg.Item item;

public void Activate(Msg.Item item)
    {
        this.item = item;
        LabelName.text = item.Name;
        LabelText.text = string.Format("{0}", item.Num);

    // Other item types leave the icon's sprite as it was; the 0.65 and 0.6 factors shrink the
    // table scale for two of the types.
    if (item.Type == Msg.ItemType.Gun)
        {
        fishIcon.spriteName = FishDefine.GetGunItem[item.Id].SpriteName;
        fishIcon.MakePixelPerfect(FishDefine.GetGunItem[item.Id].SpriteScale);
    }
        else if (item.Type == Msg.ItemType.Other)
        {
        fishIcon.spriteName = FishDefine.GetOtherItem[item.Id].SpriteName;
        fishIcon.MakePixelPerfect(FishDefine.GetOtherItem[item.Id].SpriteScale*0.65f);
    }
        else if (item.Type == Msg.ItemType.ExchangeCard)
        {
        fishIcon.spriteName = FishDefine.GetExCardItem[item.Id].SpriteName;
        fishIcon.MakePixelPerfect(FishDefine.GetExCardItem[item.Id].SpriteScale*0.6f);
    }
    // Subscribes on Activate, replacing any earlier subscription, so an entry holds at most one handler.
    BagData.OnItemChanged -= BagData_OnBagChanged;
    BagData.OnItemChanged += BagData_OnBagChanged;
    }
void BagData_OnBagChanged(Msg.Item it)
{
    // Any bag change rereads Num from the item stored by Activate.
    LabelText.text = string.Format("{0}", item.Num);
}

//购买
    public void Buy(GameObject button)
    {  
    }

    //关闭窗口
    public void Close()
    {
        BagData.OnItemChanged -= BagData_OnBagChanged;
    }

    void OnDestroy()
    {
        BagData.OnItemChanged -= BagData_OnBagChanged;
    }
}
