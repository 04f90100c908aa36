/*
 * Connects the socket for the match room held in Match_Global.roomInfo and handles the account
 * messages it sends back. Messages are JSON with a type and a tag, and only the "account" type is
 * acted on. A login_success with re_enter set starts the game in match mode. Each failure tag is
 * mapped to configured text and routed through ProcessAccountFailed into SocketDisconnect, which
 * detaches this listener and shows the text. Most handlers are virtual, so a subclass can replace
 * any step.
 */
using UnityEngine;
using Altelix.Debuger;
using System.Collections;
using System.Text.RegularExpressions;


public class Match_socket : MonoBehaviour,SocketListener
{
    public void SocketConnect()
    {

        // The connection info must be filled before DoSocketConnect, because ValidInfo checks it
        // there.
        SocketConnectInfo.Instance.Init(ZentezaUser.Instance, Match_Global.roomInfo);

        StartCoroutine(DoSocketConnect());
    }

    /// <summary>
    /// connect to socket
    /// </summary>
    IEnumerator DoSocketConnect()
    {
        SocketConnectInfo connectInfo = SocketConnectInfo.Instance;
        if (connectInfo.ValidInfo())
        {
            // 连接socket

            SocketManager socketManager = SocketManager.Instance;
            yield return socketManager;
            // Registers this object as the listener before connecting, so the login reply reaches
            // SocketReceiveMessage.
            socketManager.socketListener = this;
            socketManager.Connect(connectInfo, null, true);
        }
        else
        {
            UIHelper.ShowMessage(GameConfig.get("Socket_Valid"), 1);
        }

    }


    // 接收socket消息
    public virtual void SocketReceiveMessage(string message)
    {
        // Messages of any type other than "account" are parsed but ignored.
        JSONObject messageObj = new JSONObject(message);
        string msgType = messageObj["type"].str;
        string msgTag = messageObj["tag"].str;

        if ("account".Equals(msgType))
        {
            // 账号相关的消息处理

            #region 错误验证
            if ("login_success".Equals(msgTag))
            {
                this.ProcessAccountSucess(messageObj);
            }
            else if (msgTag.Contains("login_failed_"))
            {
                // 取得错误信息
                string errorInfo = string.Empty;

                if ("login_failed_auth".Equals(msgTag))
                {
                    errorInfo = GameConfig.get("Socket_login_failed_auth");
                }
                else if ("login_failed_inactive".Equals(msgTag))
                {
                    errorInfo = GameConfig.get("Socket_login_failed_inactive");
                }
                else if ("login_failed_otherroom".Equals(msgTag))
                {
                    errorInfo = GameConfig.get("Socket_login_failed_otherroom");
                }
                else if ("login_failed_nomoney".Equals(msgTag))
                {
                    // For example, with a room minimum of 20000, the message is the no-money text,
                    // a newline, the minimum label, and "20000".
                    errorInfo = GameConfig.get("Socket_login_failed_nomoney");
                    errorInfo += '\n';
                    errorInfo += GameConfig.get("Socket_login_failed_nomoney_min");
                    errorInfo += SocketConnectInfo.Instance.roomMinMoney;
                }
                else if ("login_failed_nousemoney".Equals(msgTag))
                {
                    errorInfo = GameConfig.get("Socket_login_failed_nousemoney");
                    errorInfo += '\n';
                    errorInfo += GameConfig.get("Socket_login_failed_nomoney_min");
                    errorInfo += SocketConnectInfo.Instance.roomMinMoney;
                }
                else if ("login_failed_notexist".Equals(msgTag))
                {
                    errorInfo = GameConfig.get("Socket_login_failed_notexist");
                }
                else if ("login_failed_online".Equals(msgTag))
                {
                    errorInfo = GameConfig.get("Socket_login_failed_online");
                }
                else if ("login_failed_closed".Equals(msgTag))
                {
                    // 服务器关闭
                    errorInfo = GameConfig.get("Socket_login_failed_closed");

                    // 关闭原因
                    if (messageObj["body"] != null && messageObj["body"].str.Length > 0)
                    {
                        errorInfo += GameConfig.get("Socket_login_failed_closed_reason");
                        errorInfo += Regex.Unescape(messageObj["body"].str);
                    }
                }
                else
                {
                    errorInfo = GameConfig.get("Socket_Unkonw");
                }

                this.ProcessAccountFailed(errorInfo);
            }
            else if ("login_from_somewhere".Equals(msgTag))
            {
                this.ProcessAccountFailed(GameConfig.get("Socket_login_from_somewhere"));
            }
            else if ("update_intomoney".Equals(msgTag))
            {
                this.ProcessUpdateIntomoney(messageObj);
            }
            else if (("loadmoney".Equals(msgTag))//拿到资产
                || ("loadmoney_fail".Equals(msgTag)))
            {
                
            }
            else
            {
                // Any other account tag is handled as a login failure, so it disconnects and shows
                // the unknown-error text.
                this.ProcessAccountFailed(GameConfig.get("Socket_Unkonw"));
            }
            #endregion
        }
    }

    // 断开连接
    public virtual void SocketDisconnect(string disconnectInfo)
    {
        // Detaches this object first, so no further socket messages are delivered to it.
        SocketManager.Instance.socketListener = null;
        float promptTime = 2;


        ShowPromptHUD(disconnectInfo);

        StartCoroutine(DoSocketDisconnect(promptTime));
    }

    public void OnSocketDisconnect(string disconnectInfo)
    {
    }

    //socket登录错误回调
    public virtual void OnSocketManagerDisconnect(string errMsg)
    {
    }

    public virtual void OnSocketManagerTimeOut(string errMsg)
    {
    }

    private IEnumerator DoSocketDisconnect(float promptTime)
    {
        yield return new WaitForSeconds(promptTime);
    }


    // socket登录信息处理分发
    public virtual void ProcessAccountFailed(string errorInfo)
    {
        this.SocketDisconnect(errorInfo);
    }

    public virtual void ProcessAccountSucess(JSONObject messageObj)
    {
        // Only a re-entry login acts here. It clears the listener, starts the game and marks the
        // mode as match; any other successful login changes nothing.
        if (messageObj["body"]["re_enter"].b)
        {
            SocketManager.Instance.socketListener = null;

            BYResourceManager.StartGame();
            Global.gameMode = Global.GameMode.MATCH;
        }
    }

    public virtual void ProcessUpdateIntomoney(JSONObject messageObj)
    {
    }

    // socket登录错误提示
    public virtual void ShowPromptHUD(string info)
    {
        UIHelper.ShowMessage(info, 3);
    }
}
