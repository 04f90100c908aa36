/*
 * Drives a match's on-screen state. SetMatchInfo fills the score and rank labels and starts a
 * once-per-second match countdown, and Unitgrow starts a second countdown to the next unit score.
 * checkPause corrects both timers from Timer's pause event. The class also registers itself as the
 * BYMaster's match, writes leaderboard rows and the player's rank, and shows the award panel,
 * whose buttons either go back through BYMaster or reopen the match info panel.
 */
using UnityEngine;

public class MatchManager : MonoBehaviour {
	
	public UILabel	lb_scores;		
	public UILabel	lb_lowScores;	
	public UILabel	lb_allTime;		
	public UILabel	lb_intervalTime;
	public UILabel	lb_rank;		
	
	public Transform vRanks;
	
	private BYMaster mFishing;
	
	public GameObject panel_award;
	
	//time
	public int allTime;		
	public int intervalTime;
	
	public int scores;   	
	public int lowScores;	
	public int ranking;      
	public int _intervalTime;		
	public int unitgrowScore;	
	
	
	public void SetMatchInfo(BYMaster bymaster)
	{
		lowScores = Match_Global.unitScore;
		ranking = Match_Global.playerCount;
		
		lb_lowScores.text = lowScores.ToString();
		// Before any ranking arrives the player is shown as last, e.g. 8 players gives "8/8".
		lb_rank.text =  ranking + "/" + ranking;		
		
		StartMatchCountDown();
		
		mFishing = bymaster;
		mFishing.match = this;
	}
	
	//BY START TIMER 
	public void StartMatchCountDown()
	{
		allTime = Match_Global.leftTime;
		InvokeRepeating("Match_CountDown",0f, 1f);
		// checkPause stays subscribed until the match time runs out or this object is destroyed.
		FKBY_Singleton<Timer>.Instance.PauseHandler += checkPause;
	}

	void OnDestroy()
	{
		FKBY_Singleton<Timer>.Instance.PauseHandler -= checkPause;
	}

	//单价增长
	public void Unitgrow(int intervalTime, int unitgrowScore)
	{
		_intervalTime = intervalTime;
		// _intervalTime keeps the full period while intervalTime counts down within it.
		this.intervalTime = intervalTime;
		this.unitgrowScore = unitgrowScore;
		InvokeRepeating("Unitgrow_CountDown",0f,1f);
	}
	
	//比赛时间倒计时
	private void Match_CountDown()
	{
		if(allTime > 0)
		{	
			allTime--;
			// Seconds are shown as mm:ss, e.g. 125 gives 02:05.
			lb_allTime.text = "总时间：" + (allTime / 60).ToString("00") + ":" + (allTime % 60).ToString("00");
		}
		else
		{
			lb_allTime.text = "总时间：00:00";
			lb_intervalTime.text = "00:00";
			CancelInvoke("Match_CountDown");
			FKBY_Singleton<Timer>.Instance.PauseHandler -= checkPause;
			//比赛结束
		}
	}
	
	//单价增长倒计时
	private void Unitgrow_CountDown()
	{
		intervalTime--;
		lb_intervalTime.text = (intervalTime / 60).ToString("00") + ":" + (intervalTime % 60).ToString("00");
		if(intervalTime <= 0)
		{
			CancelInvoke("Unitgrow_CountDown");
			lb_lowScores.text = unitgrowScore.ToString();
		}
	}
	
	
	void checkPause(object ob, System.EventArgs e){
		
		// pauseTime is truncated to whole seconds and taken off both countdowns.
		int temp = (int)FKBY_Singleton<Timer>.Instance.pauseTime;
		
		if(temp > intervalTime){
			CancelInvoke("Unitgrow_CountDown");
			// Example: interval 60, 10 s left, pause 75 adds 5000*(((75-10)/60)+1) = 10000 to lowScores.
			lowScores += 5000 * (((temp - intervalTime) /_intervalTime) + 1);
			// Same example gives 60 - (75-10)%60 = 55 s left.
			intervalTime = _intervalTime - (temp - intervalTime)%_intervalTime;
			lb_lowScores.text = lowScores.ToString();
			lb_intervalTime.text = (intervalTime / 60).ToString("00") + ":" + (intervalTime % 60).ToString("00");
			// The restarted timer waits 1 s, so it does not tick again at once after the catch-up.
			InvokeRepeating("Unitgrow_CountDown", 1f, 1f);
		}else{
			
			// A pause shorter than the time left only shortens it, e.g. 30 s left and a 10 s pause
			// leaves 20 s.
			intervalTime -= temp;
			lb_intervalTime.text = (intervalTime / 60).ToString("00") + ":" + (intervalTime % 60).ToString("00");
		}
		
		allTime -= temp;
		lb_allTime.text = "总时间：" + (allTime / 60).ToString("00") + ":" + (allTime % 60).ToString("00");
		
	}
	
	public void SetNewRanks(string _name, int _ranking, int _score, int _index)
	{
		Transform rank = vRanks.FindChild("rank"+_index);
		rank.FindChild("name").GetComponent<UILabel>().text = _ranking+"."+_name;
		rank.FindChild("score").GetComponent<UILabel>().text = _score.ToString();
		
		// Only row 1 also writes its score into lb_scores.
		if(_index == 1)
		{
			this.lb_scores.text = _score.ToString();
		}
	}
	
	public void SetSelfRank(int _ranking, int _cn)
	{
		lb_rank.text = _ranking+"/"+_cn;
	}
	
	public void ShowMatchAwardPanel(int _rank, string _award)
	{
		Transform award = panel_award.transform;
		award.Find("cell/rank").GetComponent<UILabel>().text = "第"+_rank+"名";
		// With no award text, the award row cell/3 is hidden instead.
		if(!_award.Equals(string.Empty)){
			award.Find("cell/award").GetComponent<UILabel>().text = _award;
		}else{
			award.Find("cell/3").gameObject.SetActive(false);
			
		}
		
		
		UIEventListener.Get(award.Find("cell/Button_back").gameObject).onClick = ButtonMatchHandle;
		UIEventListener.Get(award.Find("cell/Button_agin").gameObject).onClick = ButtonMatchHandle;
		panel_award.SetActive(true);
		UIHelper.On_UI_Show (panel_award);
	}
	
	private void ButtonMatchHandle(GameObject go)
	{
		if(go.name.Equals("Button_back"))
		{
			mFishing.OnClickBack();
		} else if(go.name.Equals("Button_agin"))
		{
			
			Transform panel_matchInfo = GameObject.FindGameObjectWithTag("BYGui").transform.FindChild("Panel_MatchInfo");
			// An existing panel under the BYGui-tagged object is reused; otherwise
			// BYResourceManager creates it.
			if(panel_matchInfo!=null){
				panel_matchInfo.gameObject.SetActive(true);
			}else{
				BYResourceManager.Instance.CreateLuaPanel(string.Empty, "Panel_MatchInfo",false,null);
			}
		}
	}
}
