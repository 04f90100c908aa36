/*
 * Fetches the room list for the current game over HTTP, then builds one cell per room under vRooms
 * and slides the cells in from the left. DoLoadRooms makes the first request. If it fails, retry
 * runs 3.5 seconds later, switches host and calls retryLoadRooms, which schedules retry again on
 * failure, so attempts repeat until one succeeds. Both success paths store the list in the static
 * mRooms and start LoadRooms. OnClickRoomEntry later indexes mRooms by the number written into
 * each entry button's name, so the button names must follow the list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Rooms : ModuleBase
{
    public Transform vRooms;
    public GameObject kRoomCellPrefab;
    public static List<GameObject> xx = new List<GameObject>();

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(DoLoadRooms());
    }

    private IEnumerator DoLoadRooms()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

        System.Random ro=new System.Random();

        // The random double at the end makes every request URL different (for example
        // "...&maxv=39999&0.4172"). The minv and maxv bounds are the same on every request.
        string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + PlatformGameDefine.game.GameTypeIDs + "&minv=20000&maxv=39999&"+ro.NextDouble();

        WWW www = HttpConnect.Instance.HttpRequest(url, null);
        yield return www;

        HttpResult result = HttpConnect.Instance.RoomListResult(www);

        // The HUD is hidden before branching, and a failed attempt shows its own reconnect HUD
        // from retry.
        ZentezaProgressHUD.Instance.HideHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            mRooms = (List<GameRoom>)result.resultObject;
            StartCoroutine(LoadRooms());
        }
        else {
            // Invoke finds the private retry method by its string name after 3.5 seconds, so
            // renaming retry silently stops the retries.
            Invoke("retry",3.5f);
        }
    }
    /// <summary>
    /// Only written to the log; each retry call increments it after starting the request.
    /// </summary>
    private int retryCount = 0;
    private int retryMax = 3;
    private void retry() {
        Debug.LogError("retyCount:" + retryCount);
        StartCoroutine(retryLoadRooms());
        retryCount++;

        // No failure path hides this HUD; it stays until a retryLoadRooms success calls HideHUD.
        ZentezaProgressHUD.Instance.ShowWaitHUD("网络中断，重连中...", true);
    }


    // 网络请求不成功切换主机重新请求
    IEnumerator retryLoadRooms()
    {
        // The host is switched before the URL is built and sent, so every retry request goes out
        // after a switch.
        PlatformGameDefine.playform.swithWebHostUrl(true, null);

        System.Random ro=new System.Random();

        string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + PlatformGameDefine.game.GameTypeIDs + "&minv=20000&maxv=39999&"+ro.NextDouble();

        WWW www = HttpConnect.Instance.HttpRequest(url, null);
        yield return www;

        HttpResult result = HttpConnect.Instance.RoomListResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaProgressHUD.Instance.HideHUD();

            mRooms = (List<GameRoom>)result.resultObject;
            StartCoroutine(LoadRooms());
        }
        else {
            Invoke("retry", 3.5f);
        }
    }

    /// <summary>
    /// A static field keeps its value across scene loads and is shared by all Rooms instances.
    /// OnClickRoomEntry reads the last list loaded.
    /// </summary>
    public static List<GameRoom> mRooms;

    public void OnClickRoomEntry(GameObject roomEntry)
    {
        // The name is the index that LoadRooms wrote into the button. int.Parse throws on a
        // non-numeric name, and the range check ignores indexes outside the current list.
        int index = int.Parse(roomEntry.name);
        if (index >= 0 && index < mRooms.Count)
        {
			// The user and the chosen room are handed to SocketConnectInfo before the desks scene
			// loads.
			SocketConnectInfo.Instance.Init(ZentezaUser.Instance, mRooms[index]);
            ZentezaLoadLevel("Module_Desks");
        }
    }

    private IEnumerator LoadRooms()
    {
        // rid counts up from 0 in the same order as mRooms, so cell N's button maps back to
        // mRooms[N].
        int rid = 0;

        List<GameObject> items = new List<GameObject>();

        foreach (GameRoom room in mRooms)
        {
            // 加载房间内容
            Transform roomCell = (Instantiate(kRoomCellPrefab) as GameObject).transform;
            items.Add(roomCell.gameObject);


            roomCell.name = "RoomCell_" + rid;
            roomCell.parent = vRooms;
            roomCell.localScale = Vector3.one;

            // 设置状态
            int roomOnlineNum = int.Parse(room.onlineNum);
            string roomStatusInfo = "(流畅)";
            Color roomStatusColor = new Color(237f / 255f, 205f / 255f, 135f / 255f);
            if (roomOnlineNum <= 10)
            {
                roomStatusInfo = "(空闲)";
            }
            else if (roomOnlineNum <= 30)
            {
                roomStatusInfo = "(正常)";
            }
            else if (roomOnlineNum > 80)
            {
                roomStatusInfo = "(拥挤)";
                roomStatusColor = new Color(210f / 255f, 94f / 255f, 94f / 255f);
            }

            UILabel roomStatus = roomCell.Find("Label_Count").GetComponent(typeof(UILabel)) as UILabel;
            roomStatus.text = roomStatusInfo;
            roomStatus.color = roomStatusColor;

            // 设置标题
            (roomCell.Find("Label_Title").GetComponent(typeof(UILabel)) as UILabel).text = room.title;

            // 设置倍率
            (roomCell.Find("Label_Limit").GetComponent(typeof(UILabel)) as UILabel).text = room.minMoney + "-" + room.maxMoney;

            // 设置进入按钮
            Transform roomEntry = roomCell.Find("Button_Entry");
            // NGUI's UIButtonMessage sends its own GameObject as the message argument, so
            // OnClickRoomEntry receives this renamed button and parses the index from its name.
            roomEntry.name = rid.ToString();

            UIButtonMessage buttonMessage = roomEntry.GetComponent(typeof (UIButtonMessage)) as UIButtonMessage;
            buttonMessage.target = gameObject;
            buttonMessage.functionName = "OnClickRoomEntry";

            rid++;
        }

        (vRooms.GetComponent(typeof(UIGrid)) as UIGrid).repositionNow = true;
		vRooms.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        yield return new WaitForSeconds(0.1f);
        vRooms.transform.localScale = Vector3.one;

        for (int i = 0; i < items.Count; i++)
        {
            // After layout, each cell jumps to x = -2081 and tweens back to local x = 0 over 0.5
            // seconds. Starts are staggered by 0.1 seconds per cell, so cell 3 starts at 0.3
            // seconds.
            Vector3 vc3 = items[i].transform.localPosition;
            vc3.x = -2081;
            items[i].transform.localPosition = vc3;

            iTween.MoveTo(items[i],iTween.Hash("x", 0, "islocal", true, "time", 0.5f, "delay", i * 0.1f));
        }
    }
}
