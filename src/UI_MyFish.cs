/*
 * Builds the farm's fish list and compound list. Fish rows follow BagData.Fish and open the farm's
 * more-info view when clicked, while compound rows are made once from FishDefine.FishMakeDatas and
 * open the compound view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 渔获界面
/// </summary>
public class UI_MyFish : MonoBehaviour {

	public GameObject go_fishItem;
	public UIGrid grid_myFish;
	public GameObject go_compFishItem;
	public UIGrid grid_compFish;

	private List<MyFishItem> myFishMsg = new List<MyFishItem>();
	private List<FishMakeItem> makeFishMsg = new List<FishMakeItem>();

	public void Init()
	{
		// Rows are rebuilt only when the count changes. Otherwise the existing rows are refilled
		// in place, the i-th row taking the i-th entry in BagData.Fish's current enumeration
		// order.
		if (myFishMsg.Count != BagData.Fish.Count) 
		{
			for (int i = 0; i < myFishMsg.Count; i++) 
			{
				Destroy (myFishMsg [i].gameObject);
			}
			myFishMsg.Clear ();
			foreach(KeyValuePair<int,Msg.Item> kvp in BagData.Fish)
			{	
				GameObject go = NGUITools.AddChild (grid_myFish.gameObject, go_fishItem);

				MyFishItem mfi = go.GetComponent<MyFishItem>();

				mfi.Activate (kvp.Value);
				mfi.fishItemHandler += FKBY_Singleton<UI_Farm>.Instance.EnterMoreInfo;
				myFishMsg.Add (mfi);

				go.SetActive (true);
			}
			grid_myFish.repositionNow = true;
		} 
		else 
		{
			int i = 0;
			foreach(KeyValuePair<int,Msg.Item> kvp in BagData.Fish)
			{
				myFishMsg [i].Activate (kvp.Value);				
				i++;
			}
		}

		// Built only on the first call.
		if (makeFishMsg.Count == 0) 
		{
			for (int i = 0; i < FishDefine.FishMakeDatas.Length; i++) 
			{
				GameObject go = NGUITools.AddChild (grid_compFish.gameObject, go_compFishItem);
				
				FishMakeItem fmi = go.GetComponent<FishMakeItem>();
				
				fmi.Activate (FishDefine.FishMakeDatas[i]);
				fmi.ClickHandler += FKBY_Singleton<UI_Farm>.Instance.EnterCompound;
				makeFishMsg.Add (fmi);
				
				go.SetActive (true);
			}
			grid_compFish.repositionNow = true;
		}
		
	}

}
