/*
 * Boots the game. Awake copies the inspector flags into Global, fixes the window size and quality,
 * then Update runs a loading state machine. The machine waits for extraction and update, starts
 * asset loading and music in OnStart, and moves the bar one percent per frame toward the loader's
 * progress. At 100 it loads every config table once, then loads the first level as soon as the web
 * config flag is set; outside independent mode that flag is set immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Startup : MonoBehaviour
{

	private enum LoadingStage
	{
		LooadingReady, LoadingResource, LoadingConfiger, LoadingLevel, LoadingEnd
	}

	public UILabel loading;
	public UISlider slider;
	
	private int displayProgress = 0;//当前进度
	private int toProgress = 0;//可到达进度
	public GameObject objectPool; //对象池
	private LoadingStage loadingStage;
	
	private bool isLoadWebConfiger = false;
	public bool IsHaveLog;
	
	public bool isLua;
	public bool isTest;
	public bool isGameTest;
	public Global.PlatformType platform = Global.PlatformType.PlatformOffline;

	private bool isLoadConfig = false;

	void Awake ()
	{
		BYResourceManager.ClearResources();
		Altelix.Debuger.Debuger.enableLog = false;
		autoAdapt();
		SetQuality();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Global.useLua = isLua;
		Global.Test = isTest;
		Global.gameTest = isGameTest;
		Global.platform = platform;
		
		CreatGlobalGenerator();
	}
	
	// Use this for initialization
    void Start()
    {
        Altelix.Debuger.Debuger.Log("Startup Start()");
    }

	private void OnStart()
	{
		loadingStage = LoadingStage.LoadingResource;
		
		// A file log is created only off Windows and only when IsHaveLog is set.
		if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor &&IsHaveLog) {
            OutLog outLog = OutLog.Instance;
		}
		
		GameObject _objFollow = BYResourceManager.LoadAsset("UICommon", "UI Follow.prefab") as GameObject;
		if(_objFollow != null) { 
			GameObject uiFollow =	GameObject.Instantiate(_objFollow);
			uiFollow.name = "UI Follow";
			Global.uiFollow = uiFollow;
            Global.BYDontDestroyObj(uiFollow);
		}
		
		// keepObj is looked up only for platforms other than PC and mobile, and is stored as
		// Global.waterObj.
		if (Global.platform != Global.PlatformType.PlatformPC && Global.platform != Global.PlatformType.PlatformMoble)
		{
			GameObject objetct = GameObject.Find ("keepObj");
			if (objetct != null) {
				Global.BYDontDestroyObj (objetct);
				Global.waterObj = objetct;
			} 
		}
		
		Global.BYDontDestroyObj (objectPool);
		
		GameObject resizable = new GameObject ("Resizable");
		resizable.AddComponent<Resizable> ();
		Global.BYDontDestroyObj (resizable);
		
		// In independent mode loadConf clears the flag while it runs and sets it when it finishes.
		if (Global.platform != Global.PlatformType.PlatformIndependent) {
			isLoadWebConfiger = true;
		}else{
			StartCoroutine ("loadConf");
		}
				
		if (Global.platform == Global.PlatformType.PlatformIndependent) {
            SocketManager socketManager = SocketManager.LobbyInstance;
		}
		
		// The flag is set to true right away, so the asynchronous asset load always starts here.
		bool _load_assetbundle = false;
		
		_load_assetbundle = true;
			
		if(_load_assetbundle)
		{
			BYResourceManager.Instance.LoadNeedAssetAsync ();
		}
		
		//启动背景音乐播放		
		Global.instance.StartMuisc("loading"+PlatformGameDefine.game.GameTypeIDs,0.9f);
	}


	void Update() {
		switch (loadingStage) {
		case LoadingStage.LooadingReady:
			
			if (SimpleFramework.Manager.GameManager._IsExtractCompleted && SimpleFramework.Manager.GameManager._IsUpdateCompleted)
			{
				OnStart();
			}
			
			break;
		case LoadingStage.LoadingResource:			
			// Loader progress of 0.42 gives a toProgress of 42; the display catches up one step
			// per frame, so the bar never jumps even when loading does.
			toProgress = (int)(BYResourceManager.getProgress () * 100);
			
			if (displayProgress < toProgress) {
				displayProgress ++;
				if(loading != null) loading.text = displayProgress+"%";
				slider.value = displayProgress * 0.01f;
			} 
			else if (displayProgress >= 100)
			{
				if(!isLoadConfig)
				{
					isLoadConfig = true;
					LoadConfiger();
				}
			}
			
			break;
		case LoadingStage.LoadingLevel:
			// This stage waits for the web config flag; LoadingEnd has no case, so LoadLevel runs
			// once.
			if (isLoadWebConfiger) {
				LoadLevel ();
				loadingStage = LoadingStage.LoadingEnd;
			}
			break;
		}
	}
	
	//加载器
	private void LoadConfiger()
	{
		// All fish, path, game, pool and weapon tables load synchronously in this one frame before
		// the stage advances.
		FishDefine.load ();//加载配置
		FishDefine.loadWeaponTextrue ();
		FishDefine.loadSoundName ();
		FishDefine.loadCoin ();
		FishDefine.LoadNpcInfo ();
		
		FishDefine.LoadFishFarmData ();
		FishDefine.LoadItemDatas ();
		FishPathManager.loadScenePath ("FarmSolo");
		FishPathManager.loadScenePath ("Solo0");
		FishPathManager.loadScenePath ("Array");
		GameConfig.load ();
		PoolDefine.load ();
		WeaponDefine.load ();
		
		loadingStage = LoadingStage.LoadingLevel;
	}

	// used when network is not available or den't need internet requesting in stand alone mode
	private IEnumerator loadConf()
	{
		isLoadWebConfiger = false;
		yield return new WaitForEndOfFrame ();
		
			
		// The local config must finish loading before saved data or hosts are used.
		yield return StartCoroutine(PlatformGameDefine.playform.LoadLocalConfig ());
		
		PlatformGameDefine.playform.Start_LoadAndSaveConfigData(null);
		
		Debug.Log ("CK : ------------------------------ loading = "+1);
		// Outside a socket lobby, game and web host URLs are rebuilt from names saved in
		// PlayerPrefs under keys suffixed with the platform name, then both host lists load one
		// after the other.
		if(!PlatformGameDefine.playform.IsSocketLobby)
		{
            string gfname = PlayerPrefs.GetString("GFname" + PlatformGameDefine.playform.PlatformName);
            string wfname = PlayerPrefs.GetString("WFname" + PlatformGameDefine.playform.PlatformName);
            
			PlatformGameDefine.playform.UpdateGFnameURL(gfname);
			PlatformGameDefine.playform.UpdateWFnameURL(wfname);
			
			Debug.Log ("CK : ------------------------------ loading = "+2);
			
			yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_game_hostArr(null, false));
			
			yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_web_hostArr(null, false));
		}
		isLoadWebConfiger = true;
	}
	
	//加载场景
	private void LoadLevel ()
	{
		// PC and mobile start the game directly; other platforms open the FKBY_Login scene.
		if (Global.platform == Global.PlatformType.PlatformPC || Global.platform == Global.PlatformType.PlatformMoble) {			
			BYResourceManager.StartGame();
		} else {
			BYResourceManager.LoadLevel("FKBY_Login");
		}	
	}
	
	private void autoAdapt()
	{
		int screenWidth = Screen.currentResolution.width;
		int screenHeight = Screen.currentResolution.height;
			
		Application.targetFrameRate = 60;
		
		// Screens of at least 1280x738 get a 1280x738 window. Smaller screens keep the 1280:738
		// ratio (1280/738 ≈ 1.7344, 738/1280 = 0.5765625) at 80%: a 1024x768 screen gives a
		// restWidth of 1332, which is too wide, so h is 590 and the window is 819x472.
		if(screenWidth<1280||screenHeight<738)
		{
			int restWidth = (int)(1.7344173f * screenHeight);
			if(restWidth > screenWidth)
			{
				int h = (int)(screenWidth * 0.5765625f);
				Screen.SetResolution((int)(screenWidth*0.8f), (int)(h*0.8f), false, 60);
			}else{
				Screen.SetResolution((int)(restWidth*0.8f), (int)(screenHeight*0.8f), false, 60);
			}
			
		}else{
			Screen.SetResolution(1280, 738, false, 60);	
		}
		
		string screenLog = ""+screenWidth+"X"+screenHeight+",     "+Screen.width+"X"+Screen.height;
		Altelix.Debuger.Debuger.Log(screenLog);
		
	}
	
	private void CreatGlobalGenerator()
	{
		// No GlobalGenerator is added when an object named GlobalGenerator already exists.
		if (UnityEngine.GameObject.Find("GlobalGenerator") == null)
        {
			this.gameObject.AddComponent<SimpleFramework.GlobalGenerator>();
		}		
	}
	
	private void SetQuality() {
        // Quality level 2 with vSync off leaves the 60 fps targetFrameRate set in autoAdapt in
        // control of the frame rate.
        QualitySettings.SetQualityLevel(2);
        QualitySettings.vSyncCount = 0;
    }
	
}
