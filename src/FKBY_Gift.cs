/*
 * Runs a gift flow that sends money to another user and lists past gifts page by page. A gift
 * click checks the ID, the amount and the credential, then runs the inherited OnClickValidate. If
 * LoginState is true afterwards, a confirm view opens with the amount split into four-digit groups
 * and the recipient's nickname fetched from the server. Confirming posts the uid and money from
 * the still-filled inputs, and on success shows a success view and clears them. Record loading
 * keeps recordPage and maxRecordPage, which each successful response overwrites, and ignores pages
 * outside 1..maxRecordPage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Debuger = Altelix.Debuger.Debuger;

/// <summary>
/// Overrides the SafeValidate input hooks to show either the bank password or the phone code field.
/// </summary>
public class FKBY_Gift : SafeValidate {
    // safe validate
    public GameObject vBankPassword;
    public UIInput kBankPassword;
    public GameObject vPhoneCode;
    public UIInput kPhoneCode;
	
    // gift
    public UIInput kGiftID;
    public UIInput kGiftMoney;
	
    // cofirm
    public GameObject vConfirm;
    public UILabel kConfirmID;
    public UILabel kConfirmNickname;
    public UILabel kConfirmMoney;
    public UILabel kConfirmMoneyZh;
	
    // sucess
    public GameObject vSucess;
    public UILabel kSucessMoney;
    public UILabel kSucessID;
	
    // record
    public UIToggle kRecordToggle;
    public Transform vRecords;
    public GameObject recordPrefab;
    public UILabel kRecordPage;
	
	private int recordPage = 1;
	private int maxRecordPage = 1;
	/// <summary>
	/// Six records are requested per page.
	/// </summary>
	private readonly int recordPageSize = 6;
	
	// buttons
	public GameObject button_gift;
	public GameObject button_sendPhoneCode;
	
	public GameObject button_confirm;
	public GameObject button_cannel;
	
	public GameObject button_ok;

	// Use this for initialization
	void Start () {
		// The gift, confirm, cancel and OK buttons share ButtonGiftHandle, which dispatches on the
		// clicked object's name.
		UIEventListener.Get(button_gift).onClick = ButtonGiftHandle;
		UIEventListener.Get(button_confirm).onClick = ButtonGiftHandle;
		UIEventListener.Get(button_cannel).onClick = ButtonGiftHandle;
		UIEventListener.Get(button_ok).onClick = ButtonGiftHandle;
	}

	void OnEnable() {
		if (!Global.IsClient) {
			// Each time the panel is enabled, outside client mode, the inherited
			// DoCheckValidateType coroutine is started.
			StartCoroutine(DoCheckValidateType());
		}
	}

	// 显示验证输入框
	public override void ShowValidateInput (ValidateType validateType) {
		// Both inputs are hidden before one is shown, so at most one credential field is visible.
		HideValidateInput();
		
		switch(validateType) {
		case ValidateType.BankPassword:
			vBankPassword.SetActive(true);
			break;
		case ValidateType.PhoneCode:
			vPhoneCode.SetActive(true);
			UIEventListener.Get(button_sendPhoneCode).onClick = ButtonPhoneCodeHandle;
			break;
		}
	}

	// 隐藏验证输入框
	public override void HideValidateInput () {
		vBankPassword.SetActive(false);
		vPhoneCode.SetActive(false);
	}

    // gift
    void OnClickGift() {
		string debugMsg = string.Empty;
		// Only the first failing check is shown. The credential check applies only while
		// LoginState is false, and either field being non-empty passes it.
		if (kGiftID.value.Length == 0) {
			debugMsg = GameConfig.get("GiftID");
		} else if (kGiftMoney.value.Length == 0) {
			debugMsg = GameConfig.get("GiftMoney");
		} else if (!LoginState && kBankPassword.value.Length == 0 && kPhoneCode.value.Length == 0) {
			debugMsg = GameConfig.get("GiftPassword");
		} 
		if (debugMsg.Length > 0) {
			UIHelper.ShowMessage(debugMsg, 1f);
			return;
		}
		
	    StartCoroutine(DoClickGift());
    }

	IEnumerator DoClickGift() {
		string password = string.Empty;
		// password stays empty if GetValidateType matches neither case.
		switch(GetValidateType) {
		case ValidateType.BankPassword:
			password = kBankPassword.value;
			break;
		case ValidateType.PhoneCode:
			password = kPhoneCode.value;
			break;
		}
		// LoginState is read only after validation completes; if it is false, no confirm view
		// opens.
		yield return StartCoroutine(OnClickValidate(password));
		if(LoginState) {
			StartCoroutine(ShowConfirmView());
		} 
	}

	/// <summary>
	/// Sends kGiftID and kGiftMoney as they are now. These inputs are cleared only in GiftSucess,
	/// so they still hold the values shown in the confirm view.
	/// </summary>
	IEnumerator OnClickGiftConfirm() {
		UIHelper.ShowProgressHUD();
		
		WWWForm form = new WWWForm();
		form.AddField("uid", kGiftID.value);
		form.AddField("money", kGiftMoney.value);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GIFT_DELIVER_URL, form);
		yield return www; 
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		UIHelper.HideProgressHUD();
		
		if (result.resultType == HttpResult.ResultType.Sucess) {
			GiftSucess();
		} else {
			UIHelper.ShowMessage(result.resultObject as string, 1f);
		}
	}

	//取消赠送
	void OnClickGiftCancel() {
		// Hides the confirm view but keeps the typed ID and amount for another try.
		vConfirm.SetActive(false);
	}

	IEnumerator ShowConfirmView() {
		UIHelper.ShowProgressHUD();
		string moneyZhStr = string.Empty;
		string moneyStr = kGiftMoney.value;
		// Splits the amount string into four-digit groups joined by two configured text pieces.
		// For "123456789": "1" + GiftNumberZH_1 + "2345" + GiftNumberZH_0 + "6789". For "123456":
		// "12" + GiftNumberZH_0 + "3456". Four digits or fewer are shown unchanged.
		if (moneyStr.Length > 8) {
			moneyZhStr = moneyStr.Substring(0, moneyStr.Length - 8);
			moneyZhStr += GameConfig.get("GiftNumberZH_1");
			moneyZhStr += moneyStr.Substring(moneyStr.Length - 8, 4);
			moneyZhStr += GameConfig.get("GiftNumberZH_0");
			moneyZhStr += moneyStr.Substring(moneyStr.Length - 4, 4);
		} else if (moneyStr.Length > 4) {
			moneyZhStr = moneyStr.Substring(0, moneyStr.Length - 4);
			moneyZhStr += GameConfig.get("GiftNumberZH_0");
			moneyZhStr += moneyStr.Substring(moneyStr.Length - 4, 4);
		} else {
			moneyZhStr = moneyStr;
		}

		//显示
		kConfirmID.text = kGiftID.value;
		kConfirmMoney.text = kGiftMoney.value;
		kConfirmMoneyZh.text = moneyZhStr;

		WWWForm form = new WWWForm();
		// The lookup uses the confirm label's text, which was just copied from kGiftID.
		form.AddField("uid", kConfirmID.text);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GIFT_NICKNAME_URL, form);
		yield return www;
		// The response is parsed with GiftNicknameResult rather than BaseResult.
		HttpResult result = HttpConnect.Instance.GiftNicknameResult(www);
		// If the nickname lookup fails, the confirm view still opens, with the nickname
		// left blank.
		if (result.resultType == HttpResult.ResultType.Sucess) {
			kConfirmNickname.text = result.resultObject as string;
		} else {
			kConfirmNickname.text = string.Empty;
		}

		// The confirm view opens only after the lookup has returned.
		vConfirm.SetActive(true);
		UIHelper.HideProgressHUD();
	}


	/// <summary>
	/// Inserts commas every four digits from the right. "123456789" becomes "1,2345,6789" and
	/// "12345" becomes "1,2345". Then it fills and shows the success view.
	/// </summary>
	void GiftSucess() {
		string moneyStr = kGiftMoney.value;
		if (moneyStr.Length > 8) {
			moneyStr = moneyStr.Substring(0, moneyStr.Length - 8) + "," + moneyStr.Substring(moneyStr.Length - 8, 4) + "," + moneyStr.Substring(moneyStr.Length - 4, 4);
		} else if (moneyStr.Length > 4) {
			moneyStr = moneyStr.Substring(0, moneyStr.Length - 4) + "," + moneyStr.Substring(moneyStr.Length - 4, 4);
		}

		kSucessID.text = kGiftID.value;
		kSucessMoney.text = moneyStr;
		vSucess.SetActive(true);

		// Clears the inputs and closes the confirm view; the success view stays open until OK is
		// pressed.
		kGiftID.value = string.Empty;
		kGiftMoney.value = string.Empty;
		vConfirm.SetActive(false);
	}

	void OnClickGiftSucessHide() {
		vSucess.SetActive(false);
	}

    // record
    public void OnShowRecordView() {
        // Reloads from page 1 only when the record toggle is active in its group, resetting
        // maxRecordPage so that page 1 passes the range check.
        if (UIToggle.GetActiveToggle(kRecordToggle.group) == kRecordToggle) {
			recordPage = 1;
			maxRecordPage = 1;
	        if (!Global.IsClient) {
		        StartCoroutine(OnLoadRecord(recordPage));
	        }
        }
    }

	IEnumerator OnLoadRecord(int page) {
		// Out-of-range pages, such as 0 from the previous-page click on page 1, are ignored.
		if (page > 0 && page <= maxRecordPage) {
			UIHelper.ShowProgressHUD();
			
			WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", recordPageSize);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GIFT_RECORD_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			UIHelper.HideProgressHUD();
			
			if (result.resultType == HttpResult.ResultType.Sucess) {
				UpdateGiftRecord(result.resultObject as JSONObject);
			} else {
				UIHelper.ShowMessage(result.resultObject as string, 1f);
			}
		}
	}

	void OnClickLastRecord() {
		// Both page steps start from recordPage, which only a successful load updates.
		int lastRecordPage = recordPage - 1;
		StartCoroutine(OnLoadRecord(lastRecordPage));
	}

	void OnClickNextRecord() {
		int nextRecordPage = recordPage + 1;
		StartCoroutine(OnLoadRecord(nextRecordPage));
	}

	void UpdateGiftRecord(JSONObject obj) {
		// The server's page block replaces the paging state, truncated to int.
		recordPage = (int)obj["page"]["pageindex"].n;
		maxRecordPage = (int)obj["page"]["pagecount"].n;

		ZentezaTools.ClearChildren(vRecords);
		
		List<JSONObject> dataObjects = obj["data"].list;
		int count = 0;
		foreach (JSONObject recordObj in dataObjects) {
			// Stops at the first null entry; the entries after it are not shown.
			if (recordObj.type == JSONObject.Type.NULL) {
				break;
			}
			GameObject recordObject = (GameObject)GameObject.Instantiate(recordPrefab);
			recordObject.transform.parent = vRecords;
			recordObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			recordObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			// Only the time is cut to its first 10 characters and read with .str; the other
			// columns use the JSON value's ToString().
			string time = recordObj["action_time"].str;
			if (time.Length > 10) {
				time = time.Substring(0, 10);
			}
			((UILabel)recordObject.transform.Find("Label_0").GetComponent(typeof(UILabel))).text = recordObj["to_user_id"].ToString();
			((UILabel)recordObject.transform.Find("Label_1").GetComponent(typeof(UILabel))).text = recordObj["action_money"].ToString();
			((UILabel)recordObject.transform.Find("Label_2").GetComponent(typeof(UILabel))).text = recordObj["start_money"].ToString();
			((UILabel)recordObject.transform.Find("Label_3").GetComponent(typeof(UILabel))).text = recordObj["end_money"].ToString();
			((UILabel)recordObject.transform.Find("Label_4").GetComponent(typeof(UILabel))).text = time;
			// Rows with odd count hide "translucence", which alternates the shading.
			if (count % 2 != 0) {
				recordObject.transform.Find("translucence").gameObject.SetActive(false);
			}
			
			count++;
		}
		((UIGrid)vRecords.GetComponent(typeof(UIGrid))).enabled = true;
	}

	#region ButtonsHandle
	// 赠送
	public void ButtonGiftHandle(GameObject go) {
		// Plays the click sound, then returns after the first button whose name matches.
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		
		if (button_gift.name.Equals(go.name)) {
			OnClickGift();
			return;
		} else if (button_confirm.name.Equals(go.name)) {
			StartCoroutine(OnClickGiftConfirm());
			return;
		} else if (button_cannel.name.Equals(go.name)) {
			OnClickGiftCancel();
			return;
		} else if (button_ok.name.Equals(go.name)) {
			OnClickGiftSucessHide();
			return;
		}
	}

	// 发送电话验证码
	public void ButtonPhoneCodeHandle(GameObject go) {
		// Starts the inherited phone-code sending coroutine.
		StartCoroutine(OnClickSendPhoneCode());
	}
	#endregion
}
