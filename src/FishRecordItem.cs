/*
 * Keeps one fish type's running kill count and bet totals and shows them with the bet-in to
 * bet-out ratio. init clears the totals and itemAccumulation adds to them.
 */
using UnityEngine;

/* 鱼类面板记录的得失分 */
public class FishRecordItem : MonoBehaviour {

	/* 鱼的名称 */
	public UILabel FishName;
	/* 总投入比例 */
	public UILabel BetOutScore; 
	/* 死亡次数 */
	public UILabel DieCount;
	public UILabel BetInScore;
	public UILabel Reward;

	float nBetOut;
	float nBetIn;
	int nDieCount;

	public void init (string szFishName) {
		FishName.text = szFishName;
		nBetOut = 0;
		nBetIn = 0; 
		nDieCount = 0;
	}

	/// <summary>
	/// The parameter nDieCount shadows the field, hence this.nDieCount for the total. The ratio is
	/// 1 while bet-out is 0, and 400 out with 100 in shows 0.25.
	/// </summary>
	public void itemAccumulation (int nDieCount, float betOut, float betIn) {
		nBetOut += betOut;
		nBetIn += betIn;
		this.nDieCount += nDieCount;
		BetOutScore.text = ((int)nBetOut).ToString ();
		DieCount.text = this.nDieCount.ToString ();
		BetInScore.text = ((int)nBetIn).ToString ();
		float first = nBetOut == 0 ? 1 : nBetIn / nBetOut;
		Reward.text = first.ToString ();
	}
}
