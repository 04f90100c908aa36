/*
 * Rebuilds live debug text every frame from the BYServer held by the record passed to init. The
 * text covers each player, the fish-king rates and the current desk. Each player has one label,
 * found by position in a pool of clones of itemPrefab and laid out in four columns. Until init
 * supplies a record with a server, Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBreakeven : MonoBehaviour {

	/* 鱼的名称 */
	public UILabel fishMessage;
	public UILabel deskMessage;
	
	public GameObject itemPrefab; 
	public GameObject itemParent;

	List<GameObject> listItem;
	int nUseCount;

	BYGameRecord mGameRecord { get; set; }
	public void init(BYGameRecord gameRecord) {
		if (null == listItem) {
			listItem = new List<GameObject> ();
		}
		mGameRecord = gameRecord;

		// The template is hidden, so clones start inactive; getPlayerLabel activates each label it
		// creates.
		itemPrefab.SetActive (false);
	}
	void Update() {
		if (mGameRecord != null && mGameRecord.byServer != null) {
			string text;
			float reward = 1;
			BYServer server = mGameRecord.byServer;
			UILabel itemText;
			// nCurrentGrade indexes these five labels, so it has to be between 0 and 4.
			string[] Grade = new string[] {
				"大送",
				"小送",
				"正常",
				"小杀",
				"大杀",
			};
			foreach (var keyPair in (server.playersInfo))
			{
				BYServer.PlayerInfo playerInfo = keyPair.Value;
				text = "总得:" + playerInfo.nBetin + ", 总玩:" + playerInfo.nBetout;
				text += "\n";
				reward = 1;
				// The ratio stays 1 when the player has no bet-out.
				if (playerInfo.nBetout > 0)
					reward = (float)playerInfo.nBetin / (float)playerInfo.nBetout;
				text += "返奖率:" + reward;
				text += "\n";
				// The stage is shown one-based.
				text += "状态:" + Grade [playerInfo.nCurrentGrade] + ", 阶段:" + (playerInfo.nCurrentStage + 1);
				text += "\n";
				itemText = getPlayerLabel (playerInfo.nPosition);
				itemText.text = text;
			}

			//show fish king message
			int nRateCount = server._fish_king_rate.Length;
			string kingText = string.Empty;
			for (int i = 0; i < nRateCount; i ++)
			{
				FishInfo fish = FishDefine.getFishInfo (BYServer._fish_king_pair [i]);
				kingText += fish.name + "=" + server._fish_king_rate [i] + ", ";
			}
			kingText += "全部=" + server._fish_total_rate;
			fishMessage.gameObject.SetActive (true);
			fishMessage.text = kingText;

			BYRoomServer.RoomData room = BYRoomServer.getCurrentRoom ();
			if (null == room)
				deskMessage.gameObject.SetActive (false);
			else 
			{
				deskMessage.gameObject.SetActive (true);
				// Uses the current desk's own totals; with no bet-out, the actual ratio shows 1.
				reward = room.currentDesk.nBetout > 0 ? (float)room.currentDesk.nBetin / (float)room.currentDesk.nBetout : 1f;
				kingText = "当前（桌子" + BYRoomServer.getDeskID () + "）目标返奖率：" + BYRoomServer.getReward () + "，实际返奖：" + reward;
				deskMessage.text = kingText;
			}
		}
	}

	/// <summary>
	/// Labels are matched by name among handed-out items. A match is reused every frame, so each
	/// position's label is created only once.
	/// </summary>
	UILabel getPlayerLabel(int position) {
		string refKey = position.ToString ();
		for (int i = 0; i < nUseCount; i ++) {
			if (listItem [i].name == refKey) {
				return listItem [i].GetComponent<UILabel> ();
			}
		}

		GameObject obj = getItem ();
		obj.name = refKey;
		obj.SetActive (true);
		Vector3 pos = Vector3.zero;
		// Four columns 280 apart and rows 60 apart: position 5 lands at x -260, y 250.
		pos.x = -540 + position % 4 * 280;
		pos.y = 310 - position / 4 * 60;
		obj.transform.localPosition = pos;
		obj.transform.localScale = Vector3.one;
		UILabel ref0 = obj.GetComponent<UILabel>();

		return ref0;
	}

	/// 获取一个未使用的item
	public GameObject getItem ()
	{
		GameObject rt = null;
		// Same pool pattern as the record panels. getItem zeroes the local position, which
		// getPlayerLabel then overrides.
		if (nUseCount >= listItem.Count) 
		{
			rt = GameObject.Instantiate (itemPrefab);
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
		nUseCount = 0;
		for (int i = 0; i < listItem.Count; i ++) {
			listItem [i].transform.parent = this.transform;
			listItem [i].SetActive (false);
		}
	}
}
