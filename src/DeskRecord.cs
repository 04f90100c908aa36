/*
 * Lists per-desk bet totals in a scrollable NGUI grid. It covers either the room in
 * gameRecord.currentRoomId or, when that id is -1, every room except room 0. RefreshPanel runs on
 * enable: it hides all pooled rows, then for each desk gets or creates the row named after the
 * desk id and adds the desk's bet-out and bet-in divided by the room id. Rows come from a pool in
 * listItem whose first nUseCount entries are the active ones, and getItem, RecycleItem and
 * ResetItem keep that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeskRecord : MonoBehaviour {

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
		// Nothing happens until gameRecord is assigned and room data exists; the panels keep their
		// previous state.
		if (gameRecord == null || BYRoomServer.mapRoomData == null)
			return;
		
		if (null == listItem) {
			listItem = new List<GameObject> ();
		}
		BYRoomServer.RoomData curRoom = null;
		// A specific id that is missing from mapRoomData shows the no-data panel instead.
		if (gameRecord.currentRoomId == -1 || BYRoomServer.mapRoomData.TryGetValue (gameRecord.currentRoomId, out curRoom)) 
		{
			panelData.SetActive (true);
			panelNoneData.SetActive (false);

			ResetItem ();

			//show item
			foreach (var room in BYRoomServer.mapRoomData) {
				BYRoomServer.RoomData data = room.Value;
				int currentRoom = data.roomId;
				if (gameRecord.currentRoomId != -1) {
					if (curRoom != data)
						continue;
				} else {
					// In all-rooms mode, rows are created with room -1, which hides the
					// target-reward editor. Desks that share an id across rooms merge into one
					// row.
					currentRoom = -1;
					if (data.roomId == 0)
						continue;
				}
				float ratio = 1f; //比例换算
				// Values are divided by the room id. For example, desk 3 with bet-out 5000 in room
				// 100 and 200 in room 10 shows 50 + 20 = 70. Room 0 stays unscaled.
				if (data.roomId != 0)
					ratio = 1f/data.roomId;

				foreach (var item in data.deskData) {
					BYRoomServer.DeskData deskData = item.Value;
					DeskRecordItem recordItem = getDeskItem (deskData.deskid,currentRoom);
					if (recordItem != null) {
						recordItem.itemAccumulation (deskData.nBetout * ratio, deskData.nBetin * ratio, deskData.reward);
					}
				}
			}
			// Grid layout and scroll position are recomputed once all rows are filled. Switching
			// the scroll view off and on re-runs its disable and enable handling.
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
	/// Swaps the item with the last active one before shrinking nUseCount, so active rows stay at
	/// the front. An item that is not among the active rows is ignored.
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
	public DeskRecordItem getDeskItem(int nDeskID, int nRoomID) 
	{
		// Rows are matched by GameObject name in a linear scan over active rows. A new row is
		// initialised only when no match exists.
		string refKey = nDeskID.ToString ();
		for (int i = 0; i < nUseCount; i ++) {
			if (listItem [i].name == refKey) {
				return listItem [i].GetComponent<DeskRecordItem> ();
			}
		}
		GameObject obj = getItem ();
		obj.name = refKey;
		DeskRecordItem ref0 = obj.GetComponent<DeskRecordItem>();
		ref0.init (nDeskID, nRoomID);

		return ref0;
	}

	/// 获取一个未使用的item
	public GameObject getItem ()
	{
		GameObject rt = null;
		// Reuses the first inactive pooled object if there is one, otherwise instantiates a new
		// one. Either way it is moved under the grid with scale and position reset.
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
		// Moves every row back under this object and deactivates it, so the grid holds no rows
		// until getItem hands them out again.
		nUseCount = 0;
		for (int i = 0; i < listItem.Count; i ++) {
			listItem [i].transform.parent = this.transform;
			listItem [i].SetActive (false);
		}
	}
}
