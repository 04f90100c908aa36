/*
 * Fills the shop's item, gun and card grids once from server lists, while the tab toggles are
 * reset on every call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 商城界面
/// </summary>
public class UI_Shop : ModuleBase {

	public GameObject go_item;
	public UIGrid grid;

	public GameObject go_gun;
	public UIGrid gunGrid;

	public GameObject go_card;
	public UIGrid cardGrid;

	bool hasLoadItem = false;//是否已经加载界面

	public UIToggle tg_gun,tg_item,tg_card;//工具，道具 ，话费卷
	
	public void Init(List<Msg.ShopItem> itemData, List<Msg.ShopItem> gunData, List<Msg.ShopItem> cardData, bool all)
	{
		tg_item.value = true;

		// Gun and card tabs are usable only when all is true; the item tab is always selected
		// first.
		if (all) {
			tg_gun.enabled = true;
			tg_card.enabled = true;
		} else {
			tg_gun.enabled = false;
			tg_card.enabled = false;
		}

		// Both Init overloads share hasLoadItem, so whichever runs first fills the grids, and
		// later calls of either only reset the tabs.
		if (hasLoadItem)
			return;
		
		hasLoadItem = true;


		for (int i = 0; i < itemData.Count; i++) 
		{
			GameObject go = NGUITools.AddChild (grid.gameObject, go_item);
			
			UI_ShopItem shi = go.GetComponent<UI_ShopItem>();
			
			shi.Activate (itemData[i]);
			
			go.SetActive (true);
		}
		// repositionNow asks the UIGrid to lay out the newly added children.
		grid.repositionNow = true;
		
		for (int i = 0; i < gunData.Count; i++) 
		{
			GameObject go = NGUITools.AddChild (gunGrid.gameObject, go_gun);
			
			UI_ShopItem shi = go.GetComponent<UI_ShopItem>();
			
			shi.Activate (gunData[i]);
			
			go.SetActive (true);
		}
		gunGrid.repositionNow = true;
		
		for (int i = 0; i < cardData.Count; i++) 
		{
			GameObject go = NGUITools.AddChild (cardGrid.gameObject, go_card);
			
			UI_ShopItem shi = go.GetComponent<UI_ShopItem>();
			
			shi.Activate (cardData[i]);
			
			go.SetActive (true);
		}
		cardGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Farm variant: one list goes into the item grid, with the gun and card tabs disabled.
	/// </summary>
	public void Init(List<Msg.ShopItem> farmData)
	{
		tg_item.value = true;
		tg_gun.enabled = false;
		tg_card.enabled = false;
		
		if (!hasLoadItem) 
		{
			for (int i = 0; i < farmData.Count; i++) 
			{
				GameObject go = NGUITools.AddChild (grid.gameObject, go_item);
				
				UI_ShopItem shi = go.GetComponent<UI_ShopItem>();
				
				shi.Activate (farmData[i]);
				
				go.SetActive (true);
			}
			grid.repositionNow = true;
			hasLoadItem = true;
		}
	}
}
