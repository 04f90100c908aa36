/*
 * Runs the loading screen as a one-way state machine. Start picks the game variant and screen
 * settings. ProgressLoad shows the bar and sets loadStage to 1 after half a second. Update then
 * starts tile loading and waits for PAIAllLoad.isLoaded, and when the last progress tween
 * completes it opens the table scene.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class EnterGameSCMJ : MonoBehaviour
{
	public GameObject uiLoading;
	/// <summary>
	/// Static, so the prefab survives scene changes and is loaded from resources only once.
	/// </summary>
	public static GameObject loading1081;
	public static GameObject loading1082;
	public GameObject uiRoot;
	public UIProgressBar progress;

	private PAIAllLoad load;
	/// <summary>
	/// 0 waits for the bar, 1 starts loading, 2 waits for tiles, 3 is done.
	/// </summary>
	private int loadStage;
	private string path = string.Empty;

	private void Start ()
	{
		// Only on PC is the variant picked here; otherwise PlatformGameDefine.game must already be
		// set before ProgressLoad reads its GameID.
		if (GlobalSCMJ.IsPcPlatform) {
			if(GlobalSCMJ.GameID == 1081){
				PlatformGameDefine.game = new GameEntitySCMJ();
			}else if(GlobalSCMJ.GameID == 1082){
				PlatformGameDefine.game = new GameEntitySCMJDD();
			}else if(GlobalSCMJ.GameID == 1026){
				PlatformGameDefine.game = new GameEntityMJER();
			}
		}

		Screen.SetResolution (1136, 640, false);
		Application.targetFrameRate = 30;
		QualitySettings.SetQualityLevel(4);

		if(GameObject.Find("OutLog") == null)
		{
			GameObject go = new GameObject("OutLog");
			go.AddComponent<OutLog>();
		}

		StartCoroutine (ProgressLoad());
	}
	
	IEnumerator ProgressLoad()
	{
		// 载入进度条
		if(uiLoading != null){
			Destroy(uiLoading);
		}

		if (PlatformGameDefine.game.GameID == "1081" ||
			PlatformGameDefine.game.GameID == "1026") {
			if(loading1081 == null){
				loading1081 = BYResourceManager.LoadAsset("Prefab","Game_loading.prefab") as GameObject;
			}
			uiLoading = (GameObject)Instantiate (loading1081);
		} else if (PlatformGameDefine.game.GameID == "1082") {
			if(loading1082 == null){
				loading1082 = BYResourceManager.LoadAsset("Prefab","Game_loading2.prefab") as GameObject;
			}
			uiLoading = (GameObject)Instantiate (loading1082);
		}

		uiLoading.transform.parent = transform;
		uiLoading.transform.localScale = new Vector3 (1.67f,1.67f,1f);
		progress = uiLoading.transform.Find ("loading_progress").GetComponent<UIProgressBar> ();
		UpdateProgress (0.28f);

		yield return new WaitForSeconds(0.5f);
		loadStage = 1;
	}

	void Update ()
	{
		if (loadStage == 1) {
			loadStage = 2;
			// If tiles are already loaded, no loader is made and the next frame goes straight to
			// the full bar.
			if (!PAIAllLoad.isLoaded) {
				GameObject go = new GameObject("PAIALLLoad");
				load = go.AddComponent<PAIAllLoad>();
				load.Load ();
				UpdateProgress (0.50f);
			}
		} else if (loadStage == 2) {
			if (PAIAllLoad.isLoaded) {
				// Set before the tween so later frames cannot start a second scene load.
				loadStage = 3;
				UpdateProgress (1f, () => {
					StartCoroutine (LoadGameScene ());
				});
			}
		}
	}

	private void UpdateProgress(float endValue, Action action = null){
		DOTween.To(() => progress.value, x => {
			progress.value = x;
		}, endValue, 0.1f).OnComplete(()=>{
			if(action != null){
				action();
			}
		});
	}

	IEnumerator LoadGameScene(){
		if(PlatformGameDefine.game.GameID == "1081" ||
			PlatformGameDefine.game.GameID == "1026"){
			BYResourceManager.LoadLevel ("Game_xlch");
		}else {
			BYResourceManager.LoadLevel ("Game_xzdd");
		}

		yield return new WaitForSeconds (0.2f);
	}
}
