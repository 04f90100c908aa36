/*
 * Runs a bank screen that moves coins between the player's bag and safe and pages through the
 * safe's history. Deposits go straight to the server. Withdrawals first run the inherited
 * validation coroutine, and the request is sent only if LoginState is true afterwards. A
 * successful save or withdrawal awaits the shared user refresh before UpdateUserinfo copies the
 * new balances into the labels. Any failed request takes the logout path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bank : SafeValidate
{
	//检测用内存中的userinfo
	public UILabel	kBagMoney;
	//保险箱存钱
	public UIInput	kSaveMoney;
	public UILabel	kSaveBankMoney;
	
	//保险箱取钱
	public UIToggle	kGetToggle;
	/// <summary>
	/// Its displayed text is the upper limit OnClickGet checks a withdrawal against.
	/// </summary>
	public UILabel	kBankMoney;
	public UIInput	kGetMoney;
	
	public GameObject vBankPassword;
	public UIInput	kBankPassword;
	public GameObject vPhoneCode;
	public UIInput	kPhoneCode;
	
	//保险箱操作记录
	public UIToggle	kRecordToggle;
	public Transform vRecords;
	public GameObject recordPrefab;
	public UILabel	kRecordPage;
	/// <summary>
	/// Both page numbers are overwritten only from the server's reply in UpdateBankRecord; they
	/// start at 1 so the first request for page 1 passes the range check.
	/// </summary>
	private int recordPage = 1;
	private int maxRecordPage = 1;
	/// <summary>
	/// Sent as pagesize on every record request.
	/// </summary>
	private readonly int recordPageSize = 5;
	
	
	void Start () 
	{
		UpdateUserinfo();
	}
	
	public override void ShowValidateInput(ValidateType validateType)
	{
		// Hiding both inputs first guarantees at most one is visible; a validation type other than
		// these two leaves both hidden.
		HideValidateInput();
		switch (validateType)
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

	//保险箱存钱
	void OnClickSave ()
	{
		string prompt = string.Empty;
		if (kSaveMoney.value.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("BankAmount");
		}
		else if (long.Parse(kSaveMoney.value) > long.Parse(kBagMoney.text))
		{
			prompt = ZPLocalization.Instance.Get("BankErrorAmount");
		}
		
		if (prompt.Length > 0)
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(prompt);
			return;
		}
		
		StartCoroutine(DoClickSave());
	}
	
	//保险箱存钱接口
	IEnumerator DoClickSave()
	{
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
		
		//存钱不用银行密码 后台自动从session中获取
		WWWForm form = new WWWForm();
		form.AddField("amount", kSaveMoney.value);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_SAVE_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			//更新用户金币
			yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
		}
		
		ZentezaProgressHUD.Instance.HideHUD();
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
			UpdateUserinfo();
		}
		else
		{
			StartCoroutine(loginFailHandle());
		}
	}
	
	IEnumerator loginFailHandle()
	{
		PlatformGameDefine.playform.swithWebHostUrl(true ,null);
		ZentezaProgressHUD.Instance.ShowPromptHUD("连接失败，请重新登录。" , 2f);	
		// Waiting 2.1 seconds lets the 2-second prompt finish before logout and the switch to the
		// Login scene.
		yield return new WaitForSeconds(2.1f);
		ZentezaUser.Instance.Logout();
		ZentezaLoadLevel("Login");
	}
	
	//保险箱取钱
	public void OnShowGetView ()
	{
		// The toggle's change handler can fire when it is switched off too; this runs validation
		// only when it is the group's active toggle.
		if (UIToggle.GetActiveToggle(kGetToggle.group) == kGetToggle)
		{
			StartCoroutine(DoCheckValidateType());
		}
	}
	
	
	//保险箱取钱
	void OnClickGet ()
	{
		string prompt = string.Empty;
		if (kGetMoney.value.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("BankAmount");
		}
		else if (long.Parse(kGetMoney.value) > long.Parse(kBankMoney.text))
		{
			prompt = ZPLocalization.Instance.Get("BankErrorAmount");
		}
		else if (!LoginState && kBankPassword.value.Length == 0 && kPhoneCode.value.Length == 0)
		{
			prompt = ZPLocalization.Instance.Get("BankPassword");
		}
		
		if (prompt.Length > 0)
		{
			ZentezaProgressHUD.Instance.ShowPromptHUD(prompt);
			return;
		}
		
		StartCoroutine(DoClickGet());
	}
	
	//保险箱取钱接口
	IEnumerator DoClickGet()
	{
		//取钱
		string password = string.Empty;
		// Any other validation type leaves the password empty.
		switch (GetValidateType)
		{
		case ValidateType.BankPassword:
			password = kBankPassword.value;
			break;
		case ValidateType.PhoneCode:
			password = kPhoneCode.value;
			break;
		}
		yield return StartCoroutine(OnClickValidate(password));
		
		// When LoginState is still false after validation finishes, nothing is sent and the HUD is
		// left as is.
		if (LoginState)
		{
			ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
			WWWForm form = new WWWForm();
			form.AddField("amount", kGetMoney.value);
			
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_GET_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			if (result.resultType == HttpResult.ResultType.Sucess)
			{
				//更新用户金币
				yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
			}
			
			ZentezaProgressHUD.Instance.HideHUD();
			if (result.resultType == HttpResult.ResultType.Sucess)
			{
				ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
				UpdateUserinfo();
			}
			else
			{
				StartCoroutine(loginFailHandle());
			}
		}
	}
	//记录
	public void OnShowRecordView ()
	{
		if (UIToggle.GetActiveToggle(kRecordToggle.group) == kRecordToggle)
		{
			// Reopening the history view always restarts at the first page.
			recordPage = 1;
			StartCoroutine(OnLoadRecord(recordPage));
		}
	}
	
	IEnumerator OnLoadRecord(int page)
	{
		// Pages outside 1..maxRecordPage are ignored silently, so paging past either end does
		// nothing; page 1 is always allowed, even when the safe has no records.
		if (page > 0 && (page == 1 || page <= maxRecordPage))
		{
			ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
			
			WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", recordPageSize);
			
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_RECORD_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			
			ZentezaProgressHUD.Instance.HideHUD();
			if (result.resultType == HttpResult.ResultType.Sucess)
			{
				UpdateBankRecord((JSONObject)result.resultObject);
			}
			else
			{
				StartCoroutine(loginFailHandle());
			}
		}
	}
	void OnClickLastRecord ()
	{
		// On page 1 this asks for page 0, which OnLoadRecord rejects.
		int lastPage = recordPage - 1;
		StartCoroutine(OnLoadRecord(lastPage));
	}
	
	void OnClickNextRecord ()
	{
		// On the last page, e.g. 3/3, this asks for page 4, which is above maxRecordPage and so
		// ignored.
		int nextPage = recordPage + 1;
		StartCoroutine(OnLoadRecord(nextPage));
	}
	
	void UpdateUserinfo ()
	{
		ZentezaUser user = ZentezaUser.Instance;
		kBagMoney.text = user.bagMoney;
		kSaveBankMoney.text = user.bankMoney;
		kBankMoney.text = user.bankMoney;
		// Clearing both amount inputs means a finished transfer can't be resubmitted by accident.
		kSaveMoney.value = string.Empty;
		kGetMoney.value = string.Empty;
	}
	
	void UpdateBankRecord (JSONObject obj)
	{
		// The current and total page come from the reply rather than the requested page, so the
		// label shows what the server returned, e.g. "2/7".
		recordPage = (int)obj["page"]["pageindex"].n;
		maxRecordPage = (int)obj["page"]["pagecount"].n;
		kRecordPage.text = recordPage.ToString() + "/" + maxRecordPage;
		// Old rows are removed before the new page's rows are built.
		ZentezaTools.ClearChildren(vRecords);
		List<JSONObject> list = obj["data"].list;
		int i = 0;
		foreach (JSONObject item in list)
		{
			// The first null entry ends the list; later entries are never shown.
			if (item.type == JSONObject.Type.NULL) break;
			
			GameObject record = Instantiate<GameObject>(recordPrefab);
			record.transform.parent = vRecords;
			// Rows stack downward 100 units apart: the third row (i = 2) sits at y = -200.
			record.transform.localPosition = new Vector3(0, i * -100, 0);
			record.transform.localScale = Vector3.one;
			
			string time = item["action_time"].str;
			//YYYY-mm-dd
			if (time.Length > 10)
			{
				// Only the first 10 characters are kept; anything after them is dropped.
				time = time.Substring(0, 10);
			}
			((UILabel)record.transform.Find("Label_Time").GetComponent(typeof(UILabel))).text = time;
			((UILabel)record.transform.Find("Label_Type").GetComponent(typeof(UILabel))).text = item["action_type"].str;
			((UILabel)record.transform.Find("Label_Money").GetComponent(typeof(UILabel))).text = item["action_money"].str;
			((UILabel)record.transform.Find("Label_Start").GetComponent(typeof(UILabel))).text = item["start_money"].str;
			((UILabel)record.transform.Find("Label_End").GetComponent(typeof(UILabel))).text = item["end_money"].str;
			
			i++;
		}
	}
}
