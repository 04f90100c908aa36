/*
 * Runs a screen for gifting currency. Start begins the inherited validation check, and
 * ShowValidateInput reveals either the bank-password field or the phone-code field. OnClickGift
 * checks the inputs, DoClickGift validates, and ShowConfirmView looks up the recipient's nickname.
 * OnClickGiftConfirm posts the gift and, on success, GiftSucess shows a receipt and clears the
 * inputs. A record tab loads past gifts six rows at a time, and recordPage and maxRecordPage,
 * taken from each server reply, bound the previous and next buttons.
 */
using UnityEngine;
using System.Collections;

public class Gift : SafeValidate
{
	
	public GameObject vBankPassword;
	public UIInput kBankPassword;	
	public GameObject vPhoneCode;
	public UIInput kPhoneCode;	
	
	public UIInput kGiftID;
	public UIInput kGiftMoney;
	
	public GameObject vConfirm;
	public UILabel kConfirmID;
	public UILabel kConfirmNickname;
	public UILabel kConfirmMoney;
	public UILabel kConfirmMoneyZh;
	
	public GameObject vSucess;
	public UILabel kSucessMoney;
	public UILabel kSucessID;

	public UIToggle kRecordToggle;
	public Transform vRecords;
	public GameObject recordPrefab;
	public UILabel kRecordPage;
	/// <summary>
	/// Both page fields are overwritten by each record reply. maxRecordPage starts at 1 so that the
	/// first request for page 1 passes the range check in OnLoadRecord.
	/// </summary>
	private int recordPage = 1;
	private int maxRecordPage = 1;
	private readonly int recordPageSize = 6;

	void Start()
	{
		StartCoroutine(DoCheckValidateType());
	}
	
	public override void ShowValidateInput(ValidateType validateType)
	{
		// Hiding both fields first means at most one validation input is visible. Any other
		// ValidateType leaves both hidden.
		HideValidateInput();
		switch(validateType)
		{
		case ValidateType.BankPassword:
			vBankPassword.SetActive(true);
			break;
		case ValidateType.PhoneCode:
			vPhoneCode.SetActive(true);
			break;
		}
	}
	
	public override void HideValidateInput()
	{
		vBankPassword.SetActive(false);
		vPhoneCode.SetActive(false);
	}
	
#region gift
	protected void OnClickGift()
	{
		string prompt = string.Empty;
		// Checks run in order (ID, amount, credentials), and only the first empty field gets a
		// prompt.
		if (kGiftID.value.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("GiftID");
		}
		else if (kGiftMoney.value.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("GiftMoney");
		}
		else if (!LoginState && kBankPassword.value.Length == 0 && kPhoneCode.value.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("GiftPassword");
		}
		if (prompt.Length > 0)
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(prompt);
		}
		else
		{
			StartCoroutine(DoClickGift());
		}
	}
	
	IEnumerator DoClickGift()
	{
		string password = string.Empty;
		// The password comes from the field that matches the current validate type. For any other
		// type an empty string is passed on.
		switch(GetValidateType)
		{
		case ValidateType.BankPassword:
			password = kBankPassword.value;
			break;
		case ValidateType.PhoneCode:
			password = kPhoneCode.value;
			break;
		}
		yield return StartCoroutine(OnClickValidate(password));
		// LoginState is read only after OnClickValidate has finished, so the confirm view opens
		// only when validation leaves it true.
		if (LoginState)
		{
			StartCoroutine(ShowConfirmView());
		}
	}
	
	IEnumerator OnClickGiftConfirm()
	{
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
		
		WWWForm form = new WWWForm();
		// The amount is sent as the raw input text and is not parsed here.
		form.AddField("uid", kGiftID.value);
		form.AddField("money", kGiftMoney.value);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GIFT_DELIVER_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		
		ZentezaProgressHUD.Instance.HideHUD();
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			GiftSucess();
		}
		else
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
		}
	}
	
	protected void OnClickGiftCancel()
	{
		vConfirm.SetActive(false);
	}
	
	IEnumerator ShowConfirmView()
	{
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
		
		string moneyZhStr = string.Empty;
		string moneyStr = kGiftMoney.value;
		// Splits the digits into groups of four from the right, joined by localized separators.
		// For example, 123456789 gives 1 + GiftNumberZH_1 + 2345 + GiftNumberZH_0 + 6789, and
		// 56789 gives 5 + GiftNumberZH_0 + 6789. Above twelve digits, everything before the last
		// eight stays in the first group.
		if (moneyStr.Length > 8)
		{
			moneyZhStr = moneyStr.Substring(0, moneyStr.Length-8);
			moneyZhStr += ZPLocalization.Instance.Get("GiftNumberZH_1");
			moneyZhStr += moneyStr.Substring(moneyStr.Length-8, 4);
			moneyZhStr += ZPLocalization.Instance.Get("GiftNumberZH_0");
			moneyZhStr += moneyStr.Substring(moneyStr.Length-4, 4);
		}
		else if (moneyStr.Length > 4)
		{
			moneyZhStr = moneyStr.Substring(0, moneyStr.Length-4);
			moneyZhStr += ZPLocalization.Instance.Get("GiftNumberZH_0");
			moneyZhStr += moneyStr.Substring(moneyStr.Length-4, 4);
		}
		else
		{
			moneyZhStr = moneyStr;
		}
		kConfirmID.text = kGiftID.value;
		kConfirmMoney.text = kGiftMoney.value;
		kConfirmMoneyZh.text = moneyZhStr;
		kConfirmNickname.text = string.Empty;
		
		WWWForm form = new WWWForm();
		form.AddField("uid", kConfirmID.text);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GIFT_NICKNAME_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.GiftNicknameResult(www);
		// If the lookup fails, the nickname label stays empty and the confirm view
		// still opens.
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			kConfirmNickname.text = result.resultObject as string;
		}
		
		vConfirm.SetActive(true);
		ZentezaProgressHUD.Instance.HideHUD();
	}
	
	private void GiftSucess()
	{
		string moneyStr = kGiftMoney.value;
		// Uses the same four-digit grouping as the confirm view but with commas, so 123456789
		// becomes 1,2345,6789.
		if (moneyStr.Length > 8)
		{
			moneyStr = moneyStr.Substring(0, moneyStr.Length-8) + "," + moneyStr.Substring(moneyStr.Length-8, 4)
				+ "," + moneyStr.Substring(moneyStr.Length-4, 4);
		}
		else if (moneyStr.Length > 4)
		{
			moneyStr = moneyStr.Substring(0, moneyStr.Length-4) + "," + moneyStr.Substring(moneyStr.Length-4, 4);
		}
		
		kSucessID.text = kGiftID.value;
		kSucessMoney.text = moneyStr;
		
		vSucess.SetActive(true);
		
		// The inputs are cleared only after their values have been copied to the success labels.
		kGiftID.value = string.Empty;
		kGiftMoney.value = string.Empty;
		vConfirm.SetActive(false);
	}
	
	protected void OnClickGiftSucessHide()
	{
		vSucess.SetActive(false);
	}
#endregion
#region record
	public void OnShowRecordView()
	{
		// Loading runs only when the record toggle is the active one in its group, and it always
		// restarts at page 1.
		if (UIToggle.GetActiveToggle(kRecordToggle.group) == kRecordToggle)
		{
			recordPage = 1;
			maxRecordPage = 1;
			StartCoroutine(OnLoadRecord(recordPage));
		}
	}
	
	IEnumerator OnLoadRecord(int page)
	{
		// Pages outside 1..maxRecordPage are ignored without a request, so the previous and next
		// buttons do nothing at either end.
		if (page > 0 && page <= maxRecordPage)
		{
			ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"));
			
			WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", recordPageSize);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GIFT_RECORD_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			
			ZentezaProgressHUD.Instance.HideHUD();
			if (result.resultType == HttpResult.ResultType.Sucess)
			{
				UpdateGiftRecord(result.resultObject as JSONObject);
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
		int lastPage = recordPage - 1;
		
		StartCoroutine(OnLoadRecord(lastPage));
	}
	
	protected void OnClickNextRecord()
	{
		int nextPage = recordPage + 1;
		
		StartCoroutine(OnLoadRecord(nextPage));
	}
	
	void UpdateGiftRecord(JSONObject obj)
	{	
		// The server's page index and page count replace the local values, so paging follows what
		// the server reports.
		recordPage = (int)(obj["page"]["pageindex"].n);
		maxRecordPage = (int)(obj["page"]["pagecount"].n);
		kRecordPage.text = recordPage + "/" + maxRecordPage;
		
		ZentezaTools.ClearChildren(vRecords);
		
		System.Collections.Generic.List<JSONObject> objList = obj["data"].list;
		int index = 0;
		// Rows stop at the first JSON null entry. Each row sits 100 units below the one before it,
		// so the third row is at y = -200.
		foreach(JSONObject o in objList)
		{
			if (o.type == JSONObject.Type.NULL)
			{
				break;
			}
			else
			{
				GameObject rc = (GameObject)Instantiate(recordPrefab);
				rc.transform.parent = vRecords;
				rc.transform.localPosition = new Vector3(0, index * -100, 0);
				rc.transform.localScale = Vector3.one;
				
				string timeStr = o["action_time"].str;
				// Keeps only the first ten characters of the action time.
				if (timeStr.Length > 10)
				{
					timeStr = timeStr.Substring(0, 10);
				}
				(rc.transform.Find("Label_0").GetComponent(typeof(UILabel)) as UILabel).text = o["to_user_id"].ToString();
				(rc.transform.Find("Label_1").GetComponent(typeof(UILabel)) as UILabel).text = o["action_money"].ToString();
				(rc.transform.Find("Label_2").GetComponent(typeof(UILabel)) as UILabel).text = o["start_money"].ToString();
				(rc.transform.Find("Label_3").GetComponent(typeof(UILabel)) as UILabel).text = o["end_money"].ToString();
				(rc.transform.Find("Label_4").GetComponent(typeof(UILabel)) as UILabel).text = timeStr;
				index++;
			}
		}
	}
#endregion
}
