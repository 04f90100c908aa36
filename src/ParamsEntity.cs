/*
 * Holds recharge settings. LoadParams requests ConnectDefine.BANK_BILI_URL and hands a successful
 * JSON result to UpdateParams, while LoadRechargeGamecardInfo replaces the gamecard list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParamsEntity
{
	public long rechargeUnitNocard = 15000L;
	public long rechargeUnitAlipay = 15000L;
	public string rechargeUrlTianxiafu = string.Empty;

	public List<JSONObject> rechargeGamecardInfos = new List<JSONObject>();

	void UpdateParams(JSONObject paramsObj){

	}

	/// <summary>
	/// This class is not a MonoBehaviour, so a component must run this with StartCoroutine.
	/// </summary>
	public IEnumerator LoadParams(){
		WWW www = HttpConnect.Instance.HttpRequest (ConnectDefine.BANK_BILI_URL, null);
		yield return www;
		HttpResult result = HttpConnect.Instance.BaseResult (www);
		if (result.resultType == HttpResult.ResultType.Sucess) {
			JSONObject paramsObj = (JSONObject)result.resultObject;
			UpdateParams(paramsObj);
		}
	}

	public void LoadRechargeGamecardInfo(List<JSONObject> gamecardInfos){
		rechargeGamecardInfos = gamecardInfos;
	}
}
