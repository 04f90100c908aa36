using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using DG.Tweening;
using DG.Tweening.Core;


/// <summary>
/// Hall header: shows the player profile, runs quick-join, and lights the mail marker when there is
/// unread mail.
/// </summary>
public class Select : MonoBehaviour
{
	public GameObject effect_recharge;// 充值闪光灯特效
	public GameObject mailState;
	public UILabel nickName;
	public UISprite avatar;
	public UILabel label_holdCoin;      // 携带金币数
	public UILabel label_lv;
    public UILabel label_id;
	public UILabel label_goldCoin;      // 金币数
	public GameObject button_add;

	public void initStart()
	{
        ZentezaUserUpdate.Instance.UpdateInfoNow();
        ZentezaUser mMe = ZentezaUser.Instance;
        ZentezaUserUpdate.Instance.UpdateInfoStart();
		nickName.text = mMe.nickname;
		// Avatar numbers below 1 fall back to avatar_1.
		avatar.spriteName = "avatar_" + (mMe.avatarNo < 1 ? 1 : mMe.avatarNo);
        label_holdCoin.text = UIHelper.SetCoinStandard(mMe.bagMoney);
        label_id.text = "ID:" + mMe.uid;
		label_lv.text = "[b]Lv."+ mMe.level;
		label_goldCoin.text = UIHelper.SetCoinStandard(mMe.goldCoin);

        // A non-empty stored value triggers one reload of host lists and is then cleared, so it
        // runs only once.
        if (PlayerPrefs.GetString(ZentezaUser._GFname, string.Empty) != string.Empty)
        {
            StartCoroutine(StartLoading());
            PlayerPrefs.SetString(ZentezaUser._GFname, string.Empty);
        }
        StartCoroutine(OnLoadRecord(1));
    }
    IEnumerator StartLoading()
    {       
        yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_game_hostArr());
        yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_web_hostArr());        
    }

    void OnClickLogout()
	{
        ZentezaUser.Instance.Logout();
        BYResourceManager.LoadLevel("FKBY_Login");
    }

    public void OnClickButtonQuick()
    {
        
        Global.gameMode = Global.GameMode.NORMAL;
        QuickEnter();
       
    }
    public void QuickEnter()
    {
        StartCoroutine(OnClickQuick());
    }

    IEnumerator OnClickQuick()
    {
        GameRoom selectedRoom = null;
        List<GameRoom> roomlist = null;

        if (Global.IsClient)
        {

            // Range(14,20) gives 14 to 19. 14 is changed to 13, so the room type is 13 or 15 to
            // 19.
            int nRoomType = UnityEngine.Random.Range(14, 20);
            if (nRoomType == 14)
            {
                nRoomType = 13;
            }
            JSONObject resultObject = BYWebServer.getRoomInfo(nRoomType);
            // create rooms
            roomlist = new List<GameRoom>();
            foreach (JSONObject roomInfo in resultObject.list)
            {
                GameRoom room = new GameRoom(roomInfo.ToDictionary());
                roomlist.Add(room);
            }

            yield return null;

            selectedRoom = roomlist[UnityEngine.Random.Range(0, roomlist.Count)];

        }
        else
        {
            UIHelper.ShowProgressHUD();
            System.Random ro = new System.Random();
            string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + PlatformGameDefine.game.GameTypeIDs
                + "&minv=20000&maxv=39999&" + ro.NextDouble(); ;
            

            WWW www = HttpConnect.Instance.HttpRequest(url, null);
            
            yield return www;

            HttpResult result = HttpConnect.Instance.RoomListResult(www);

            

            if (result.resultType != HttpResult.ResultType.Sucess)
            {
                UIHelper.HideProgressHUD();
                UIHelper.ShowMessage(result.resultObject as string, 1f);
                yield break;
            }

            roomlist = result.resultObject as List<GameRoom>;

            // First affordable room in list order; an empty list or none affordable leads to the
            // error message.
            long userMoney = long.Parse(ZentezaUser.Instance.bagMoney);

            foreach (GameRoom room in roomlist)
            {
                if (userMoney >= long.Parse(room.minMoney))
                {
                    selectedRoom = room;
                    break;
                }
            }
        }

        if (selectedRoom != null)
        {
            selectedRoom.fixseat = false;

            SocketConnectInfo.Instance.Init(ZentezaUser.Instance, selectedRoom);

            if (!Global.IsClient)
            {
                SocketManager socketManager = SocketManager.Instance;
                yield return socketManager;
                socketManager.Connect(SocketConnectInfo.Instance, null, true);

                UIHelper.HideProgressHUD();
            }
            else
            {
                BYRoomServer.randomRoom();

            }
            BYResourceManager.StartGame();
        }
        else
        {
            UIHelper.HideProgressHUD();
            UIHelper.ShowMessage(GameConfig.@get("HallQuickPlayError"), 1f);
        }
    }
    
	
	/// <summary>
	/// Clears the listener before disconnecting, so the disconnect does not reach a destroyed
	/// listener.
	/// </summary>
	void OnApplicationQuit()
	{
		SocketManager.Instance.socketListener = null;
		SocketManager.Instance.Disconnect("Exit from the table.");
	}

    IEnumerator OnLoadRecord(int page)
    {
        // Only page 1 is ever requested. Pages 0 and above 1 do nothing.
        if (page > 0 && page <= 1)
        {
            UIHelper.ShowProgressHUD();

            WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", 100);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_LIST_URL, form);
			yield return www;

            HttpResult result = HttpConnect.Instance.BaseResult(www);
            
            UIHelper.HideProgressHUD();

			if (result.resultType == HttpResult.ResultType.Sucess)
			{

				checkNewMail(result.resultObject as JSONObject);

			}
			else
			{
				UIHelper.ShowMessage(result.resultObject as string, 1f);
			}
		}
	}

	void checkNewMail(JSONObject obj)
	{
		List<JSONObject> mailList = obj ["data"].list;
		// Scans in list order. It stops at the first entry whose type cast is 0, so unread mail
		// after that entry is never seen.
		foreach (JSONObject info in mailList)
		{
			if ((int)info.type == 0)
			{
				break;
			}
			// Any read value other than "1" counts as unread.
			if (!info ["read"].str.Equals ("1"))
			{
				mailState.SetActive (true);
				break;
			}
		}
	}

}
