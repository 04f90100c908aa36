/*
 * Base of the hall's module scenes (ModuleBase, Register): scene changes behind the loading HUD,
 * and the lobby socket (SocketManager.LobbyInstance, "AccountService" messages): starting and
 * ending it, its login replies, and requests whose reply calls back.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class BaseScene : MonoBehaviour, SocketListener
{
    /// <summary>Callbacks of the requests waiting for their reply, by "type/tag".</summary>
    private static readonly Dictionary<string, Action<JSONObject>> requests = new Dictionary<string, Action<JSONObject>>();

    /// <summary>A new scene takes over from the loading HUD that ZentezaLoadLevel showed.</summary>
    protected virtual void Awake()
    {
        ZentezaProgressHUD.Instance.HideHUD();
    }

    public void ZentezaLoadLevel(string levelName)
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("ScreenLoading"), false);
        Utils.LoadLevelGUI(levelName);
    }

    /// <summary>
    /// Listens on the lobby socket. isNewConnect opens a fresh connection; otherwise one is opened
    /// only if none stands. A new connection runs ProtocolHelper.OnSocketConnectTriggerAction when
    /// one is set, else logs in with the lobby account.
    /// </summary>
    public void StartSocket(bool isNewConnect)
    {
        SocketManager lobby = SocketManager.LobbyInstance;
        lobby.socketListener = this;
        if (isNewConnect || (!lobby.IsConnected && !lobby.IsConnecting))
        {
            lobby.Connect(SocketConnectInfo.Instance, OnLobbyConnected, false);
        }
    }

    private static void OnLobbyConnected()
    {
        Action action = ProtocolHelper.OnSocketConnectTriggerAction;
        ProtocolHelper.OnSocketConnectTriggerAction = null;
        if (action != null)
        {
            action();
        }
        else
        {
            ProtocolHelper.Send_login();
        }
    }

    /// <summary>Closes the lobby socket; removeListener first, so no disconnect reaches this scene.</summary>
    public void EndSocket(bool removeListener)
    {
        SocketManager lobby = SocketManager.LobbyInstance;
        if (removeListener && lobby.socketListener == (SocketListener)this)
        {
            lobby.socketListener = null;
        }
        requests.Clear();
        lobby.Disconnect("End of the lobby socket.");
    }

    public static void SocketSendMessage(JSONObject message)
    {
        SocketManager.LobbyInstance.SendPackage(message.ToString());
    }

    /// <summary>
    /// Sends body on route ("Service/tag") and calls back once with the reply's body when the reply
    /// says "ok"; a failed reply is shown instead. With a null body nothing is sent: the callback
    /// waits for the reply to a message sent by other means.
    /// </summary>
    public void Request(string route, JSONObject body, Action<JSONObject> callback)
    {
        string[] parts = route.Split('/');
        requests[route] = callback;
        if (body != null)
        {
            JSONObject message = new JSONObject();
            message.AddField("type", parts[0]);
            message.AddField("tag", parts.Length > 1 ? parts[1] : string.Empty);
            message.AddField("body", body);
            SocketSendMessage(message);
        }
    }

    public virtual void SocketReceiveMessage(string message)
    {
        JSONObject messageObj = new JSONObject(message);
        if (messageObj["type"] == null || messageObj["tag"] == null)
        {
            return;
        }
        string route = messageObj["type"].str + "/" + messageObj["tag"].str;
        JSONObject result = messageObj["result"];
        bool ok = result != null && "ok".Equals(result.str);
        JSONObject body = messageObj["body"];

        if (route == "AccountService/login")
        {
            if (ok)
            {
                Process_account_login(body != null ? body.ToString() : string.Empty);
            }
            else
            {
                Process_account_login_Failed(ResultText(result, body), body != null ? body.ToString() : string.Empty);
            }
        }

        Action<JSONObject> callback;
        if (requests.TryGetValue(route, out callback))
        {
            requests.Remove(route);
            if (ok)
            {
                callback(body);
            }
            else
            {
                ZentezaProgressHUD.Instance.HideHUD();
                ZentezaProgressHUD.Instance.ShowPromptHUD(ResultText(result, body));
            }
        }
    }

    /// <summary>The text of a failed reply: its body when that is a text, else its result.</summary>
    private static string ResultText(JSONObject result, JSONObject body)
    {
        if (body != null && body.type == JSONObject.Type.STRING && body.str.Length > 0)
        {
            return Regex.Unescape(body.str);
        }
        return result != null && result.str != null ? Regex.Unescape(result.str) : string.Empty;
    }

    /// <summary>The lobby login succeeded; info is the reply's body.</summary>
    public virtual void Process_account_login(string info)
    {
        ZentezaProgressHUD.Instance.HideHUD();
    }

    public virtual void Process_account_login_Failed(string errorInfo, string body)
    {
        EndSocket(true);
        ZentezaProgressHUD.Instance.HideHUD();
        ZentezaProgressHUD.Instance.ShowPromptHUD(errorInfo);
    }

    public virtual void SocketDisconnect(string disconnectInfo)
    {
        requests.Clear();
        ZentezaProgressHUD.Instance.HideHUD();
        ZentezaProgressHUD.Instance.ShowPromptHUD(disconnectInfo);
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
}
