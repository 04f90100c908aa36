/*
 * Shows one stone item's detail page. Init fills the labels from the item and its FishStoneData,
 * and the sale and make buttons open the confirm dialog with this item. A BagData item-changed
 * listener, kept from Start to OnDestroy, keeps the shown count current.
 */
using UnityEngine;
using System;

/// <summary>
/// fishnote里item的详细信息
/// </summary>
public class UI_MoreFishStoneInfo : MonoBehaviour {

	public UILabel lb_name;
	public UILabel lb_num;
	public UILabel lb_price;
	public UILabel lb_get;
	public UILabel lb_desc;
	public UISprite sp_icon; 
	public UIButton bt_sale;
	public UIButton bt_make;
	public UIButton bt_close;
	Msg.Item stoneItem;
	FishStoneData fishSData;

	// Use this for initialization
	void Start () {
		EventDelegate.Add (bt_close.onClick, OnClose);
		EventDelegate.Add (bt_sale.onClick, OnSale);
		EventDelegate.Add (bt_make.onClick, OnMake);
		BagData.OnItemChanged += BagData_OnItemChanged;
	}

	/// <summary>
	/// 赋值
	/// </summary>
	/// <param name="item">Item.</param>
	public void Init(Msg.Item item)
	{
		stoneItem = item;
		lb_name.text = "[b]" + item.Name;
		fishSData = FishDefine.GetStoneDataByItemId (item.Id);
		lb_get.text = fishSData.GetPlace;
		lb_price.text = fishSData.Price.ToString ();
		sp_icon.spriteName = fishSData.SpriteName;
		sp_icon.MakePixelPerfect ();
		lb_desc.text = fishSData.Desc;
		UpdateNum ();
	}

	public void UpdateNum()
	{
		lb_num.text = stoneItem.Num.ToString ();
	}

	// 回收
	void OnSale()
	{
		AudioHelper.getInstance().PlayOnClickAudio ("onClick");

		// The {0} placeholder takes the count chosen in the confirm dialog, which sells this item.
		UIHelper.ShowConfirmFrame("回收可获得{0}×"+fishSData.Price+"金币，是否回收？", UIConfirmFrame.ConfirmFrameType.SaleFishStone, stoneItem);

	}

	// 合成
	void OnMake()
	{
		AudioHelper.getInstance().PlayOnClickAudio ("onClick");

		//Farm特殊处理
		if (Application.loadedLevelName.Equals ("FKBY_GameFarm")) {
			if(stoneItem.Kind == Msg.KindType.GunStone)
			{
			}
		} else {	
			// Outside the farm, fish stones are not exchanged here; a message is shown instead of
			// the dialog.
			if (stoneItem.Kind == Msg.KindType.FishStone) 
			{
				//养鱼池
				UIHelper.ShowMessage("请到养鱼池里面直接合成", 2);
				return;
			}
		}
		
		UIHelper.ShowConfirmFrame("当前兑换需要{0}×"+stoneItem.CombNeedStone+"碎片，是否兑换？", UIConfirmFrame.ConfirmFrameType.Exchange, stoneItem);

	}

	// 关闭
	void OnClose()
	{
		AudioHelper.getInstance().PlayOnClickAudio ("onClick");
	}



	void BagData_OnItemChanged (Msg.Item it)
	{
		if (it.Id == stoneItem.Id) 
		{
			// Only an update for the shown item's id changes the count; other items are ignored.
			stoneItem.Num = it.Num;
			UpdateNum ();
		}
	}
	void OnDestroy()
	{
		BagData.OnItemChanged -= BagData_OnItemChanged;
	}
}
