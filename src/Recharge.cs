/*
 * Fills a top-up screen with exchange rates and card options from the server, and turns a player's
 * choice into a payment request. Start hides the input panels and runs loadBiLi, which fetches
 * three rates in order, fills the card popups and writes a preview for each cell; until it
 * finishes, yhBL and zfbBL keep their defaults and oppJinEs is null. The buy handlers take either
 * a fixed cell amount or a typed amount checked by isDigitStr, then open a recharge URL or, for
 * WECHATPAY, post a form and confirm in OnWechatPayCallback. LateUpdate keeps the typed-amount
 * previews in step with the input fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Recharge : ModuleBase
{
	public GameObject panel_other;
	public GameObject panel_ZFB_other;
	public GameObject ZFB_cells;

	public GameObject panel_WXPay_other;
	public GameObject WXPay_cells;

	public GameObject YH_cells;
	public GameObject kalei;
	
	public GameObject applePay;
	
	/// <summary>
	/// oppTypes and oppJinEs are parallel to kaData: index i in each refers to the same card entry,
	/// so the popup indexes can be used on all three.
	/// </summary>
	private List<string> oppTypes;
	private List<JSONObject> oppJinEs;
	
	/// <summary>
	/// Read by index 0 to 4 for preview labels only, so it needs at least five entries; the amounts
	/// actually charged come from the switch statements, not from this list.
	/// </summary>
	public List<int> arrMon;
	
	/// <summary>
	/// This default stays in use if the rate request fails, since loadBiLi only overwrites it on
	/// success.
	/// </summary>
	private long yhBL = 15000;
	private long zfbBL = 15000;
	
	private List<JSONObject> kaData;
	
	// Use this for initialization
	void Start () {
		applePay.SetActive(false);
		
		panel_other.SetActive(false);
		
		panel_ZFB_other.SetActive(false);
		
		StartCoroutine(loadBiLi());
	}
	
	/// <summary>
	/// Makes three requests one after another, each awaited before the next, so a failure only
	/// shows a prompt and moves on. The HUD stays up until all three finish, and the cell labels
	/// are filled even after failures.
	/// </summary>
	IEnumerator loadBiLi () {
		ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);
		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.BANK_BILI_URL,null); 
		yield return www;
		HttpResult result=HttpConnect.Instance.BaseResult(www);
		if(result.resultType==HttpResult.ResultType.Sucess){
			// The result text must parse as a whole number, for example "15000".
			yhBL = long.Parse(result.resultObject.ToString());
		}else{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject.ToString());
		}
		
		WWW www_zfb = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.ZFB_BILI_URL,null); 
		yield return www_zfb;
		HttpResult result_zfb=HttpConnect.Instance.BaseResult(www_zfb);
		if(result_zfb.resultType==HttpResult.ResultType.Sucess){
			zfbBL = long.Parse(result_zfb.resultObject.ToString());
		}else{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result_zfb.resultObject.ToString());
		}
		
		WWW www_card = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.CARD_BILI_URL,null); 
		yield return www_card;
		HttpResult result_card=HttpConnect.Instance.BaseResult(www_card);
		if(result_card.resultType==HttpResult.ResultType.Sucess){

			// Each entry is expected to carry "name", "code" and a "suit" list of lists, where
			// item 1 of an inner list is the money amount and item 2 is the in-game amount.
			kaData = (result_card.resultObject as JSONObject).list;

			oppTypes = new List<string>();
			oppJinEs = new List<JSONObject>();
			for(int  i = 0 ; i < kaData.Count ; ++ i){
				string newStr = Regex.Unescape(kaData[i]["name"].str);
				oppTypes.Add(newStr);
				oppJinEs.Add(kaData[i]["suit"]);
			}

		}else{
			ZentezaProgressHUD.Instance.ShowPromptHUD(result_card.resultObject.ToString());
		}
		
		ZentezaProgressHUD.Instance.HideHUD();
		
		// Skipped when the card request failed or returned no entries, so the popups keep whatever
		// they held before.
		if(oppTypes != null && oppTypes.Count > 0){
			
			UIPopupList first_list = kalei.transform.FindChild("first_list").GetComponent<UIPopupList>();
			first_list.items = oppTypes;
			first_list.value = oppTypes[0];
			
			// The listener is added after the first value is set, and the second list is filled
			// here by hand for entry 0.
			EventDelegate.Add(first_list.onChange,onFirstChange);
			
			UIPopupList second_list = kalei.transform.FindChild("second_list").GetComponent<UIPopupList>();
			
			List<string> secondData = new List<string>();
			
			// 第一个列表项数据集合
			List<JSONObject> lidata = oppJinEs[0].list;
			for(int k = 0 ; k < lidata.Count ; ++ k)
			{
				List< JSONObject > onedata = lidata[k].list;
				// For an inner list with 50 at item 1 and 750000 at item 2, the label reads
				// "50元=750000" followed by the UnityMoney suffix.
				string oneStr = onedata[1] + "元=" + onedata[2] + PlatformGameDefine.playform.UnityMoney;
				secondData.Add(oneStr);
			}
			second_list.items = secondData;
			second_list.value = secondData[0];
		}

		
		for(int i = 0 ;i < 5 ; ++ i){
			UILabel ul = YH_cells.transform.FindChild("cell"+i).transform.FindChild("money").transform.GetComponentInChildren<UILabel>();
			// If arrMon[0] is 10 and yhBL is 15000, cell0 shows 150000 followed by the currency
			// suffix.
			ul.text = (arrMon[i]*yhBL)+PlatformGameDefine.playform.UnityMoney;
		}
		
		for(int i = 0 ;i < 5 ; ++ i){
			UILabel ul = ZFB_cells.transform.FindChild("cellz"+i).transform.FindChild("money").GetComponent<UILabel>();
			ul.text = (arrMon[i]*zfbBL)+PlatformGameDefine.playform.UnityMoney;
		}

		// WXPay_cells may be left unassigned; when set, its cellz children reuse zfbBL rather than
		// a rate of their own.
		if(WXPay_cells){
			for(int i = 0 ;i < 5 ; ++ i){
				UILabel ul = WXPay_cells.transform.FindChild("cellz"+i).transform.FindChild("money").GetComponent<UILabel>();
				ul.text = (arrMon[i]*zfbBL)+PlatformGameDefine.playform.UnityMoney;
			}
		}
	}
	
	void onFirstChange(){
		
		UIPopupList second_list = kalei.transform.FindChild("second_list").GetComponent<UIPopupList>();
		
		// UIPopupList.current is the popup that raised the change, and its position in items picks
		// the matching suit list.
		int index = UIPopupList.current.items.IndexOf( UIPopupList.current.value );
		
		List<string> secondData = new List<string>();
		
		// 第一个列表项数据集合
		List<JSONObject> lidata = oppJinEs[index].list;
		for(int k = 0 ; k < lidata.Count ; ++ k)
		{
			List< JSONObject > onedata = lidata[k].list;
			string oneStr = onedata[1] + "元=" + onedata[2] + PlatformGameDefine.playform.UnityMoney;
			secondData.Add(oneStr);
		}
		
		second_list.items = secondData;
		second_list.value = secondData[0];
	}
	
	// 点击卡类支付
	public void OnClickKa () {
		
		UIPopupList second_list = kalei.transform.FindChild("second_list").GetComponent<UIPopupList>();
		UIPopupList first_list = kalei.transform.FindChild("first_list").GetComponent<UIPopupList>();
		
		// The selection is found by matching label text, so if two entries show identical text,
		// IndexOf returns the first of them.
		if(oppJinEs == null){
			return;
		}
		int f_index = first_list.items.IndexOf( first_list.value );
		int ind = second_list.items.IndexOf( second_list.value );
		
		List<JSONObject> lidata = oppJinEs[f_index].list;
		
		List<JSONObject> onedata = lidata[ind].list;

		// The money amount is item 1 of the chosen inner list, and the bank_type_code is the
		// selected entry's "code".
		string buyUrl = ConnectDefine.BANK_RECHARGE_URL + "?username="+ZentezaUser.Instance.username+"&money_amount="+onedata[1]+"&bank_type_code="+kaData[f_index]["code"].str;

		Application.OpenURL(buyUrl);
	}

	public void OnClickTXF () {
		Application.OpenURL(ConnectDefine.TXF_RECHARGE_URL);
	}
	
	public void OnClickApplePay () {
		ZentezaLoadLevel ("Module_Recharge_iOS");
	}
	
	// 点击取消银行其他金额购买
	public void OnClickRemoveOther () {
		panel_other.SetActive(false);
	}
	
	// 点击打开银行其他金额购买
	public void OnClickYhOther () {
		panel_other.SetActive(true);
	}
	
	// 点击银行支付购买
	public void OnClickYhBuy (GameObject roomEntry) {
		
		long amount = 0;
		
		// The typed-amount branch runs only when the button's parent GameObject is named
		// panel_other.
		if(roomEntry.transform.parent.name == "panel_other"){
			UILabel inputLable =  roomEntry.transform.parent.transform.FindChild("Input_money").transform.GetComponentInChildren<UILabel>();
			
			bool isNumber = isDigitStr(inputLable.text);
			
			if(isNumber && long.TryParse(inputLable.text, out amount)){
				panel_other.SetActive(false);
				
				// Reached only after isDigitStr passes; invalid text leaves amount at 0 and the
				// panel open.
				amount = long.Parse(inputLable.text);
			}
			
		}else{
			// Any other parent name matches no case and leaves amount at 0, so no URL is opened.
			switch(roomEntry.transform.parent.name){
			case "cell0":
				amount = 10;
				break;
			case "cell1":
				amount = 20;
				break;
			case "cell2":
				amount = 30;
				break;
			case "cell3":
				amount = 50;
				break;
			case "cell4":
				amount = 100;
				break;
			}
		}
		
		// Blocks the request for a zero or negative amount, such as "-5", which isDigitStr
		// accepts, and when no user name is set.
		if(amount > 0 && ZentezaUser.Instance.username != null && ZentezaUser.Instance.username != string.Empty) {
			
			string buyUrl = ConnectDefine.BANK_RECHARGE_URL + "?username="+ZentezaUser.Instance.username+"&money_amount="+amount+"&bank_type_code=YEEPAY1KEY";
			Application.OpenURL(buyUrl);
		}
	}
	
	// 点击取消支付宝其他金额购买
	public void OnClickRemoveZFBOther () {
		panel_ZFB_other.SetActive(false);
	}
	
	// 点击打开支付宝其他金额购买
	public void OnClickZFBOther () {
		panel_ZFB_other.SetActive(true);
	}
	
	// 点击支付宝支付购买
	public void OnClickZFBBuy (GameObject roomEntry) {
		
		long amount = 0;
		
		// The same parent name is checked here, so this screen's input panel GameObject must also
		// be named panel_other.
		if(roomEntry.transform.parent.name == "panel_other"){
			UILabel inputLable =  roomEntry.transform.parent.transform.FindChild("Input_money").transform.GetComponentInChildren<UILabel>();
			
			bool isNumber = isDigitStr(inputLable.text);
			
			if(isNumber && long.TryParse(inputLable.text, out amount)){
				panel_ZFB_other.SetActive(false);

				amount = long.Parse(inputLable.text);
			}
			
		}else{
			switch(roomEntry.transform.parent.name){
			case "cellz0":
				amount = 10;
				break;
			case "cellz1":
				amount = 20;
				break;
			case "cellz2":
				amount = 30;
				break;
			case "cellz3":
				amount = 50;
				break;
			case "cellz4":
				amount = 100;
				break;
			}
		}
		
		if(amount > 0 && ZentezaUser.Instance.username != null && ZentezaUser.Instance.username != string.Empty) {
			
			string buyUrl = ConnectDefine.BANK_RECHARGE_URL + "?username="+ZentezaUser.Instance.username+"&money_amount="+amount+"&bank_type_code=ALIPAY";
			Application.OpenURL(buyUrl);
		}
	}

	// 点击微信支付
	public void OnClickWXPayBuy (GameObject roomEntry) {
		
		long amount = 0;
		
		if(roomEntry.transform.parent.name == "panel_other"){
			UILabel inputLable =  roomEntry.transform.parent.transform.FindChild("Input_money").transform.GetComponentInChildren<UILabel>();
			
			bool isNumber = isDigitStr(inputLable.text);
			
			if(isNumber && long.TryParse(inputLable.text, out amount)){
				panel_WXPay_other.SetActive(false);
				
				amount = long.Parse(inputLable.text);
			}
			
		}else{
			switch(roomEntry.transform.parent.name){
			case "cellz0":
				amount = 10;
				break;
			case "cellz1":
				amount = 20;
				break;
			case "cellz2":
				amount = 30;
				break;
			case "cellz3":
				amount = 50;
				break;
			case "cellz4":
				amount = 100;
				break;
			}
		}
		
		if(amount > 0 && ZentezaUser.Instance.username != null && ZentezaUser.Instance.username != string.Empty) {
			
			// Instead of opening a page, this posts the form, and the response JSON goes to
			// WXPayUtil.OnWeChatPay along with this object's name.
			WWWForm form = new WWWForm();
			form.AddField( "username", ZentezaUser.Instance.username );
			form.AddField( "money_amount", amount.ToString() );
			form.AddField( "bank_type_code", "WECHATPAY");
			
			Utils.Request(this,ConnectDefine.BANK_RECHARGE_WX_URL, form, delegate(string jsonStr){
				JSONObject result = new JSONObject(jsonStr);
				
				WXPayUtil.OnWeChatPay(result,this.gameObject.name);
			}, null);
			
			
		}
	}
	
	void OnWechatPayCallback(string message){
		
		Debug.Log("OnWechatPayCallback : message ------------------------------------ = " + message);
		
		ZentezaProgressHUD.Instance.HideHUD ();
		
		// Only the message "0" goes on to confirmation; any other value just ends with the HUD
		// hidden.
		if (message != "0") {
			
			return;
		}
		WWWForm form = new WWWForm();
		form.AddField( "out_trade_no",WXPayUtil.out_trade_no );
		// The trade number is read into the form and then cleared, so a repeated callback would
		// send an empty out_trade_no.
		WXPayUtil.out_trade_no = string.Empty;

		Debug.Log("form = "+form);
		
		Utils.Request(this,ConnectDefine.BANK_RECHARGE_WX_Confirm_URL, form, delegate(string jsonStr){
			ZentezaProgressHUD.Instance.ShowPromptHUD("支付成功");
			
			Debug.LogError("confirm text = "+jsonStr);
		}, null);
		
		
	}
	
	
	/// <summary>
	/// Set by OnInputChanged so LateUpdate recalculates previews even when the text changed without
	/// a key press.
	/// </summary>
	private bool m_IsInputChanged = false;
	
	public void OnInputChanged()
	{
		m_IsInputChanged = true;
	}
	
	void LateUpdate()
	{
		// Runs after the frame's input has been handled, so the preview reflects the field's
		// current text.
		if( Input.anyKeyDown || m_IsInputChanged)
		{
			m_IsInputChanged = false;
			
			UILabel inputLable =  panel_other.transform.FindChild("Input_money").transform.GetComponentInChildren<UILabel>();
			if( inputLable != null ) {
				bool isNumber = isDigitStr(inputLable.text);
				
				if(isNumber) {
					UILabel lbLebi =  panel_other.transform.FindChild("lebi").transform.GetComponentInChildren<UILabel>();
					if( lbLebi != null ) {
						// Typing 20 with yhBL at 15000 shows 300000 followed by the currency
						// suffix; invalid text leaves the previous preview in place.
						long typed;
						if( long.TryParse(inputLable.text, out typed) ) {
							try {
								lbLebi.text = checked(typed * yhBL)+PlatformGameDefine.playform.UnityMoney;
							} catch (System.OverflowException) {
								// Too large to preview; the previous preview stays.
							}
						}
					}
				}
			}

			inputLable =  panel_ZFB_other.transform.FindChild("Input_money").transform.GetComponentInChildren<UILabel>();
			if( inputLable != null ) {
				bool isNumber = isDigitStr(inputLable.text);
				
				if(isNumber) {
					UILabel lbLebi =  panel_ZFB_other.transform.FindChild("lebi").transform.GetComponentInChildren<UILabel>();
					if( lbLebi != null ) {
						try {
							lbLebi.text = checked(long.Parse(inputLable.text) * zfbBL)+PlatformGameDefine.playform.UnityMoney;
						} catch (System.OverflowException) {
						}
					}

				}

			}

			if(panel_WXPay_other){
				inputLable =  panel_WXPay_other.transform.FindChild("Input_money").transform.GetComponentInChildren<UILabel>();
				if( inputLable != null ) {
					bool isNumber = isDigitStr(inputLable.text);
					
					if(isNumber) {
						UILabel lbLebi =  panel_WXPay_other.transform.FindChild("lebi").transform.GetComponentInChildren<UILabel>();
						if( lbLebi != null ) {
							// The optional WXPay panel's preview uses zfbBL, the same as its
							// cells.
							try {
								lbLebi.text = checked(long.Parse(inputLable.text) * zfbBL)+PlatformGameDefine.playform.UnityMoney;
							} catch (System.OverflowException) {
							}
						}
						
					}
					
				}
			}

		}
	}
	
	// 是否是大于零整数值的字符串
	private bool isDigitStr(string cstr)
	{
		// Rejects null, empty text and any leading '0', so "0" and "05" fail while "25" passes.
		if ( cstr == null || cstr == "" || cstr[0] == '0')
		{
			
			return false;
		}
		
		int strLength = cstr.Length; 
		
		int i = 0;
		// 符号位检查
		if (cstr[0] == '-' || cstr[0] == '+')
		{
			// A lone sign fails, while "+5" and "-5" pass, because the loop starts after the sign.
			if (strLength > 1)
			{
				i++;
				
			}
			else
			{
				return false;
			}
		}
		
		// 实际整数位检查
		for (; i < strLength; i++)
		{
			// Anything outside '0' to '9', such as a space or a decimal point, makes the whole
			// string fail.
			if (cstr[i] < '0' || cstr[i] > '9')
			{	
				return false;
			}
		}
		
		return true;
	}
	
}
