/*
 * Shows a stone or fish item with a button that passes the item to StoneHandler. Stones show their
 * count against the number needed, with a progress bar; fish show the icon and count; other types
 * show only their name.
 */
using UnityEngine;
using System;
using Altelix.Debuger;
using Msg;

public class ShopStoneItem : BaseShopItem
{
    Msg.Item item;
    public UIProgressBar StoneProgress;

    public Action<Msg.Item> StoneHandler;

    public override void Activate(Msg.Item item)
    {
        // Subscribes to bag changes only in the farm scene. OnDestroy unsubscribes in every
        // scene.
        if (Application.loadedLevelName.Equals("FKBY_GameFarm"))
        {
            BagData.OnItemChanged += BagData_OnItemChanged;
        }
        this.item = item;
        LabelName.text = item.Name;
        int num = item.Num;
        if (item.Type == Msg.ItemType.Stone)
        {
            FishStoneData fd = FishDefine.GetStoneDataByItemId(item.Id);
            // E.g. 3 stones of 10 needed shows 3/10 and a bar value of 0.3; the float cast keeps
            // 3/10 from dividing to 0.
            LabelText.text = string.Format("{0}/{1}", num, fd.NeedNumber);
            fishIcon.spriteName = fd.SpriteName;
            fishIcon.MakePixelPerfect(fd.SpriteScale);
            StoneProgress.value = (float)num / fd.NeedNumber;
        }
        else if (item.Type == Msg.ItemType.Fish)
        {
            var fd = FishDefine.GetFishDataByItemId(item.Id);          
            fishIcon.spriteName = fd.SpriteName;

            LabelText.text = item.Num.ToString();
        }

        // Assignment replaces any earlier click delegate on the button.
        UIEventListener.Get(ButtonEnter.gameObject).onClick = Buy;
    }

    void BagData_OnItemChanged(Msg.Item it)
    {
    }


    public void Buy(GameObject button)
    {
        if (StoneHandler != null)
        {
            StoneHandler(item);
        }
    }

    public void OnDestroy()
    {
        BagData.OnItemChanged -= BagData_OnItemChanged;
    }
}
