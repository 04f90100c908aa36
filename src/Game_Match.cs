/*
 * Shows a player's match ranking and score in two labels; UpdateInfo writes both as integer text,
 * and the other hooks do nothing.
 */
using UnityEngine;

public class Game_Match : MonoBehaviour {

    public UILabel lb_ranking;
    public UILabel lb_scores;
	void Start () {	
	}

    public void init()
    {
    }

    //更新界面
    public void UpdateInfo(int ranking, int scores)
    {
        lb_ranking.text = ranking.ToString();
        lb_scores.text	= scores.ToString();
    }

    //更新晋级分数
    public void UpdateLow(int lowScores)
    {

    }

    public void GameOver()
    {

    }
}
