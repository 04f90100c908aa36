/*
 * Shows the same paged game-history list, fetched over the lobby socket or over HTTP as
 * PlatformGameDefine.playform.IsSocketLobby decides at each call. On the socket path, Start opens
 * the socket and sends a game_record request. The reply arrives later in SocketReceiveMessage,
 * which hands its body to UpdateRecord. On the HTTP path the coroutine fetches and renders in one
 * go. Both paths share recordPage and maxRecordPage, and only UpdateRecord changes them, from the
 * reply's page block.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameRecordSocket : ModuleBase
{
	public Transform vRecords;
	public GameObject recordPrefab;
	
	public UILabel kRecordPage;
	private int recordPage = 1;
	private int maxRecordPage = 1;
	private readonly int recordPageSize = 5;
	
	// Use this for initialization
    private void Start()
	{
		if (PlatformGameDefine.playform.IsSocketLobby)
		{
			// The socket is started before the first request is sent on it.
			StartSocket(false);
			sendGameRecordSocket(recordPage);
		}
		else{
			StartCoroutine(OnLoadRecord(recordPage));
		}
		
	}
	
	private IEnumerator OnLoadRecord(int page)
	{
		// Only the HTTP path checks page bounds here. The socket path checks them in the click
		// handlers.
		if (page <= 0 || page > maxRecordPage)
			yield break;
		
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
		WWWForm form = new WWWForm();
		form.AddField("pageindex", page);
		form.AddField("pagesize", recordPageSize);
		
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GAME_RECORD_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		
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
	
	private void sendGameRecordSocket(int page)
	{
		JSONObject bodyObj = new JSONObject();
		// The request spans from one month before today up to today, both as year-month-day
		// strings, with game_type 0 passed as is.
		string end_date = DateTime.Now.ToString("yyyy-MM-dd");
		string start_date = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
		bodyObj.AddField("start_date", start_date);
        bodyObj.AddField("end_date", end_date);
		bodyObj.AddField("pageindex", page);
		bodyObj.AddField("pagesize", recordPageSize);
		bodyObj.AddField("game_type", 0);
        
		
		JSONObject obj = new JSONObject();
		obj.AddField("type","AccountService");
		obj.AddField("tag","game_record");
		obj.AddField("body",bodyObj);
		
		// No wait HUD is shown before sending, though the reply handler still hides the HUD.
		BaseScene.SocketSendMessage(obj);
	}
	
	public override void SocketDisconnect (string disconnectInfo)
	{
		// Only the shared listener reference is cleared; page state and the rows already shown
		// stay as they are.
		SocketManager.Instance.socketListener = null;
	}
	
	public override void SocketReceiveMessage (string message)
	{
		base.SocketReceiveMessage (message);
		Debug.Log(Time.time + "->" + "<color=#00ff00>" +  message + "</color>");
		JSONObject obj = new JSONObject(message);
		
		string type = obj["type"].str;
		string tag = obj["tag"].str;
		
		if (type == "AccountService")
		{
			// Hidden for every AccountService reply, whatever its tag, before the tag is checked.
			ZentezaProgressHUD.Instance.HideHUD();
			if (tag == "game_record")
			{
				// Any result other than "ok" is shown to the player as the prompt text itself.
				if (obj["result"].str == "ok")
				{
					UpdateRecord(obj["body"]);
				}
				else
				{
					ZentezaProgressHUD.Instance.ShowPromptHUD(obj["result"].str);
				}
			}
		}
	}
	
	private void OnClickLastRecord()
	{
		int pre = recordPage - 1;
		if (PlatformGameDefine.playform.IsSocketLobby)
		{
			// With recordPage at 1, pre is 0 and no request is sent; this is the socket path's
			// only lower-bound check.
			if (pre > 0)
				sendGameRecordSocket(pre);
		}
		else{
			StartCoroutine(OnLoadRecord(pre));
		}
	}
	
	private void OnClickNextRecord()
	{
		int next = recordPage + 1;
		if (PlatformGameDefine.playform.IsSocketLobby)
		{
			// Stops at the last known page: on page 5 of 5, next is 6 and nothing is sent.
			if (next <= maxRecordPage)
				sendGameRecordSocket(next);
		}
		else{
			StartCoroutine(OnLoadRecord(next));
		}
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
			if (data.type == JSONObject.Type.NULL)
				break;
			
			GameObject record = (GameObject)UnityEngine.Object.Instantiate(recordPrefab);
			record.transform.parent = vRecords;
			record.transform.localPosition = new Vector3(0f, j*-100, 0f);
			record.transform.localScale = Vector3.one;
			
			string time = data["end_time"].str;
			if (time.Length > 10)
				time = time.Substring(0, 10);
			
			// Socket replies are read with money as numbers via .n, and the game and room text is
			// passed through Regex.Unescape. HTTP replies read every field as a string.
			if (PlatformGameDefine.playform.IsSocketLobby)
			{
				((UILabel)record.transform.Find("Label_0").GetComponent(typeof(UILabel))).text = System.Text.RegularExpressions.Regex.Unescape(data["game_type"].str + data["room_type"].str);
				((UILabel)record.transform.Find("Label_1").GetComponent(typeof(UILabel))).text = data["win_money"].n+"";
				((UILabel)record.transform.Find("Label_2").GetComponent(typeof(UILabel))).text = data["start_money"].n+"";
				((UILabel)record.transform.Find("Label_3").GetComponent(typeof(UILabel))).text = data["end_money"].n+"";
			}else{
				((UILabel)record.transform.Find("Label_0").GetComponent(typeof(UILabel))).text = data["game_type"].str + data["room_type"].str;
				((UILabel)record.transform.Find("Label_1").GetComponent(typeof(UILabel))).text = data["win_money"].str;
				((UILabel)record.transform.Find("Label_2").GetComponent(typeof(UILabel))).text = data["start_money"].str;
				((UILabel)record.transform.Find("Label_3").GetComponent(typeof(UILabel))).text = data["end_money"].str;
			}
			((UILabel)record.transform.Find("Label_4").GetComponent(typeof(UILabel))).text = time;
			
			// The next row index sets the following row's 100-unit downward offset.
			j = j + 1;
		}
	}
}
