/*
 * Base of a game table that talks to its room server over SocketManager.Instance (the fishing
 * table BYMaster, the mahjong table BoardControl, the fish farm FishFarm_Socket): it becomes the
 * socket's listener, handles the room login's account replies, and tells the subclass when the
 * table can start (SocketReady).
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class Game : MonoBehaviour, SocketListener
{
    /// <summary>The table's socket, shared by every table scene.</summary>
    public static SocketManager socketManager
    {
        get { return SocketManager.Instance; }
    }

    /// <summary>
    /// Listens on the table's socket. When the room login has already succeeded (the desk hall did
    /// it) the table is ready at once; otherwise it connects (if nothing is under way) and becomes
    /// ready on login_success.
    /// </summary>
    public void StartGameSocket()
    {
        SocketManager manager = socketManager;
        manager.socketListener = this;
        if (manager.IsLogin)
        {
            SocketReady();
        }
        else if (!manager.IsConnected && !manager.IsConnecting)
        {
            SocketConnectInfo connectInfo = SocketConnectInfo.Instance;
            if (connectInfo.ValidInfo())
            {
                manager.Connect(connectInfo, null, true);
            }
            else
            {
                ProcessAccountFailed(GameConfig.get("Socket_Valid"));
            }
        }
    }

    public void SendPackage(string message)
    {
        socketManager.SendPackage(message);
    }

    public void SendPackageWithJson(JSONObject message)
    {
        SendPackage(message.ToString());
    }

    /// <summary>The room login succeeded: the table may ask the server to enter.</summary>
    public virtual void SocketReady()
    {
        UIHelper.HideProgressHUD();
    }

    public virtual void SocketReceiveMessage(string message)
    {
        JSONObject messageObj = new JSONObject(message);
        if (messageObj["type"] == null || !"account".Equals(messageObj["type"].str))
        {
            return;
        }
        string tag = messageObj["tag"].str;
        if ("login_success".Equals(tag))
        {
            SocketReady();
        }
        else if (tag.Contains("login_failed_"))
        {
            string errorInfo;
            if ("login_failed_nomoney".Equals(tag) || "login_failed_nousemoney".Equals(tag))
            {
                errorInfo = GameConfig.get("Socket_" + tag) + "\n" + GameConfig.get("Socket_login_failed_nomoney_min")
                    + SocketConnectInfo.Instance.roomMinMoney;
            }
            else if ("login_failed_closed".Equals(tag))
            {
                errorInfo = GameConfig.get("Socket_login_failed_closed");
                JSONObject body = messageObj["body"];
                if (body != null && body.str != null && body.str.Length > 0)
                {
                    errorInfo += GameConfig.get("Socket_login_failed_closed_reason") + Regex.Unescape(body.str);
                }
            }
            else if ("login_failed_auth".Equals(tag) || "login_failed_inactive".Equals(tag) || "login_failed_otherroom".Equals(tag)
                || "login_failed_notexist".Equals(tag) || "login_failed_online".Equals(tag))
            {
                errorInfo = GameConfig.get("Socket_" + tag);
            }
            else
            {
                errorInfo = GameConfig.get("Socket_Unkonw");
            }
            ProcessAccountFailed(errorInfo);
        }
        else if ("login_from_somewhere".Equals(tag))
        {
            ProcessAccountFailed(GameConfig.get("Socket_login_from_somewhere"));
        }
    }

    /// <summary>The room refused the login (or another login took the account): leave the table.</summary>
    public virtual void ProcessAccountFailed(string errorInfo)
    {
        socketManager.socketListener = null;
        socketManager.Disconnect(errorInfo);
        SocketDisconnect(errorInfo);
    }

    public virtual void SocketDisconnect(string disconnectInfo)
    {
        socketManager.socketListener = null;
        UIHelper.ShowMessage(disconnectInfo, 2f);
    }

    public virtual void OnSocketDisconnect(string disconnectInfo)
    {
        SocketDisconnect(disconnectInfo);
    }

    public virtual void OnSocketManagerDisconnect(string errMsg)
    {
        SocketDisconnect(errMsg);
    }

    public virtual void OnSocketManagerTimeOut(string errMsg)
    {
        SocketDisconnect(errMsg);
    }

    /// <summary>Leaves the table: back to the desk hall in desk mode, else to the hall.</summary>
    public virtual void OnClickBack()
    {
        socketManager.socketListener = null;
        socketManager.Disconnect("Exit from the game.");
        if (SocketConnectInfo.Instance.roomFixseat)
        {
            Utils.LoadLevelGUI("Module_Desks");
        }
        else
        {
            Utils.LoadLevelGUI("Hall");
        }
    }
}
