/*
 * Shows a dropped item icon that pops and then flies into the bag button. Init resolves the item
 * type and picks the background and icon sprites, showing either the stone slot or the item slot.
 * Pop resets the scale to 1 and shrinks it to 0.5 over 2 s. onComplete then moves the icon to the
 * bag button over 1 s while scaling it to 0.2, and recycles it at the end.
 */
using DG.Tweening;
using Msg.ClientMessage;
using UnityEngine;

public class Game_Drop : MonoBehaviour
{
    public UISprite sp_stoneIcon;
    public UISprite sp_itemIcon;
    public UISprite sp_bg;

    void Start()
    {

    }

    public void Init(int itemId, int num)
    {
        Msg.KindType type;
        Msg.ItemType itemType = FishDefine.GetItemTypeById(itemId, out type);
        if (itemType == Msg.ItemType.Stone)//碎片
        {
            // Stone items of the fish or gun kind use the stone icon slot; other stone kinds show
            // the same stone sprite in the item icon slot.
            if (type == Msg.KindType.FishStone || type == Msg.KindType.GunStone)
            {
                sp_bg.spriteName = "stone_bg";
                StoneData stoneData = FishDefine.GetStoneDataByItemId(itemId);
                sp_stoneIcon.spriteName = stoneData.SpriteName;
                sp_stoneIcon.MakePixelPerfect();
                sp_stoneIcon.gameObject.SetActive(true);
                sp_itemIcon.gameObject.SetActive(false);
            }
            else
            {
                sp_bg.spriteName = "stone_bg";
                StoneData stoneData = FishDefine.GetStoneDataByItemId(itemId);
                sp_itemIcon.spriteName = stoneData.SpriteName;
                sp_itemIcon.MakePixelPerfect();
                sp_stoneIcon.gameObject.SetActive(false);
                sp_itemIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            sp_bg.spriteName = "item_bg";
            if (itemType == Msg.ItemType.Other)
            {
                // For Other and ExchangeCard items, the sprite changes only if the id is in the
                // matching table; otherwise the pooled icon keeps whatever sprite it last showed.
                if (FishDefine.GetOtherItem.ContainsKey(itemId))
                {
                    sp_itemIcon.spriteName = FishDefine.GetOtherItem[itemId].SpriteName;
                }
            }
            else if(itemType==Msg.ItemType.ExchangeCard)
            {
                if (FishDefine.GetExCardItem.ContainsKey(itemId))
                {
                    sp_itemIcon.spriteName = FishDefine.GetExCardItem[itemId].SpriteName;
                }
            }
            sp_itemIcon.MakePixelPerfect();
            sp_stoneIcon.gameObject.SetActive(false);
            sp_itemIcon.gameObject.SetActive(true);
        }

        Pop();
    }

    void Pop()
    {
        this.gameObject.transform.localScale = Vector3.one;

        transform.DOScale(Vector3.one * 0.5f, 2.0f)
            .OnComplete(onComplete);
    }

    void onComplete()
    {
        transform.DOMove(FKBY_Singleton<UI_Match>.Instance.function.button_bag.transform.position, 1.0f)
            .OnComplete(onFinished);

        transform.DOScale(Vector3.one * 0.2f, 1.0f);
    }

    void onFinished()
    {
        gameObject.Recycle();
    }
}
