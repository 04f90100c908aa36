/*
 * Holds one desk's running bet-out and bet-in totals and displays them with their ratio. init
 * clears the totals and, for a real room id, wires the input's submit to onSubmit.
 * itemAccumulation adds one batch, and onSubmit writes the edited target back into the room's desk
 * data.
 */
using UnityEngine;

/* 桌子面板记录的得失分 */
public class DeskRecordItem : MonoBehaviour {

	/* 桌子的编号 */
	public UILabel DeskID; 
	/* 得分比例 */
	public UILabel BetOutScore; 
	public UILabel BetInScore;
	public UILabel Reward;
	/* 目标返奖比例 */
	public UILabel TargetReward;
	/* 填充目标返奖比例 */
	public UIInput InputObject;

	float nBetOut;
	float nBetIn;
	int nDeskID;
	int nRoomID;

	/// <summary>
	/// This is the only place the totals are cleared, so a reused row must pass through it before
	/// itemAccumulation.
	/// </summary>
	public void init (int deskID, int roomID) {
		nDeskID = deskID;
		nRoomID = roomID;
		DeskID.text = deskID.ToString ();
		nBetOut = 0;
		nBetIn = 0; 
		if (nRoomID == -1) {
			TargetReward.gameObject.SetActive (false);
			InputObject.gameObject.SetActive (false);
		} else {
			TargetReward.gameObject.SetActive (true);
			InputObject.gameObject.SetActive (true);
			EventDelegate.Set (InputObject.onSubmit, onSubmit); //绑定提交的方法
		}
	}

	public void itemAccumulation (float betOut, float betIn, float reward) {
		nBetOut += betOut;
		nBetIn += betIn;
		BetOutScore.text = ((int)nBetOut).ToString ();
		BetInScore.text = ((int)nBetIn).ToString ();
		// Totals of 200 bet-out and 150 bet-in show 0.75; a bet-out of 0 shows 1. The totals
		// themselves are shown truncated to int.
		float first = nBetOut == 0 ? 1 : nBetIn / nBetOut;
		Reward.text = first.ToString ();
		if (nRoomID != -1) 
		{
			// The target shows the reward from the latest call, not a sum, and prefills the input
			// with it.
			float second = reward;
			TargetReward.text = second.ToString ();
			InputObject.value = TargetReward.text;
		}
	}

	public void onSubmit() {
		//修改游戏的目标奖励
		if (nRoomID == -1) 
		{
			return;
		}
		BYRoomServer.RoomData room = BYRoomServer.getRoom (nRoomID);
		BYRoomServer.DeskData deskData = room.getDesks (nDeskID);
		float number = 1;
		// If parsing fails, float.TryParse sets number to 0, so the starting value of 1 is not
		// kept.
		float.TryParse (InputObject.value, out number);
		deskData.reward = number;
	}
}
