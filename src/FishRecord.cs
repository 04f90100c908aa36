/*
 * Lists per-fish-type kill counts and bet totals in a scrollable NGUI grid. It covers the room in
 * gameRecord.currentRoomId or, when that id is -1, every room except room 0. RefreshPanel runs on
 * enable: it hides all pooled rows, then walks each selected room's fishDieRecordInfo and adds
 * every record to the row named after its fish type, creating that row the first time the type
 * appears. Rows share one pool in listItem whose first nUseCount entries are active.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishRecord : MonoBehaviour {

	public GameObject itemPrefab; 
	public UIScrollView scrollView;
	public UIGrid itemParent;

	List<GameObject> listItem; //所有列表
	int nUseCount;

	public GameObject panelData;
	public GameObject panelNoneData;

	public BYGameRecord gameRecord {
		get;
		set;
	}

	void OnEnable() {
		RefreshPanel ();
	}

	public void RefreshPanel() {
		
		// Does nothing until gameRecord is set and room data is loaded.
		if (gameRecord == null || BYRoomServer.mapRoomData == null)
			return;

		if (null == listItem) {
			listItem = new List<GameObject> ();
		}
		BYRoomServer.RoomData curRoom = null;
		// An id that is neither -1 nor present in mapRoomData switches to the no-data panel.
		if (gameRecord.currentRoomId == -1 || BYRoomServer.mapRoomData.TryGetValue (gameRecord.currentRoomId, out curRoom)) 
		{
			panelData.SetActive (true);
			panelNoneData.SetActive (false);

			ResetItem ();

			//show item
			foreach (var room in BYRoomServer.mapRoomData) {
				BYRoomServer.RoomData data = room.Value;
				if (gameRecord.currentRoomId != -1) {
					if (curRoom != data)
						continue;
				} else {
					if (data.roomId == 0)
						continue;
				}

				// Bet values are divided by the room id, so 3000 in room 100 adds 30. Die counts
				// are added unscaled.
				float ratio = 1f; //比例换算
				if (data.roomId != 0)
					ratio = 1f/data.roomId;

				List<BYRoomServer.FishDieRecord> listData = data.fishDieRecordInfo;
				for (int i = 0; i < listData.Count; i ++) {
					//添加
					BYRoomServer.FishDieRecord record = listData [i];
					// Records of the same fish type, from one room or several, add into one row,
					// whose name comes from the record that created it.
					FishRecordItem item = getFishItem (listData [i].nFishType, record.szFishName);
					if (item != null) {
						item.itemAccumulation (record.nDieCount, record.nBetOut * ratio, record.nBetIn * ratio);
					}
				}
			}
			// Layout and scroll position are recalculated once every row is filled.
			itemParent.Reposition ();
			scrollView.ResetPosition ();
			scrollView.gameObject.SetActive (false);
			scrollView.gameObject.SetActive (true);
		} 
		else 
		{
			panelData.SetActive (false);
			panelNoneData.SetActive (true);
		}
	}

	/// <summary>
	/// Swap-with-last removal keeps the active rows in the first nUseCount slots.
	/// </summary>
	public void RecycleItem(GameObject item) {
		for (int i = 0; i < nUseCount; i ++) {
			if (listItem [i] == item) {
				listItem [i] = listItem [nUseCount - 1];
				listItem [nUseCount - 1] = item;
				item.transform.parent = transform;
				item.SetActive (false);
				nUseCount --;
				break;
			}
		}
	}

	/// 获取一个未使用的item
	public FishRecordItem getFishItem(int nFishType, string szFishNname) 
	{
		// Looks up rows by object name among active rows only. Because ResetItem runs at the start
		// of a refresh, each row is re-initialised once per refresh.
		string refKey = nFishType.ToString ();
		for (int i = 0; i < nUseCount; i ++) {
			if (listItem [i].name == refKey) {
				return listItem [i].GetComponent<FishRecordItem> ();
			}
		}
		GameObject obj = getItem ();
		obj.name = refKey;
		FishRecordItem ref0 = obj.GetComponent<FishRecordItem>();
		ref0.init (szFishNname);

		return ref0;
	}

	/// 获取一个未使用的item
	public GameObject getItem ()
	{
		GameObject rt = null;
		// Reuses the next inactive entry or instantiates a new one. The result goes under the grid
		// with unit scale and zero position.
		if (nUseCount >= listItem.Count) 
		{
			rt = Instantiate (itemPrefab);
			listItem.Add (rt);
		} 
		else 
		{
			rt = listItem [nUseCount];
			rt.SetActive (true);
		}
		nUseCount ++;
		rt.transform.parent = itemParent.transform;
		rt.transform.localScale = Vector3.one;
		rt.transform.localPosition = Vector3.zero;
		return rt;
	}

	void ResetItem ()
	{
		// Moves every row back under this object and hides it; setting nUseCount to 0 makes the
		// whole pool reusable.
		nUseCount = 0;
		for (int i = 0; i < listItem.Count; i ++) {
			listItem [i].transform.parent = this.transform;
			listItem [i].SetActive (false);
		}
	}
}
