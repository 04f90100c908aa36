/*
 * Fetches the room list for the farm id, stores the room whose title matches the fixed farm title
 * in Global.instance.fishFarmRoom, and initialises the socket connection info with it. The socket
 * connect then runs whether or not the list request succeeded. It is gated only by ValidInfo, so a
 * failed request falls back to any connection info that was set earlier. The empty Unity callbacks
 * add no behaviour.
 */
using UnityEngine;
using System.Collections;
using Altelix.Debuger;
using System;
using System.Collections.Generic;

public class FishFarm_Socket : Game
{

    private  List<GameRoom> mRooms;

    #region Mono

    protected void Awake()
    {
    }

    protected void OnDestroy()
    {
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }

    #endregion

    public void SocketConnect()
    {
        StartCoroutine(DoSocketConnect());
    }

    /// <summary>
    /// connect to socket
    /// </summary>
    IEnumerator DoSocketConnect()
    {
        // 查询房间信息
        System.Random ro = new System.Random();
        // The random number appended to the URL makes every request distinct.
        string url = ConnectDefine.ROOM_LIST_URL + GameEntityCJFKBY.farmID + "/?room_type=1&minv=20000&maxv=39999&" + ro.NextDouble();
        WWW www = HttpConnect.Instance.HttpRequest(url, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.RoomListResult(www);

        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            mRooms = (List<GameRoom>)result.resultObject;

            LoadRoomsInfo();
            
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 1);
        }

        SocketConnectInfo connectInfo = SocketConnectInfo.Instance;
        // Reached even after a failed room query, so the connection may use previously stored
        // info.
        if (connectInfo.ValidInfo())
        {
            // 连接socket

            SocketManager socketManager = SocketManager.Instance;
            yield return socketManager;
            // The listener is assigned before Connect, so this object receives the first socket
            // messages.
            socketManager.socketListener = this;
            socketManager.Connect(connectInfo, null, true);
        }
        else
        {
            UIHelper.ShowMessage(GameConfig.get("Socket_Valid"), 1);
        }

    }

    private void LoadRoomsInfo()
    {
        Debuger.Log(mRooms.Count.ToString());

        // The loop does not break, so if several rooms share the title, the last one wins.
        for (int i = 0; i < mRooms.Count; i++)
        {
            GameRoom room = mRooms[i];

            if (room.title.Equals("养鱼池"))
            {
                Debuger.Log("养鱼池");
                Global.instance.fishFarmRoom = mRooms[i];
            }
        }

        // 登陆socket
        SocketConnectInfo.Instance.Init(ZentezaUser.Instance, Global.instance.fishFarmRoom);
    }
}
