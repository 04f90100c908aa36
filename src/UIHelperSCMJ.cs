/*
 * Static UI helpers: a toast message placed under the "UI Root" object, DOTween scale pop-in and
 * shrink-out, coin string formatting, a camera field-of-view shake and world-to-UI point mapping.
 * uiRoot and TipHUD are looked up on the first ShowMessage and reused from the static fields
 * afterward.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UIHelperSCMJ
{
	//UI管理系统

	private static Transform uiRoot;
    private static GameObject TipHUD;
    private static GameObject ProgressHUD;
    private static GameObject cloneProgressHUD;

	public static void ShowMessage (string message,float time = 1f)
	{
		if (uiRoot == null)
			uiRoot = GameObject.Find ("UI Root").transform;
        if (TipHUD == null)
            TipHUD = PAIAllLoad.Instance.uiTip;

        // Init runs on TipHUD before NGUITools.AddChild clones it, so the new copy starts with
        // this text and duration.
        TipHUD.GetComponent<UItipSCMJ>().Init(message,time);

        GameObject go = NGUITools.AddChild (uiRoot.gameObject, TipHUD);
		go.transform.localPosition = Vector3.zero;
	}

	public static void ShowProgressHUD()
	{
     }

	public static void HideProgressHUD()
	{
    }

    public static void On_UI_Show(GameObject obj)
	{
		obj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		obj.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.4f).SetEase (Ease.OutElastic);
	}

	public static void On_UI_Hiden(GameObject obj,GameObject target,DG.Tweening.TweenCallback action,GameObject oncompleteparams)
	{
		obj.transform.DOScale (new Vector3 (0.8f, 0.8f, 0.8f), 0.3f).OnComplete(action);
	}

	public static void On_UI_Hiden(GameObject obj,DG.Tweening.TweenParams tParams)
	{
		// SetEase is applied after SetAs, so it overrides any ease carried in tParams.
		obj.transform.DOScale (Vector3.one * 0.8f, 0.3f).SetAs(tParams).SetEase(Ease.InBack);



	}

	/// <summary>
	/// Commas are stripped first; values of at least 100,000,000 drop their last four digits and
	/// get a 万 suffix, so "123,456,789" gives "12,345万", while "5000" gives "5,000". Non-numeric
	/// text makes long.Parse throw.
	/// </summary>
	public static string SetCoinStandard (string coin)
	{
		if (coin == null) {
			return string.Empty;
		}
		string strCoin = coin.Replace (",", string.Empty);

		if (long.Parse (strCoin) >= 100000000) {
			strCoin = string.Format ("{0:0,0}", long.Parse (strCoin.Substring (0, strCoin.Length - 4))) + "万";
		} else {
			strCoin = string.Format ("{0:#,0}", long.Parse (strCoin));
		}

		return strCoin;
	}


	#region 屏幕震动效果

	public static void VibrateEffect ()
	{
		TweenFOV tween = Camera.main.gameObject.GetComponent<TweenFOV> ();
		if (tween != null) {
			tween.ResetToBeginning ();
			tween.PlayForward ();
		}

	}

	#endregion

	public static Vector3 WorldToUI (Vector3 _worldPoint)
	{
		Vector3 tScreen = Camera.main.WorldToScreenPoint (_worldPoint);
		tScreen.z = 0;
		tScreen = UICamera.mainCamera.ScreenToWorldPoint (tScreen);
		return tScreen;
	}



}
