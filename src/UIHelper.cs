/*
 * Static UI helpers of the fishing app: pooled message toasts (UItip), the progress HUD
 * (UIprogress, which calls its target back after ten seconds), the confirm dialog
 * (UIConfirmFrame), the show/hide scale tweens of panels, the boss tip, the screen shake, coin
 * text and small conversions. The views come from the UICommon bundle of the game and sit under
 * the scene's "UI Root"; toasts and the HUD are taken from and given back to the object pool.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UIHelper
{
	//UI管理系统

	private static GameObject TipHUD;
	private static GameObject ProgressHUD;
	private static GameObject cloneProgressHUD;
	private static UIConfirmFrame confirmFrame;

	private static Transform uiRoot
	{
		get
		{
			GameObject root = GameObject.Find ("UI Root");
			return root != null ? root.transform : null;
		}
	}

	/// <summary>
	/// Shows message in a toast for time seconds; the toast goes back to the pool by itself.
	/// </summary>
	public static void ShowMessage (string message, float time = 1f)
	{
		if (TipHUD == null)
			TipHUD = BYResourceManager.LoadAsset ("UICommon", "UITip.prefab") as GameObject;
		if (TipHUD == null || TipHUD.GetComponent<UItip> () == null) {
			Debug.LogError ("UIHelper.ShowMessage: no UITip view, message=" + message);
			return;
		}

		GameObject go = TipHUD.Spawn (uiRoot);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		// The tip's wait starts when it is enabled, so it is enabled again once the new text and
		// time are in.
		go.GetComponent<UItip> ().Init (message, time);
		go.SetActive (false);
		go.SetActive (true);
	}

	/// <summary>
	/// Shows the waiting HUD. After ten seconds it calls the method named oncomplete on target
	/// (when given) and hides. A HUD already showing is reused.
	/// </summary>
	public static void ShowProgressHUD (GameObject target = null, string oncomplete = null)
	{
		if (ProgressHUD == null)
			ProgressHUD = BYResourceManager.LoadAsset ("UICommon", "ProgressHUD.prefab") as GameObject;
		if (ProgressHUD == null)
			return;

		if (cloneProgressHUD == null || !cloneProgressHUD.activeSelf) {
			cloneProgressHUD = ProgressHUD.Spawn (uiRoot);
			cloneProgressHUD.transform.localPosition = Vector3.zero;
			cloneProgressHUD.transform.localScale = Vector3.one;
		}

		UIprogress progress = cloneProgressHUD.GetComponent<UIprogress> ();
		if (progress == null)
			progress = cloneProgressHUD.AddComponent<UIprogress> ();
		progress.target = target;
		progress.oncomplete = string.IsNullOrEmpty (oncomplete) ? null : oncomplete;
		if (progress.oncomplete == null)
			progress.target = null;
		progress.StopCoroutine ("checkOverTime");
		progress.init ();
	}

	public static void HideProgressHUD ()
	{
		if (cloneProgressHUD != null && cloneProgressHUD.activeSelf) {
			cloneProgressHUD.Recycle ();
		}
		cloneProgressHUD = null;
	}

	/// <summary>
	/// Opens the confirm dialog with message; type and parameter tell what its OK button does.
	/// </summary>
	public static void ShowConfirmFrame (string message, UIConfirmFrame.ConfirmFrameType type = UIConfirmFrame.ConfirmFrameType.Normal, object parameter = null)
	{
		if (confirmFrame == null) {
			GameObject prefab = BYResourceManager.LoadAsset ("UICommon", "UIConfirmFrame.prefab") as GameObject;
			if (prefab == null || prefab.GetComponent<UIConfirmFrame> () == null) {
				Debug.LogError ("UIHelper.ShowConfirmFrame: no UIConfirmFrame view, message=" + message);
				return;
			}
			GameObject go = GameObject.Instantiate (prefab) as GameObject;
			go.name = prefab.name;
			go.transform.parent = uiRoot;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			confirmFrame = go.GetComponent<UIConfirmFrame> ();
		}
		confirmFrame.Init (message, type, parameter);
	}

	/// <summary>
	/// Activates the panel and grows it into place (On_UI_Hiden shrinks it away and deactivates it).
	/// </summary>
	public static void On_UI_Show (GameObject obj)
	{
		obj.SetActive (true);
		obj.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		obj.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.4f).SetEase (Ease.OutElastic);
	}

	/// <summary>
	/// Shrinks the panel away and then deactivates it.
	/// </summary>
	public static void On_UI_Hiden (GameObject obj)
	{
		obj.transform.DOScale (Vector3.one * 0.8f, 0.3f).SetEase (Ease.InBack).OnComplete (() => {
			obj.SetActive (false);
		});
	}

	/// <summary>
	/// Shrinks the panel away; tParams carries what happens when it ends.
	/// </summary>
	public static void On_UI_Hiden (GameObject obj, TweenParams tParams)
	{
		obj.transform.DOScale (Vector3.one * 0.8f, 0.3f).SetAs (tParams).SetEase (Ease.InBack);
	}

	/// <summary>
	/// Commas are removed before parsing. From 100000000 up, the last four digits are cut and "万"
	/// added: "123,456,789" gives "12,345万". Non-numeric text throws FormatException.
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

	/// <summary>
	/// Replays the main camera's field-of-view shake, when vibration is switched on.
	/// </summary>
	public static void VibrateEffect ()
	{
		if (!Global.Vibrate || Camera.main == null)
			return;
		TweenFOV tween = Camera.main.gameObject.GetComponent<TweenFOV> ();
		if (tween != null) {
			tween.ResetToBeginning ();
			tween.PlayForward ();
		}
	}

	#endregion

	public static Vector3 WorldToUI (Vector3 _worldPoint)
	{
		// Depth is dropped so the point sits on the NGUI camera plane.
		Vector3 tScreen = Camera.main.WorldToScreenPoint (_worldPoint);
		tScreen.z = 0;
		tScreen = UICamera.mainCamera.ScreenToWorldPoint (tScreen);
		return tScreen;
	}

	/// <summary>
	/// The name of the scene that is loaded now.
	/// </summary>
	public static string GetLoadedName ()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
	}

	/// <summary>
	/// Moves obj to pos (local or world) in time seconds after delay.
	/// </summary>
	public static void MoveTween (GameObject obj, Vector3 pos, float time, bool isLocal, float delay, Ease ease)
	{
		Tweener tweener = isLocal ? obj.transform.DOLocalMove (pos, time) : obj.transform.DOMove (pos, time);
		tweener.SetDelay (delay).SetEase (ease);
	}

	/// <summary>
	/// Scales obj to scale in time seconds after delay.
	/// </summary>
	public static void SalceTween (GameObject obj, Vector3 scale, float time, float delay, Ease ease)
	{
		obj.transform.DOScale (scale, time).SetDelay (delay).SetEase (ease);
	}

	/// <summary>
	/// Puts the materials of every renderer under obj into the render queue.
	/// </summary>
	public static void SetRenderQueue (GameObject obj, int renderQueue)
	{
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer> (true)) {
			foreach (Material material in renderer.materials) {
				material.renderQueue = renderQueue;
			}
		}
	}

	/// <summary>
	/// "ff9f37" (or "#ff9f37", optionally with alpha "ff9f37cc") to a colour.
	/// </summary>
	public static Color hexToColor (string hex)
	{
		hex = hex.TrimStart ('#');
		byte r = Convert.ToByte (hex.Substring (0, 2), 16);
		byte g = Convert.ToByte (hex.Substring (2, 2), 16);
		byte b = Convert.ToByte (hex.Substring (4, 2), 16);
		byte a = hex.Length >= 8 ? Convert.ToByte (hex.Substring (6, 2), 16) : (byte)255;
		return new Color (r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// Announces the boss fish fishId for three seconds.
	/// </summary>
	public static void bossTip (int fishId)
	{
		FishInfo info = FishDefine.getFishInfo (fishId);
		if (info == null)
			return;
		ShowMessage (string.Format ("{0}来袭！", info.name), 3f);
	}
}
