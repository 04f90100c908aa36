/*
 * Fills one shop row from a Msg.ShopItem. Activate sets the name and price, picks the icon, scale
 * and remark by the item's type from FishDefine, and binds the buy button, which opens the confirm
 * dialog with this data as a BuyItem request.
 */
using UnityEngine;
using Msg;

/// <summary>
/// Shop界面的item
/// </summary>
public class UI_ShopItem : BaseShopItem {
    /// <summary>
    /// 商城item数据
    /// </summary>
	private Msg.ShopItem data;
    /// <summary>
    /// 商品
    /// </summary>
	private Msg.Item item;
	/// <summary>
	/// 激活Shopitem
	/// </summary>
	/// <param name="data"></param>
	public void Activate(Msg.ShopItem data)
	{
		this.data = data;
		
		LabelName.text = data.Name;
		LabelPrice.text = data.Price.ToString ();
		
		// Icon and remark come from a different FishDefine table per type; a type not listed here
		// leaves them as they were.
		Msg.ItemType itemType = FishDefine.GetItemTypeById(data.Id);
		
		if (itemType == Msg.ItemType.Stone) 
		{
			//FishStoneItem
			FishStoneData fsd = FishDefine.GetStoneDataByItemId(data.Id);
			fishIcon.spriteName = fsd.SpriteName;
			fishIcon.MakePixelPerfect (fsd.SpriteScale);
			LabelRemarks.text = string.Empty;
		}
		else if (itemType == Msg.ItemType.ExchangeCard)
		{
			fishIcon.spriteName = FishDefine.GetExCardItem [data.Id].SpriteName;
			// Exchange cards are drawn at 0.75 of their configured scale and Other items at 0.9.
			fishIcon.MakePixelPerfect (FishDefine.GetExCardItem [data.Id].SpriteScale * 0.75f);
			LabelRemarks.text = string.Empty;
		}
		else if (itemType == Msg.ItemType.FishFood)
		{
			ShopItemData sid = FishDefine.GetShopItemDataByItemId(data.Id);

			fishIcon.spriteName = sid.SpriteName;
			fishIcon.MakePixelPerfect (sid.SpriteScale);
			LabelRemarks.text = sid.Remarks;
		}
		else if(itemType == Msg.ItemType.Diamond)
		{
			ShopItemData sid = FishDefine.GetShopItemDataByItemId(data.Id);
			fishIcon.spriteName = sid.SpriteName;
			fishIcon.MakePixelPerfect (sid.SpriteScale);
			LabelRemarks.text = string.Empty;
		}
		else if (itemType == Msg.ItemType.Other)
		{
			fishIcon.spriteName = FishDefine.GetOtherItem[data.Id].SpriteName;
			fishIcon.MakePixelPerfect (FishDefine.GetOtherItem[data.Id].SpriteScale*0.9f);
			LabelRemarks.text = string.Empty;
		}
		else if(itemType == Msg.ItemType.Gun)
		{
			fishIcon.spriteName = FishDefine.GetGunItem[data.Id].SpriteName;
			fishIcon.MakePixelPerfect(FishDefine.GetGunItem[data.Id].SpriteScale);
			// Only guns and fish food fill the remark label, guns with their UseTime.
			LabelRemarks.text = FishDefine.GetGunItem[data.Id].UseTime;
		}

		UIEventListener.Get (ButtonEnter.gameObject).onClick = Buy;
	}
	//点击buy
    public void Buy( GameObject button)
    {
		// UIConfirmFrame casts the parameter back to Msg.ShopItem for BuyItem, so data must be
		// passed as is.
		UIHelper.ShowConfirmFrame (string.Format("是否花费{0}金币购买{1}", data.Price, data.Name), UIConfirmFrame.ConfirmFrameType.BuyItem, data);
    }
}
