/*
 * Shows the player's mailbox. Start loads inbox page 1, UpdateInbox builds one cell per mail and
 * routes each cell's click to OnClickMailDetial, and the previous and next buttons move within the
 * page range the server last reported. Opening a mail stores its id as vDetail's name, and
 * OnClickMailDelete uses that id to delete the mail and then reload the current page. OnClickSend
 * checks the three send fields before DoClickSend posts them.
 */
using UnityEngine;
using System.Collections;

public class Mail : ModuleBase
{
	public Transform vInbox;
	public GameObject mailPrefab;
	public UILabel kInboxPage;
	
	/// <summary>
	/// vDetail's name holds the id of the open mail between OnClickMailDetial and
	/// OnClickMailDelete.
	/// </summary>
	public GameObject vDetail;
	public UILabel kDetailContent;
	
	public UILabel kSendNickname;
	public UILabel kSendTitle;
	public UILabel kSendContent;

	private int inboxPage = 1;
	/// <summary>
	/// Starts at 1 so the first load passes the range check, and each reply replaces it.
	/// </summary>
	private int maxInboxPage = 1;
	private readonly int inboxPageSize = 7;

	void Start()
	{
		inboxPage = 1;
		StartCoroutine(OnLoadRecord(inboxPage));
	}
	
	IEnumerator OnLoadRecord(int page)
	{
		// Requests for pages outside 1..maxInboxPage are skipped silently, which makes the paging
		// buttons no-ops at the ends.
		if (page > 0 && page <= maxInboxPage)
		{
			ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
			
			WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", inboxPageSize);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_LIST_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			
			ZentezaProgressHUD.Instance.HideHUD();
			if (result.resultType == HttpResult.ResultType.Sucess)
			{
				UpdateInbox(result.resultObject as JSONObject);
			}
			else
			{
				ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
			}
		}
		
		yield break;
	}
	
	protected void OnClickLastRecord()
	{
		int lastPage = inboxPage - 1;
		
		StartCoroutine(OnLoadRecord(lastPage));
	}
	
	protected void OnClickNextRecord()
	{
		int nextPage = inboxPage + 1;
		
		StartCoroutine(OnLoadRecord(nextPage));
	}
	
	protected void OnClickSend()
	{
		string prompt = string.Empty;
		// Checks run in order (nickname, title, content), and only the first empty field gets a
		// prompt.
		if (kSendNickname.text.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("MailSendNickname");
		}
		else if (kSendTitle.text.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("MailSendTitle");
		}
		else if (kSendContent.text.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("MailSendContent");
		}
		if (prompt.Length > 0)
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(prompt);
		}
		else
		{
			StartCoroutine(DoClickSend());
		}
	}
	
	IEnumerator DoClickSend()
	{
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
		
		WWWForm form = new WWWForm();
		form.AddField("to_nickname", kSendNickname.text);
		form.AddField("mail_title", kSendTitle.text);
		form.AddField("mail_content", kSendContent.text);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.MAIL_SEND_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		// On success the player's info is refreshed before the wait HUD is hidden, so the success
		// prompt appears only after that update finishes.
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
		}
		
		ZentezaProgressHUD.Instance.HideHUD();
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
			// The fields are cleared only after a successful send, so a failed send keeps the text
			// for another try.
			kSendNickname.text = string.Empty;
			kSendTitle.text = string.Empty;
			kSendContent.text = string.Empty;
		}
		else
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
		}
	}
	
	IEnumerator OnClickMailDetial(GameObject mailCell)
	{
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
		
		// The cell's name is the mail id set in UpdateInbox, added as a path segment with a
		// trailing slash.
		string url = ConnectDefine.MAIL_DETAIL_URL + mailCell.name + "/";
		WWW www = HttpConnect.Instance.HttpRequestWithSession(url, null);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		
		ZentezaProgressHUD.Instance.HideHUD();
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			kDetailContent.text = (result.resultObject as JSONObject).str;
			// Storing the id on vDetail lets OnClickMailDelete know which mail to delete.
			vDetail.name = mailCell.name;
			vDetail.SetActive(true);
		}
		else
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
		}
	}
	
	protected void OnClickMailClose()
	{
		vDetail.SetActive(false);
	}
	
	IEnumerator OnClickMailDelete()
	{
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
		
		// Uses the id stored on vDetail when the mail was opened.
		string url = ConnectDefine.MAIL_DELETE_URL + vDetail.name + "/";
		WWW www = HttpConnect.Instance.HttpRequestWithSession(url, null);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		
		ZentezaProgressHUD.Instance.HideHUD();
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			vDetail.SetActive(false);
			// Reloads the page that was showing, still bounded by the page count from the last
			// reply.
			StartCoroutine(OnLoadRecord(inboxPage));
		}
		else
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
		}
	}

	void UpdateInbox(JSONObject obj)
	{	
		// The server's page index and page count replace the local values.
		inboxPage = (int)(obj["page"]["pageindex"].n);
		maxInboxPage = (int)(obj["page"]["pagecount"].n);
		kInboxPage.text = inboxPage + "/" + maxInboxPage;
		
		ZentezaTools.ClearChildren(vInbox);
		
		System.Collections.Generic.List<JSONObject> objList = obj["data"].list;
		int index = 0;
		foreach(JSONObject o in objList)
		{
			// Cells stop at the first JSON null entry and are stacked 100 units apart downward, so
			// the second cell is at y = -100.
			if (o.type == JSONObject.Type.NULL)
			{
				break;
			}
			else
			{
				GameObject mailCell = (GameObject)Instantiate(mailPrefab);
				mailCell.transform.parent = vInbox;
				mailCell.transform.localScale = Vector3.one;
				mailCell.transform.localPosition = new Vector3(0, index * -100, 0);
				MailInfo mailInfo = mailCell.AddComponent(typeof(MailInfo)) as MailInfo;
				mailInfo.InitWithJson(o);
				// Naming the cell by its mail id is what OnClickMailDetial later reads to build
				// the detail URL.
				mailCell.name = mailInfo.mailId;
				(mailCell.transform.Find("Label_Sender").GetComponent(typeof(UILabel)) as UILabel).text = mailInfo.sender;
				(mailCell.transform.Find("Label_Title").GetComponent(typeof(UILabel)) as UILabel).text = mailInfo.title;
				(mailCell.transform.Find("Label_Time").GetComponent(typeof(UILabel)) as UILabel).text = mailInfo.sendTime;
				// The button sends OnClickMailDetial to this object, and NGUI's UIButtonMessage
				// passes the clicked cell as the argument.
				UIButtonMessage messagePackage = mailCell.GetComponent(typeof(UIButtonMessage)) as UIButtonMessage;
				messagePackage.target = gameObject;
				messagePackage.functionName = "OnClickMailDetial";
				index++;
			}
		}
	}
}
