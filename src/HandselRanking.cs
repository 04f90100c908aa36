/*
 * Fills the jackpot ranking grid with one row per entry, ranked from 1. Rows are reused in place
 * when the count is unchanged. Otherwise every old row is destroyed and new rows are cloned from
 * the go_rank template.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandselRanking : ModuleBase
{
	public GameObject go_rank;
	public UIGrid grid;

	List<UI_HandselRankMsg> msgList = new List<UI_HandselRankMsg>();
	void Start ()
	{
	
	}

	public void Init(List<HandselRank> hrList)
	{
		// A null list leaves the rows as they are.
		if(hrList == null)
		{
			return;
		}
		if(msgList.Count == hrList.Count)
		{
			for(int i = 0;i < hrList.Count;i++)
			{
				msgList[i].Init(hrList[i],i + 1);
			}
		}
		else
		{
			for(int i = 0;i < msgList.Count;i++)
			{
				Destroy(msgList[i].gameObject);
			}
			msgList.Clear();
			for(int i = 0;i < hrList.Count;i++)
			{
				GameObject rank = NGUITools.AddChild(grid.gameObject,go_rank);
				rank.SetActive(true);
				UI_HandselRankMsg msg = rank.GetComponent<UI_HandselRankMsg>();
				msg.Init(hrList[i],i + 1);
				msgList.Add(msg);
			}
			// The grid is repositioned only when rows were rebuilt, because reused rows keep their
			// places.
			grid.repositionNow = true;
		}

	}
	public void UpdatMsg(List<HandselRank> hrList)
	{

	}

}
