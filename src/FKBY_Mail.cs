/*
 * Runs a mail panel with an inbox, a detail view and a send form. The inbox loads one page of up
 * to 100 mails when the panel is enabled and on refresh, and builds a row for each mail by cloning
 * a template cell. Each row's name is set to its mail id. Clicking a row fetches that mail's
 * content by id. The first time an unread mail opens, it is marked read and a new-mail indicator
 * on the Select singleton is recomputed. The open mail's id is stored in the detail view's name,
 * so delete acts on the mail last opened and then reloads the current page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Debuger = Altelix.Debuger.Debuger; 

public class FKBY_Mail : ModuleBase {
	public UIScrollView scrollView;
	
	// inbox
    public Transform vInbox;
    /// <summary>
    /// Not set in the inspector. Start finds it at a fixed child path, and it must exist there or
    /// the .gameObject access throws.
    /// </summary>
    private GameObject mailPrefab;
	
	// detail
	public GameObject vDetail;
	public UILabel kDetailContent;
	
	// send
	public UILabel kSendNickname;
	public UILabel kSendTitle;
	public UILabel kSendContent;

	private int inboxPage = 1;
	private int maxInboxPage = 1;
	private readonly int inboxPageSize = 100;

	// btn
	public GameObject button_refresh;
	public GameObject button_send;
	
	public GameObject button_delete;
	public GameObject button_close2;

	// Use this for initialization
	void Start () {
		// The template stays in place; UpdateInbox clones it once per mail.
		mailPrefab = base.transform.Find("Content 1/Mails/Mail_Cell").gameObject;

		UIEventListener.Get(button_refresh).onClick = ButtonMailHandle;
		UIEventListener.Get(button_send).onClick = ButtonMailHandle;
	}

	void OnEnable() {
		if (!Global.IsClient) {
			// Loads the current page on every enable outside client mode. The template is first
			// used only after the request returns, in UpdateInbox.
			StartCoroutine(OnLoadRecord(inboxPage));
		}
	}

	public void ButtonMailHandle(GameObject go) {
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
	
		// Dispatches by name and returns after the first match; other objects only play the sound.
		if (button_send.name.Equals(go.name)) {
			OnClickSend();
			return;
		} else if (button_refresh.name.Equals(go.name)) {
			// Refresh reloads the current inbox page, not page 1.
			StartCoroutine(OnLoadRecord(inboxPage));
			return;
		} 
	}
	
	/// <summary>
	/// The clicked cell's name is its mail id, which OnClickMailDetial uses to build the request.
	/// </summary>
	public void ButtonMailCellHandle(GameObject go) {
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		StartCoroutine(OnClickMailDetial(go));
	}

	public void ButtonMailDetailHandle(GameObject go) {
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
	
		if (button_delete.name.Equals(go.name)) {
			StartCoroutine(OnClickMailDelete());
			return;
		} else if (button_close2.name.Equals(go.name)) {
			UIHelper.On_UI_Hiden(vDetail);
			return;
		} 
	}

	// inbox
	IEnumerator OnLoadRecord(int page) {
		// Pages outside 1..maxInboxPage are ignored without a message.
		if (page > 0 && page <= maxInboxPage) {
			UIHelper.ShowProgressHUD();

			WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", inboxPageSize);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_LIST_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			UIHelper.HideProgressHUD();
			
			if (result.resultType == HttpResult.ResultType.Sucess) {
				UpdateInbox(result.resultObject as JSONObject);
			} else {
				UIHelper.ShowMessage(result.resultObject as string, 1f);
			}
		}
	}

	void OnClickLastRecord() {
		// Steps from inboxPage, which only a successful load updates.
		int lastRecordPage = inboxPage - 1;
		StartCoroutine(OnLoadRecord(lastRecordPage));
	}

	void OnClickNextRecord() {
		int nextRecordPage = inboxPage + 1;
		StartCoroutine(OnLoadRecord(nextRecordPage));
	}

	// send
	void OnClickSend() { 
		string showMsg = string.Empty;
		// Only the first empty field is reported.
		if (kSendNickname.text.Length == 0) {
			showMsg = GameConfig.get("MailSendNickname");
		} else if (kSendTitle.text.Length == 0) {
			showMsg = GameConfig.get("MailSendTitle");
		} else if (kSendContent.text.Length == 0) {
			showMsg = GameConfig.get("MailSendContent");
		}
		
		if (showMsg.Length > 0) {
			UIHelper.ShowMessage(showMsg, 1f);
			return;
		}
		
		StartCoroutine(DoClickSend());
	}
	
	IEnumerator DoClickSend() {
		UIHelper.ShowProgressHUD();
		
		WWWForm form = new WWWForm();
		form.AddField("to_nickname", kSendNickname.text);
		form.AddField("mail_title", kSendTitle.text);
		form.AddField("mail_content", kSendContent.text);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_SEND_URL, form);
		yield return www; 
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		if (result.resultType == HttpResult.ResultType.Sucess) {
			// On success, the user refresh is awaited before the HUD is hidden.
			yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
		}
		UIHelper.HideProgressHUD();
		
		if (result.resultType == HttpResult.ResultType.Sucess) {
			UIHelper.ShowMessage(GameConfig.get("HttpConnectSucess"), 1f);
			// The form is cleared only on success, so a failed send keeps the typed text.
			kSendNickname.text = string.Empty;
			kSendTitle.text = string.Empty;
			kSendContent.text = string.Empty;
		} else {
			UIHelper.ShowMessage(result.resultObject as string, 1f);
		}
	}

	// detail
	IEnumerator OnClickMailDetial(GameObject mailCell) {
		UIHelper.ShowProgressHUD();
		
		// The request URL is the detail base URL plus the mail id plus "/"; this request sends no
		// form.
		string url = ConnectDefine.MAIL_DETAIL_URL + mailCell.name + "/";
		WWW www = HttpConnect.Instance.HttpRequestWithSession(url);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		UIHelper.HideProgressHUD();
		
		if (result.resultType == HttpResult.ResultType.Sucess) {
			// The mail body is read as the string value of the returned JSON object.
			kDetailContent.text = (result.resultObject as JSONObject).str;
			
			MailInfo mailInfo = mailCell.GetComponent<MailInfo>();
			// Only the first open of an unread mail changes state. The row icon switches to the
			// read sprite and the global indicator is turned off; then UpdateNewMailState turns it
			// back on if another row is still unread.
			if (!mailInfo.isRead) {
				mailInfo.isRead = true;
				UISprite sp_mailState = (UISprite)mailCell.transform.Find("state")
					.GetComponent(typeof(UISprite));
				sp_mailState.spriteName = "e_mail 2";
				sp_mailState.MakePixelPerfect();
				
				FKBY_Singleton<Select>.Instance.mailState.SetActive(false);
				UpdateNewMailState();
			}
			
			
			// The open mail's id is kept as vDetail's name, because OnClickMailDelete reads it
			// from there.
			vDetail.name = mailCell.name;
			UIHelper.On_UI_Show(vDetail);
			// The delete and close buttons are wired only once a detail has opened successfully.
			UIEventListener.Get(button_delete).onClick = ButtonMailDetailHandle;
			UIEventListener.Get(button_close2).onClick = ButtonMailDetailHandle;
		} else {
			UIHelper.ShowMessage(result.resultObject as string, 1f);
		}
	}

	void OnClickMailClose() {
		vDetail.SetActive(false);
	}

	IEnumerator OnClickMailDelete() {
		UIHelper.ShowProgressHUD();
		
		// Deletes the mail whose id is stored in vDetail's name.
		string url = ConnectDefine.MAIL_DELETE_URL + vDetail.name + "/";
		WWW www = HttpConnect.Instance.HttpRequestWithSession(url);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		UIHelper.HideProgressHUD();
		
		if (result.resultType == HttpResult.ResultType.Sucess) {
			UIHelper.On_UI_Hiden(vDetail);
			// After a successful delete, the view closes and the current page reloads, so the list
			// matches the server.
			StartCoroutine(OnLoadRecord(inboxPage));
		} else {
			UIHelper.ShowMessage(result.resultObject as string, 1f);
		}
	}

	void UpdateInbox(JSONObject obj) {
		// The server's page block replaces the paging state, and the old rows are cleared before
		// rebuilding.
		inboxPage = (int)obj["page"]["pageindex"].n;
		maxInboxPage = (int)obj["page"]["pagecount"].n;
		ZentezaTools.ClearChildren(vInbox);
		
		List<JSONObject> dataObjects = obj["data"].list;
		int count = 0;
		foreach (JSONObject mailObj in dataObjects) {
			// Stops at the first null entry.
			if (mailObj.type == JSONObject.Type.NULL) break;
			GameObject mailCell = (GameObject)GameObject.Instantiate(mailPrefab);
			mailCell.transform.parent = vInbox;
			mailCell.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			mailCell.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

			// MailInfo is added at runtime and filled from the JSON. Its mailId becomes the cell
			// name, which links a click to the mail id.
			MailInfo mailInfo = (MailInfo)mailCell.AddComponent(typeof(MailInfo));
			mailInfo.InitWithJson(mailObj);
			mailCell.name = mailInfo.mailId;
			
			((UILabel)mailCell.transform.Find("Label_Sender").GetComponent(typeof(UILabel))).text 
				= mailInfo.sender;
			((UILabel)mailCell.transform.Find("Label_Title").GetComponent(typeof(UILabel))).text
				= mailInfo.title;
			((UILabel)mailCell.transform.Find("Label_Time").GetComponent(typeof(UILabel))).text
				= mailInfo.sendTime;
			UISprite sp_mailState = (UISprite)mailCell.transform.Find("state")
				.GetComponent(typeof(UISprite));
			// Read mails get "e_mail 2" and unread mails "e_mail 1"; MakePixelPerfect resizes the
			// sprite to match.
			sp_mailState.spriteName = mailInfo.isRead? "e_mail 2" : "e_mail 1";
			sp_mailState.MakePixelPerfect();
			
			mailCell.SetActive(true);
			// The cloned cell's UIDragScrollView is pointed at this panel's scroll view, so
			// dragging a row scrolls the list.
			mailCell.GetComponent<UIDragScrollView>().scrollView = scrollView;
			UIEventListener.Get(mailCell).onClick = ButtonMailCellHandle;
			
			count++;
		}
		((UIGrid)vInbox.GetComponent(typeof(UIGrid))).repositionNow = true;
	}

	// mail - new state
	void UpdateNewMailState() { 
		// Turns the indicator on when any inbox row is unread and stops at the first one; it never
		// turns the indicator off itself.
		foreach (Transform mailCell in vInbox) {
			MailInfo mailInfo = mailCell.GetComponent<MailInfo>();
			if (!mailInfo.isRead) {
				FKBY_Singleton<Select>.Instance.mailState.SetActive(true);
				break;
			}
		}
	}
}
