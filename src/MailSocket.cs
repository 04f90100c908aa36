/*
 * Drives an in-game mailbox screen: paging through the inbox, opening a mail's text, deleting it
 * and sending a new one. Each action goes one of two ways, chosen by
 * PlatformGameDefine.playform.IsSocketLobby: a JSON message over the lobby socket, whose reply
 * arrives later in SocketReceiveMessage, or an HTTP request run as a coroutine that waits for its
 * own reply. Both paths end in the same UI updates and feed inbox data into UpdateInbox, which
 * stores the current and total page numbers that bound paging. The opened mail's id travels
 * through GameObject names: each inbox cell is named after its mail id, and the detail view takes
 * that name so a delete knows which mail to remove.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class MailSocket : ModuleBase 
{
    public Transform vInbox;
    public GameObject mailPrefab;
    public UILabel kInboxPage;
    public GameObject vDetail;
    public UILabel kDetailContent;

    public UILabel kSendNickname;
    public UILabel kSendTitle;
    public UILabel kSendContent;

    /// <summary>
    /// Id of the mail whose read request is pending on the socket path; the mail_read reply copies
    /// it onto vDetail.name, because the reply body carries only the text.
    /// </summary>
    private string curMailCellName;

    /// <summary>
    /// Current page, 1-based, overwritten by every inbox reply.
    /// </summary>
    private int inboxPage = 1;
    /// <summary>
    /// Total page count from the last inbox reply; starting at 1 lets the first HTTP load of page 1
    /// pass the range check in OnLoadRecord.
    /// </summary>
    private int maxInboxPage = 1;
    /// <summary>
    /// Rows requested per page; UpdateInbox spaces rows 100 units apart, so seven rows span 600
    /// units downward from the first.
    /// </summary>
    private readonly int inboxPageSize = 7;

    void Start() 
    {
        inboxPage = 1;

        // The socket must be started before the first list request is sent; its reply is handled
        // in SocketReceiveMessage.
        if(PlatformGameDefine.playform.IsSocketLobby)
        {
            StartSocket(false);
            getMailList(inboxPage);
        }
        else
        {
            StartCoroutine(OnLoadRecord(inboxPage));
        }
    }

    /// <summary>
    /// Requests one inbox page over HTTP. Pages outside 1..maxInboxPage do nothing, which is how
    /// paging is bounded on this path: on page 1 of 3, previous asks for page 0 and is ignored.
    /// </summary>
    IEnumerator OnLoadRecord(int page)
    {
        if(page > 0 && page <= maxInboxPage)
        {
            ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
            WWWForm form = new WWWForm();
            form.AddField("pageindex", page);
            form.AddField("pagesize", inboxPageSize);
            WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_LIST_URL, form);
            // Yielding the WWW suspends the coroutine until the request finishes.
            yield return www;
            HttpResult result = HttpConnect.Instance.BaseResult(www);
            ZentezaProgressHUD.Instance.HideHUD();
            if(result.resultType == HttpResult.ResultType.Sucess)
            {
                UpdateInbox((JSONObject)result.resultObject);
            }
            else
            {
                ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject.ToString());
            }
        }
    }

    /// <summary>
    /// Sends the composed mail over HTTP. On success it waits for the user info refresh before
    /// hiding the wait HUD, so the HUD stays up across both requests; the input labels are cleared
    /// only on success, so a failed send keeps the text.
    /// </summary>
    IEnumerator DoClickSend()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        WWWForm form = new WWWForm();
        form.AddField("to_nickname", kSendNickname.text); 
        form.AddField("mail_title", kSendTitle.text); 
        form.AddField("mail_content", kSendContent.text); 
        WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_SEND_URL, form);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if(result.resultType == HttpResult.ResultType.Sucess)
        {
            yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
        }
        ZentezaProgressHUD.Instance.HideHUD();
        if(result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
            kSendNickname.text = string.Empty;
            kSendTitle.text = string.Empty;
            kSendContent.text = string.Empty;
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    #region socket
    public override void SocketDisconnect(string disconnectInfo)
    {
        // Detaches this module as the socket listener when the connection drops.
        SocketManager.Instance.socketListener = null;
    }

    /// <summary>
    /// Handles socket replies. Only AccountService messages are acted on; the tag names which
    /// request the reply answers and a result of "ok" marks success. The wait HUD is hidden before
    /// the tag is checked, since every request sender here shows it.
    /// </summary>
    public override void SocketReceiveMessage(string message)
    {
        base.SocketReceiveMessage(message);

        Debug.Log(Time.time + "-><color=#00ff00>" + message + "</color>");
        JSONObject msg = new JSONObject(message);

        string type = msg["type"].str;
        string tag = msg["tag"].str;
        if (type == "AccountService")
        {
            ZentezaProgressHUD.Instance.HideHUD();

            if(tag == "mail_list")
            {
                if(msg["result"].str == "ok")
                {
                    UpdateInbox(msg["body"]);
                }
                else
                {
                    ZentezaProgressHUD.Instance.ShowPromptHUD(msg["result"].str);
                }
            }
            else if(tag == "mail_write")
            {
                if(msg["result"].str == "ok")
                {
                    ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
                    kSendNickname.text = string.Empty;
                    kSendTitle.text = string.Empty;
                    kSendContent.text = string.Empty;
                }
                else
                {
                    // A failed send shows the body text, while the other tags show the result
                    // text.
                    ZentezaProgressHUD.Instance.ShowPromptHUD(msg["body"].str);
                }
            }
            else if(tag == "mail_read")
            {
                if(msg["result"].str == "ok")
                {
                    // Unescape turns escape sequences in the body, such as \n, into the characters
                    // they stand for.
                    kDetailContent.text = Regex.Unescape(msg["body"].str);
                    // Naming the detail view after the mail lets a later delete send this id.
                    vDetail.name = curMailCellName;
                    vDetail.SetActive(true);
                }
                else
                {
                    ZentezaProgressHUD.Instance.ShowPromptHUD(msg["result"].str);
                }
            }
            else if(tag == "mail_delete")
            {
                if(msg["result"].str == "ok")
                {
                    vDetail.SetActive(false);
                    // Reloads the current page so the deleted mail leaves the list.
                    getMailList(inboxPage);
                }
                else
                {
                    ZentezaProgressHUD.Instance.ShowPromptHUD(msg["result"].str);
                }
            }
        }
    }

    /// <summary>
    /// Builds a mail_list request for one page of the inbox; the reply arrives in
    /// SocketReceiveMessage under the same tag.
    /// </summary>
    void getMailList(int page)
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        JSONObject _body = new JSONObject();
        _body.AddField ("box", "in");
        _body.AddField ("pageindex", page);
        _body.AddField ("pagesize", inboxPageSize);
        _body.AddField ("type", -1);
        _body.AddField ("status", -1);

        JSONObject msg = new JSONObject();
        msg.AddField ("type", "AccountService");
        msg.AddField ("tag", "mail_list");
        msg.AddField ("body", _body);
        BaseScene.SocketSendMessage (msg);
    }

    void deleteMail(string mid)
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD (ZPLocalization.Instance.Get ("HttpConnectWait"), false);
        JSONObject _body = new JSONObject ();
        _body.AddField ("mid", mid);

        JSONObject msg = new JSONObject ();
        msg.AddField ("type", "AccountService");
        msg.AddField ("tag", "mail_delete");
        msg.AddField ("body", _body);
        BaseScene.SocketSendMessage (msg);
    }

    void getMailDetail(string mid)
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        JSONObject _body = new JSONObject ();
        // The read request sends the id as a number parsed from the cell name, so a name that is
        // not an integer throws FormatException here; the delete request sends it as a string.
        _body.AddField ("mid", int.Parse(mid));

        JSONObject msg = new JSONObject ();
        msg.AddField ("type", "AccountService");
        msg.AddField("tag", "mail_read");
        msg.AddField ("body", _body);
        BaseScene.SocketSendMessage (msg);
    }

    #endregion

    /// <summary>
    /// Previous page. On the socket path the lower bound is checked here; on the HTTP path
    /// OnLoadRecord checks it.
    /// </summary>
    void OnClickLastRecord()
    {
        int page = inboxPage - 1;

        if(PlatformGameDefine.playform.IsSocketLobby)
        {
            if(page > 0)
                getMailList(page);
        }
        else
        {
            StartCoroutine(OnLoadRecord(page));
        }
    }

    /// <summary>
    /// Next page, bounded by maxInboxPage from the last reply, checked here for the socket path and
    /// in OnLoadRecord otherwise.
    /// </summary>
    void OnClickNextRecord()
    {
        int page = inboxPage + 1;

        if(PlatformGameDefine.playform.IsSocketLobby)
        {
            if(page <= maxInboxPage)
                getMailList(page);
        }
        else
        {
            StartCoroutine(OnLoadRecord(page));
        }
    }

    /// <summary>
    /// Checks the fields in the order nickname, title, content and prompts for the first empty one;
    /// only when all three are filled is the mail sent.
    /// </summary>
    void OnClickSend()
    {
        string result = string.Empty;

        if (kSendNickname.text.Length == 0) 
        {
            result = ZPLocalization.Instance.Get("MailSendNickname");
        } 
        else if(kSendTitle.text.Length == 0) 
        {
            result = ZPLocalization.Instance.Get("MailSendTitle");
        }
        else if(kSendContent.text.Length == 0)
        {
            result = ZPLocalization.Instance.Get("MailSendContent");
        }

        if (result.Length > 0) 
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result);
        }
        else
        {
            if(PlatformGameDefine.playform.IsSocketLobby)
            {
                sendMail();
            }
            else
            {
                StartCoroutine(DoClickSend());
            }
        }
    }

    /// <summary>
    /// Socket version of DoClickSend; the mail_write reply clears the fields on success.
    /// </summary>
    void sendMail()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        JSONObject _body = new JSONObject ();
        _body.AddField ("to_nickname", kSendNickname.text);
        _body.AddField ("mail_title", kSendTitle.text);
        _body.AddField ("mail_content", kSendContent.text);

        JSONObject msg = new JSONObject ();
        msg.AddField ("type", "AccountService");
        msg.AddField ("tag", "mail_write");
        msg.AddField ("body", _body);
        BaseScene.SocketSendMessage (msg);
    }

    /// <summary>
    /// Opens one mail when its inbox cell is clicked; the cell's name is the mail id set in
    /// UpdateInbox. The socket path records the name and returns at once, and the view opens when
    /// the mail_read reply arrives; the HTTP path appends the id and a slash to the detail URL and
    /// fills the view itself.
    /// </summary>
    IEnumerator OnClickMailDetial(GameObject mailCell)
    {
        if(PlatformGameDefine.playform.IsSocketLobby)
        {
            curMailCellName = mailCell.name;
            getMailDetail(mailCell.name);
            yield break;
        }

        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        string url = ConnectDefine.MAIL_DETAIL_URL + mailCell.name + "/";
        WWW www = HttpConnect.Instance.HttpRequestWithSession(url, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        ZentezaProgressHUD.Instance.HideHUD();
        if(result.resultType == HttpResult.ResultType.Sucess)
        {
            kDetailContent.text = ((JSONObject)result.resultObject).str;
            vDetail.name = mailCell.name;
            vDetail.SetActive(true);
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    void OnClickMailClose()
    {
        vDetail.SetActive(false);
    }

    /// <summary>
    /// Deletes the mail shown in the detail view, identified by vDetail.name. The wait HUD is shown
    /// before the branch, so on the socket path it stays up until the mail_delete reply hides it.
    /// </summary>
    IEnumerator OnClickMailDelete()
    {
        ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
        if(PlatformGameDefine.playform.IsSocketLobby)
        {
            deleteMail(vDetail.name);
            yield break;
        }

        string url = ConnectDefine.MAIL_DELETE_URL + vDetail.name + "/";
        WWW www = HttpConnect.Instance.HttpRequestWithSession(url, null);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        ZentezaProgressHUD.Instance.HideHUD();
        if(result.resultType == HttpResult.ResultType.Sucess)
        {
            vDetail.SetActive(false);
            // Reloads the same page over HTTP after a successful delete.
            StartCoroutine(OnLoadRecord(inboxPage));
        }
        else
        {
            ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
        }
    }

    /// <summary>
    /// Rebuilds the inbox from one page of data. The page numbers are shown as current over total,
    /// for example "2/5", and all existing cells are cleared before new ones are made.
    /// </summary>
    void UpdateInbox(JSONObject obj)
    {
        inboxPage = (int)obj["page"]["pageindex"].n;
        maxInboxPage = (int)obj["page"]["pagecount"].n;
        kInboxPage.text = inboxPage + "/" + maxInboxPage;

        ZentezaTools.ClearChildren(vInbox);
        var list = obj["data"].list;
        int i = 0;
        foreach(JSONObject obj1 in list)
        {
            // A JSON null entry ends the list; any entries after it are not shown.
            if (obj1.type == JSONObject.Type.NULL)
            {
                break;
            }

            GameObject tag = Instantiate(mailPrefab) as GameObject;
            tag.transform.parent = vInbox;
            tag.transform.localScale = Vector3.one;
            // Rows stack downward 100 units apart: row 0 at y 0, row 3 at y -300.
            tag.transform.localPosition = new Vector3(0, i * -100, 0);

            MailInfo mi = tag.AddComponent(typeof(MailInfo)) as MailInfo;
            mi.InitWithJson(obj1);

            // The mail id becomes the cell name, which OnClickMailDetial later reads.
            tag.name = mi.mailId;
            UILabel lb = tag.transform.Find("Label_Sender").GetComponent(typeof(UILabel)) as UILabel;
            lb.text = Regex.Unescape(mi.sender);
            UILabel lb1 = tag.transform.Find("Label_Title").GetComponent(typeof(UILabel)) as UILabel;
            lb1.text = Regex.Unescape(mi.title);
            UILabel lb2 = tag.transform.Find("Label_Time").GetComponent(typeof(UILabel)) as UILabel;
            lb2.text = Regex.Unescape(mi.sendTime);
            // Routes the cell's click to OnClickMailDetial on this module.
            UIButtonMessage ubm = tag.GetComponent(typeof(UIButtonMessage)) as UIButtonMessage;
            ubm.target = gameObject;
            ubm.functionName = "OnClickMailDetial";

            i++;
        }
    }
}
