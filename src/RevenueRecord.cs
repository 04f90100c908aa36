/*
 * Shows revenue totals and return ratios for the room in gameRecord.currentRoomId, or summed over
 * every room except room 0 when that id is -1. RefreshPanel runs on enable and sums each room's
 * bet-out and bet-in overall, for fishing, for special and for crazy, each divided by the room id.
 * It then writes each total truncated to int along with its bet-in over bet-out ratio. The farm
 * and JP labels are always written as 0.
 */
using UnityEngine;

public class RevenueRecord : MonoBehaviour {

	public UILabel Reward; 
	public UILabel BetOut; 
	public UILabel BetIn; 
	public UILabel FishingReward;
	public UILabel FishingBetOut;
	public UILabel FishingBetIn;
	public UILabel SpecialReward;
	public UILabel SpecialBetOut;
	public UILabel SpecialBetIn;

	public UILabel CrazyReward;
	public UILabel CrazyBetIn;
	public UILabel CrazyCount;

	public UILabel FarmReward;
	public UILabel FarmBetIn;

	public UILabel JPReward;
	public UILabel JPBetIn;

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
		
		// Returns without touching the panels until both gameRecord and room data exist.
		if (gameRecord == null || BYRoomServer.mapRoomData == null)
			return;
		
		BYRoomServer.RoomData curRoom = null;
		// A room id that is neither -1 nor present shows the no-data panel.
		if (gameRecord.currentRoomId == -1 || BYRoomServer.mapRoomData.TryGetValue (gameRecord.currentRoomId, out curRoom)) 
		{
			panelData.SetActive (true);
			panelNoneData.SetActive (false);

			float nBetOut = 0;
			float nBetIn = 0;
			float nFishBetOut = 0;
			float nFishBetIn = 0;
			float nSpecialBetOut = 0;
			float nSpecialBetIn = 0;
			float nCrazyBetIn = 0;
			long nCrazycount = 0;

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

				// For example, room 10 with bet-out 5000 adds 500. The crazy count is summed
				// unscaled.
				float ratio = 1f; //比例换算
				if (data.roomId != 0)
					ratio = 1f/data.roomId;
				nBetOut += ratio * data.nBetout;
				nBetIn += ratio * data.nBetin;
				nFishBetOut += ratio * data.nFishBetOut;
				nFishBetIn += ratio * data.nFishBetIn;
				nSpecialBetOut += ratio * data.nSpecialBetOut;
				nSpecialBetIn += ratio * data.nSpecialBetIn;
				nCrazyBetIn += ratio * data.nCrazyBetIn;
				nCrazycount += data.nCrazyCount;
			}

			float first = nBetOut == 0 ? 1f : (float)nBetIn / (float)nBetOut;
			BetOut.text = ((int)nBetOut).ToString ();
			BetIn.text = ((int)nBetIn).ToString ();
			// The ratio is 1 when there was no bet-out; 900 in over 1200 out shows 0.75.
			first = (nBetOut == 0) ? 1f : nBetIn/nBetOut;
			Reward.text = first.ToString ();

			//捕鱼
			FishingBetOut.text = ((int)nFishBetOut).ToString ();
			FishingBetIn.text = ((int)nFishBetIn).ToString ();
			first = (nFishBetOut == 0) ? 1f : nFishBetIn/nFishBetOut;
			FishingReward.text = first.ToString ();

			//Special
			SpecialBetOut.text = ((int)nSpecialBetOut).ToString ();
			SpecialBetIn.text = ((int)nSpecialBetIn).ToString ();
			first = (nSpecialBetOut == 0) ? 1f : nSpecialBetIn/nSpecialBetOut;
			SpecialReward.text = first.ToString ();

			//Crazy
			CrazyBetIn.text = ((int)nCrazyBetIn).ToString ();
			// The crazy ratio is taken against the overall bet-out, since there is no separate
			// crazy bet-out.
			first = (nBetOut == 0) ? 1f : nCrazyBetIn/nBetOut;
			CrazyReward.text = first.ToString ();
			CrazyCount.text = nCrazycount.ToString ();

			//暂时还没有
			FarmReward.text = "0";
			FarmBetIn.text = "0";
			JPReward.text = "0";
			JPBetIn.text = "0";
		}
		else
		{
			panelData.SetActive (false);
			panelNoneData.SetActive (true);
		}

	}
}
