/*
 * Shows the player's game history over HTTP, five rows per page. Start loads page 1, and the
 * previous/next handlers request the neighbouring page through the same coroutine. On success the
 * coroutine rebuilds the rows under vRecords from the reply. recordPage and maxRecordPage change
 * only from the reply, so bounds checks use the last page count the server sent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameRecord : ModuleBase
{
	public Transform vRecords;
	public GameObject recordPrefab;
	
	public UILabel kRecordPage;
	/// <summary>
	/// Starts at 1 with maxRecordPage also 1, so the first request for page 1 passes the bounds
	/// check before any page count is known.
	/// </summary>
	private int recordPage = 1;
	private int maxRecordPage = 1;
	private readonly int recordPageSize = 5;
	
	// Use this for initialization
    private void Start()
	{
		StartCoroutine(OnLoadRecord(recordPage));
	}
	
	private IEnumerator OnLoadRecord(int page)
	{
		// Out-of-range pages end the coroutine before any HUD or request; on page 1, "previous"
		// asks for 0 and nothing happens.
		if (page <= 0 || page > maxRecordPage)
			yield break;
		
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
		WWWForm form = new WWWForm();
		form.AddField("pageindex", page);
		form.AddField("pagesize", recordPageSize);
		
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GAME_RECORD_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		
		// Hidden before the branch so the wait HUD goes away on both success and failure.
		ZentezaProgressHUD.Instance.HideHUD();
		
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			UpdateRecord((JSONObject)result.resultObject);
		}
		else
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
		}
	}
	
	private void OnClickLastRecord()
	{
		int pre = recordPage - 1;
		StartCoroutine(OnLoadRecord(pre));
	}
	
	private void OnClickNextRecord()
	{
		int next = recordPage + 1;
		StartCoroutine(OnLoadRecord(next));
	}
	
	private void UpdateRecord(JSONObject obj)
	{
		recordPage = (int)obj["page"]["pageindex"].n;
		maxRecordPage = (int)obj["page"]["pagecount"].n;
		kRecordPage.text = recordPage + "/" + maxRecordPage;
		
		ZentezaTools.ClearChildren(vRecords);
		
		List<JSONObject> _list = obj["data"].list;
		int j = 0;
		foreach (JSONObject data in _list)
		{
			// A null entry ends the loop, so no rows after it are drawn.
			if (data.type == JSONObject.Type.NULL)
				break;
			
			GameObject record = (GameObject)UnityEngine.Object.Instantiate(recordPrefab);
			record.transform.parent = vRecords;
			// Rows stack downward 100 units apart: the third row (j = 2) sits at y = -200.
			record.transform.localPosition = new Vector3(0f, j*-100, 0f);
			record.transform.localScale = Vector3.one;
			
			string time = data["end_time"].str;
			// Longer end times keep only their first ten characters.
			if (time.Length > 10)
				time = time.Substring(0, 10);
			
			((UILabel)record.transform.Find("Label_0").GetComponent(typeof(UILabel))).text = data["game_type"].str + data["room_type"].str;
			((UILabel)record.transform.Find("Label_1").GetComponent(typeof(UILabel))).text = data["win_money"].str;
			((UILabel)record.transform.Find("Label_2").GetComponent(typeof(UILabel))).text = data["start_money"].str;
			((UILabel)record.transform.Find("Label_3").GetComponent(typeof(UILabel))).text = data["end_money"].str;
			((UILabel)record.transform.Find("Label_4").GetComponent(typeof(UILabel))).text = time;
			
			j = j + 1;
		}
	}
}
