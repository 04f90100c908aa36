/*
 * Captcha gate before the desks. It fetches a captcha from port 8000 on the game host, shows the
 * image and keeps the hidden text. It then posts the typed answer together with the user id and
 * the hidden text. A correct answer loads Module_Desks; a wrong one fetches a new captcha.
 */
using UnityEngine;
using System.Collections;

public class SCaptcha : ModuleBase {

	public UIInput kYanZheng;
	public GameObject kYanImg;
	string captcha_hiddentext;
	int errNum = 0;
	/// <summary>
	/// This flag stays false until a captcha has loaded or the fetch attempts have run out, so
	/// refresh clicks are ignored while loading.
	/// </summary>
	bool isClick =false;
	// Use this for initialization
	void Start () {
		StartCoroutine (refreshYanImg ());
	}
	
	void Update () {
	
	}
	void OnClickRefreshYanZheng () {
		if (isClick) {
			isClick = false;
			errNum = 0;
			StartCoroutine (refreshYanImg ());
		} 
	}

	IEnumerator refreshYanImg()
	{
			string s_url = PlatformGameDefine.playform.gameUrl;

			string[] s_arr=s_url.Split(new char[]{':'});

			string s_url2 = "http://"+s_arr[0]+":8000";
			
			WWW www2 = HttpConnect.Instance.HttpRequest(s_url2+"/get_captcha/", null);
			yield return www2;

			HttpResult result2 = HttpConnect.Instance.BaseResultSocket(www2);

			ZentezaTools.Log("========="+result2.resultType);

			if (result2.resultType == HttpResult.ResultType.Sucess)
			{
				JSONObject resultObj2=new JSONObject(result2.resultObject.ToString());

				string yanUrl=s_url2+resultObj2["imageurl"].str;

				// The hidden text is kept so DoClickCheck can send it back with the typed answer.
				captcha_hiddentext=resultObj2["hiddentext"].str;

				ZentezaTools.Log("yanUrl:"+yanUrl);
				WWW www=new WWW(yanUrl);

				yield return www;

				UITexture uiT=kYanImg.GetComponent<UITexture>();
				
				uiT.mainTexture=www.texture;

				errNum=0;

				isClick=true;
			}
			else {
				// Failures retry at once until errNum reaches 4, which makes four attempts in all,
				// and then refresh is enabled again. A refresh click resets the count.
				errNum ++;
				if(errNum<4){
					StartCoroutine (refreshYanImg());
				}
				else{
					isClick=true;
				}
			}
	}

	void OnClickCheck()
	{
		StartCoroutine (DoClickCheck());
	}

	IEnumerator DoClickCheck()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("user_id", ZentezaUser.Instance.uid);
		form.AddField ("captcha_text", kYanZheng.value);
		form.AddField ("captcha_hiddentext", captcha_hiddentext);

		ZentezaTools.Log (kYanZheng.value + "=====" + ZentezaUser.Instance.uid);
		
		string s_url = PlatformGameDefine.playform.gameUrl;
		
		string[] s_arr = s_url.Split (new char[]{':'});
		
		string s_url2 = "http://" + s_arr [0] + ":8000/check_captcha/";

        WWW www = HttpConnect.Instance.HttpRequest(s_url2, form);
		yield return www;
		
		HttpResult result = HttpConnect.Instance.BaseResultSocket2 (www);

		if (result.resultType == HttpResult.ResultType.Sucess) {
			ZentezaLoadLevel ("Module_Desks");
		} else {
			// A wrong answer or a failed check fetches a new image and hidden text, replacing the
			// old pair.
			isClick = false;
			StartCoroutine (refreshYanImg ());
		}
	}
}
