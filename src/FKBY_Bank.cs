/*
 * Runs a bank panel that moves money between the player's bag and bank balances and pages through
 * the bank's transaction records. Clicks go through ButtonBankHandle to OnClickSave or OnClickGet.
 * These check the typed amount against the cached balance strings, then start a coroutine that
 * posts the amount with the session. On success, each coroutine waits for ZentezaUserUpdate to
 * refresh ZentezaUser before UpdateUserinfo copies the new balances back and clears the inputs. A
 * withdrawal first runs the inherited OnClickValidate with the credential that GetValidateType
 * selects, and posts only if LoginState is true afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Debuger = Altelix.Debuger.Debuger;

/// <summary>
/// Overrides the SafeValidate input hooks so that the bank password field or the phone code field
/// is shown, depending on the validation type asked for.
/// </summary>
public class FKBY_Bank : SafeValidate {
    // bank
    public UIInput kDealMoney;
	/// <summary>
	/// Balances are kept as the raw strings from ZentezaUser and parsed with long.Parse on each
	/// check, so they must hold plain digits.
	/// </summary>
	public string kBagMoney;
	public string kBankMoney;
    public UILabel kSaveBankMoney;
	
    // gift
    public UIToggle kGiveToggle;
    public UIInput kUserID;
    public UIInput kGiveMoney;
	
    // safe validate
    public GameObject vBankPassword;
    public UIInput kBankPassword;
    public GameObject vPhoneCode;
    public UIInput kPhoneCode;
	
    // gift
    public UIToggle kSGToggle;
    public UIToggle kGiftToggle;
    public UIToggle kRecordToggle;
    public GameObject Gift;
	
    // record
    public Transform vRecords;
    public GameObject recordPrefab;
	
	/// <summary>
	/// Current and last record page as reported by the server. maxRecordPage starts at 1, so only
	/// page 1 can be requested until the first response arrives.
	/// </summary>
	private int recordPage = 1;
	private int maxRecordPage = 1;
	/// <summary>
	/// Sent as "pagesize" with every record request.
	/// </summary>
	private readonly int recordPageSize = 30;
	
	// buttons
	public GameObject button_refresh;
	public GameObject button_take;
	public GameObject button_save;
	public GameObject button_sendPhoneCode;

	// Use this for initialization
	void Start () {
		// All three buttons share one handler, which tells them apart by the clicked object's
		// name.
		UIEventListener.Get(button_refresh).onClick = ButtonBankHandle;
		UIEventListener.Get(button_take).onClick = ButtonBankHandle;
		UIEventListener.Get(button_save).onClick = ButtonBankHandle;
	}

	void OnEnable() {
		// Skipped when Global.IsClient is set, so no balances are read from ZentezaUser in that
		// mode.
		if (!Global.IsClient) {
			UpdateUserinfo();
		}
	}

	// 显示验证输入框
	public override void ShowValidateInput (ValidateType validateType) {
		// Both inputs are hidden first, so only the requested one is visible afterwards; an
		// unmatched type leaves both hidden.
		HideValidateInput();
		
		switch(validateType) {
		case ValidateType.BankPassword:
			vBankPassword.SetActive(true);
			break;
		case ValidateType.PhoneCode:
			vPhoneCode.SetActive(true);
			// The send-code button is wired only when phone-code validation is shown.
			UIEventListener.Get(button_sendPhoneCode).onClick = ButtonPhoneCodeHandle;
			break;
		}
	}

	// 隐藏验证输入框
	public override void HideValidateInput () {
		vBankPassword.SetActive(false);
		vPhoneCode.SetActive(false);
	}

    // Save
    void OnClickSave() {
		string debugMsg = string.Empty;
		// Only the first failing check is reported. For example, amount "500" with kBagMoney "300"
		// gives BankErrorAmount. kDealMoney must hold plain digits because long.Parse reads it.
		if (kDealMoney.value.Length == 0) {
			debugMsg = GameConfig.get("BankAmount");
		} else if (long.Parse(kDealMoney.value) > long.Parse(kBagMoney)) {
			debugMsg = GameConfig.get("BankErrorAmount");
		}
		if (debugMsg.Length > 0) {
			UIHelper.ShowMessage(debugMsg, 1f);
			return;
		}
	    // Reached only when every check passed.
	    StartCoroutine(DoClickSave());
    }

	/// <summary>
	/// Posts the amount to the save endpoint. On success, the user refresh is awaited before the
	/// HUD is hidden, so UpdateUserinfo reads the new balances.
	/// </summary>
	IEnumerator DoClickSave() {
		UIHelper.ShowProgressHUD();
		UIHelper.ShowMessage(GameConfig.get("HttpConnectWait"), 1f);

		WWWForm form = new WWWForm();
		form.AddField("amount", kDealMoney.value);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_SAVE_URL, form);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult(www);
		if (result.resultType == HttpResult.ResultType.Sucess) {
			yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
		}
		UIHelper.HideProgressHUD();

		if (result.resultType == HttpResult.ResultType.Sucess) {
			UIHelper.ShowMessage(GameConfig.get("HttpConnectSucess"), 1f);
			UpdateUserinfo();
		} else {
			// On failure, resultObject is shown as the message; a non-string result gives null
			// through the "as" cast.
			UIHelper.ShowMessage(result.resultObject as string, 1f);
		}
	}

    // take
    void OnClickGet() {
		string debugMsg = string.Empty;
		if (kDealMoney.value.Length == 0) {
			debugMsg = GameConfig.get("BankAmount");
		} else if (long.Parse(kDealMoney.value) > long.Parse(kBankMoney)) {
			debugMsg = GameConfig.get("BankErrorAmount");
		} else if (!LoginState && kBankPassword.value.Length == 0 && kPhoneCode.value.Length == 0) {
			debugMsg = GameConfig.get("BankPassword");
		} 
		if (debugMsg.Length > 0) {
			UIHelper.ShowMessage(debugMsg, 1f);
			return;
		}
	    StartCoroutine(DoClickGet());
    }

	IEnumerator DoClickGet() {
		// password stays empty if GetValidateType matches neither case.
		string password = string.Empty;
		switch(GetValidateType) {
		case ValidateType.BankPassword:
			password = kBankPassword.value;
			break;
		case ValidateType.PhoneCode:
			password = kPhoneCode.value;
			break;
		}
		// Waits for the inherited validation to finish, because LoginState is read right after it
		// to decide whether to send the withdrawal.
		yield return StartCoroutine(OnClickValidate(password));
		// If validation left LoginState false, the coroutine ends without a request.
		if(LoginState) {
			UIHelper.ShowProgressHUD();
			UIHelper.ShowMessage(GameConfig.get("HttpConnectWait"), 1f);

			WWWForm form = new WWWForm();
			form.AddField("amount", kDealMoney.value);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_GET_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			if (result.resultType == HttpResult.ResultType.Sucess) {
				yield return StartCoroutine(ZentezaUserUpdate.Instance.UpdateInfo());
			}
			UIHelper.HideProgressHUD();

			if (result.resultType == HttpResult.ResultType.Sucess) {
				UIHelper.ShowMessage(GameConfig.get("HttpConnectSucess"), 1f);
				UpdateUserinfo();
			} else {
				UIHelper.ShowMessage(result.resultObject as string, 1f);
			}
		}
	}

    // record
    public void OnShowRecordView() {
        // Reloads only when the record toggle is the active one in its group. It resets paging to
        // 1 and 1 so the first request passes the range check in OnLoadRecord.
        if (UIToggle.GetActiveToggle(kRecordToggle.group) == kRecordToggle) {
			recordPage = 1;
			maxRecordPage = 1;
	        if (!Global.IsClient) {
		        StartCoroutine(OnLoadRecord(recordPage));
	        }
        }
    }

	IEnumerator OnLoadRecord(int page) {
		// Pages outside 1..maxRecordPage are ignored. On page 1, the previous-page click asks for
		// page 0, and nothing happens.
		if (page > 0 && page <= maxRecordPage) {
			UIHelper.ShowProgressHUD();
			UIHelper.ShowMessage(GameConfig.get("HttpConnectWait"), 1f);
			
			WWWForm form = new WWWForm();
			form.AddField("pageindex", page);
			form.AddField("pagesize", recordPageSize);
			WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_RECORD_URL, form);
			yield return www;
			HttpResult result = HttpConnect.Instance.BaseResult(www);
			UIHelper.HideProgressHUD();
			
			if (result.resultType == HttpResult.ResultType.Sucess) {
				UpdateBankRecord(result.resultObject as JSONObject);
			} else {
				UIHelper.ShowMessage(result.resultObject as string, 1f);
			}
		}
	}

	void OnClickLastRecord() {
		// Page numbers are computed from recordPage, which changes only when a load succeeds and
		// UpdateBankRecord runs.
		int lastRecordPage = recordPage - 1;
		StartCoroutine(OnLoadRecord(lastRecordPage));
	}

	void OnClickNextRecord() {
		int nextRecordPage = recordPage + 1;
		StartCoroutine(OnLoadRecord(nextRecordPage));
	}

	void UpdateBankRecord(JSONObject obj) {
		// The response's page block overwrites the paging state; the numeric value is truncated to
		// int.
		recordPage = (int)obj["page"]["pageindex"].n;
		maxRecordPage = (int)obj["page"]["pagecount"].n;

		// Old rows are removed before the new page's rows are added.
		ZentezaTools.ClearChildren(vRecords);
		
		List<JSONObject> dataObjects = obj["data"].list;
		int count = 0;
		foreach (JSONObject recordObj in dataObjects) {
			// Stops at the first null entry, so no entries after it are shown.
			if (recordObj.type == JSONObject.Type.NULL) {
				break;
			}
			GameObject recordObject = (GameObject)GameObject.Instantiate(recordPrefab);
			recordObject.transform.parent = vRecords;
			// The local transform is reset after reparenting so that the grid controls the
			// placement.
			recordObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			recordObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			string time = recordObj["action_time"].str;
			// A timestamp longer than 10 characters keeps only its first 10; for example, a
			// 19-character value becomes its leading 10.
			if (time.Length > 10) {
				time = time.Substring(0, 10);
			}
			((UILabel)recordObject.transform.Find("Label_Time").GetComponent(typeof(UILabel))).text = time;
			((UILabel)recordObject.transform.Find("Label_Type").GetComponent(typeof(UILabel))).text = recordObj["action_type"].str;
			((UILabel)recordObject.transform.Find("Label_Money").GetComponent(typeof(UILabel))).text = recordObj["action_money"].str;
			((UILabel)recordObject.transform.Find("Label_Start").GetComponent(typeof(UILabel))).text = recordObj["start_money"].str;
			((UILabel)recordObject.transform.Find("Label_End").GetComponent(typeof(UILabel))).text = recordObj["end_money"].str;
			// Rows with odd count (1, 3, 5…) hide their "translucence" child, which alternates the
			// row shading.
			if (count % 2 != 0) {
				recordObject.transform.Find("translucence").gameObject.SetActive(false);
			}
			
			count++;
		}
		((UIGrid)vRecords.GetComponent(typeof(UIGrid))).enabled = true;
	}

	#region ButtonsHandle
	/// <summary>
	/// Plays the click sound, then compares names, so the buttons need distinct names. A click on
	/// any other object only plays the sound.
	/// </summary>
	public void ButtonBankHandle(GameObject go) {
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		
		if (button_take.name.Equals(go.name)) {
			OnClickGet();
		} else if (button_save.name.Equals(go.name)) {
			OnClickSave();
		} else if (button_refresh.name.Equals(go.name)) {
			UpdateUserinfo();
		}
	}

	// 发送电话验证码
	public void ButtonPhoneCodeHandle(GameObject go) {
		StartCoroutine(OnClickSendPhoneCode());
	}
	#endregion

	/// <summary>
	/// Copies both balance strings from ZentezaUser, shows the bank balance with group separators,
	/// and clears the deal and gift inputs. user.bankMoney must be plain digits for long.Parse.
	/// </summary>
	public void UpdateUserinfo() {
		ZentezaUser user = ZentezaUser.Instance;
		kBagMoney = user.bagMoney;
		kBankMoney = user.bankMoney;
		// Format "#,0" adds group separators, e.g. 1234567 becomes "1,234,567".
		kSaveBankMoney.text = string.Format("{0:#,0}", long.Parse(user.bankMoney));
		kDealMoney.value = string.Empty;
		kUserID.value = string.Empty;
		kGiveMoney.value = string.Empty;
	}

	/// <summary>
	/// Activates the gift panel only when the gift toggle is the active one in its group; it never
	/// deactivates it here.
	/// </summary>
	public void OnShowGiftView() {
		if (UIToggle.GetActiveToggle(kGiftToggle.group) == kGiftToggle) {
			Gift.SetActive(true);
		}
	}
}
