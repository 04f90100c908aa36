/*
 * Loads the card prefabs, effect prefabs, materials and character prefabs the game uses through
 * BYResourceManager and keeps them in public fields of a shared PAIAllLoad reached through
 * Instance. Load starts LoadRes once per process, and LoadRes runs _initRes. _initRes fills
 * PAIALLList and the named fields group by group, adding 0.1 to loadPercent after each group. At
 * the end it sets loadPercent to 1, keeps the GameObject across scene loads, and only then sets
 * the static isLoaded flag, so other code can wait on isLoaded before reading any field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TaskItem
{
    public JSONObject messageObj;
    public float duration;
    public float receiverStamp;
}
public class PAIAllLoad : MonoBehaviour {

	/// <summary>
	/// Static, so every PAIAllLoad shares it. It becomes true only as the last step of _initRes,
	/// after every assignment there has run without throwing.
	/// </summary>
	[HideInInspector] public static bool isLoaded;
	/// <summary>
	/// Static guard for Load. After any instance calls Load, later calls on this or any other
	/// instance start nothing. It is never reset, so a load that throws partway cannot be retried
	/// through Load.
	/// </summary>
	static bool onlyOne;
	/// <summary>
	/// Eight groups each add 0.1, so the value is about 0.8 before it is set to exactly 1. All of
	/// _initRes runs inside one frame, so code that reads this once per frame sees it jump from its
	/// start value straight to 1.
	/// </summary>
	[HideInInspector] public float loadPercent;
	#region 所有prefab路径与变 量
	[System.NonSerialized] public GameObject player0_PAI;
	/// <summary>
	/// Indexed by a two-digit slot number. Only slots 11-19, 21-29 and 31-39 are filled; every
	/// other slot of the 48 stays null.
	/// </summary>
	[System.NonSerialized] public Object[] PAIALLList = new Object[48];
	[System.NonSerialized] public Object PAI_bp;
	[System.NonSerialized] public Object PAI_bp_black;
	[System.NonSerialized] public Object PAI_bp_light;
	[System.NonSerialized] public Object Gang;
	[System.NonSerialized] public Object AGang;
	[System.NonSerialized] public Object gang_child;
	[System.NonSerialized] public Object GameOverData_item;
	[System.NonSerialized] public Object GameOverData_item2;
	[System.NonSerialized] public Object tishi;
	[System.NonSerialized] public Object fenText;
	[System.NonSerialized] public Object paodan;
	[System.NonSerialized] public Object paodan2;
	[System.NonSerialized] public Object leidian;
	[System.NonSerialized] public Object wind;
	[System.NonSerialized] public Object huichen;
	[System.NonSerialized] public Object huichenlooping;
	[System.NonSerialized] public Object rain;
	[System.NonSerialized] public Object zhuizi;
	[System.NonSerialized] public Object tishi_QUE;
	[System.NonSerialized] public Object ZIMO;
	[System.NonSerialized] public Object BigHu;
	[System.NonSerialized] public Object jiantou;



	[System.NonSerialized] public Material black;
	[System.NonSerialized] public Material blacklv;
	[System.NonSerialized] public Material alpha;
	[System.NonSerialized] public Material alphalv;
	[System.NonSerialized] public Material alphaTOnull;
	[System.NonSerialized] public Material alphaToNulllv;
	[System.NonSerialized] public Material hendPAIadd;
	[System.NonSerialized] public Material hendPAIlan;
	[System.NonSerialized] public Material hendPAIlv;
	[System.NonSerialized] public Material lan;
	[System.NonSerialized] public Material lv;

	[System.NonSerialized] public GameObject cartItem;
	[System.NonSerialized] public GameObject dingQueWan;
	[System.NonSerialized] public GameObject dingQueTiao;
	[System.NonSerialized] public GameObject dingQueTong;
	[System.NonSerialized] public GameObject man;
	[System.NonSerialized] public GameObject man2;
	[System.NonSerialized] public GameObject man3;
	[System.NonSerialized] public GameObject man4;
	[System.NonSerialized] public GameObject man5;
	[System.NonSerialized] public GameObject man6;
	[System.NonSerialized] public GameObject woman;
	[System.NonSerialized] public GameObject woman2;
	[System.NonSerialized] public GameObject woman3;
	[System.NonSerialized] public GameObject woman4;
	[System.NonSerialized] public GameObject woman5;
	[System.NonSerialized] public GameObject woman6;
	[System.NonSerialized] public GameObject hman;
	[System.NonSerialized] public GameObject hwoman;
	[System.NonSerialized] public GameObject hman2;
	[System.NonSerialized] public GameObject hwoman2;
	[System.NonSerialized] public GameObject huangzhuangTX;
	[System.NonSerialized] public GameObject ring1;
	[System.NonSerialized] public GameObject ring2;
	[System.NonSerialized] public GameObject ring3;
	[System.NonSerialized] public GameObject ring4;
	[System.NonSerialized] public GameObject ring5;
	[System.NonSerialized] public GameObject ring6;
	[System.NonSerialized] public GameObject ring7;
	[System.NonSerialized] public GameObject ring8;
	[System.NonSerialized] public GameObject ring9;
	[System.NonSerialized] public GameObject ring10;
	[System.NonSerialized] public GameObject ring11;
	[System.NonSerialized] public GameObject ring12;
	[System.NonSerialized] public GameObject shan;
	[System.NonSerialized] public GameObject uiTip;
	[System.NonSerialized] public GameObject handlv;
	[System.NonSerialized] public GameObject handnan;
	[System.NonSerialized] public GameObject aixin;
	[System.NonSerialized] public GameObject tingHu;
	[System.NonSerialized] public GameObject gameSCMJ;
	[System.NonSerialized] public GameObject gameSCMJDD;

	[System.NonSerialized] public Object texiaoHu;
	[System.NonSerialized] public Object txtHu;
	[System.NonSerialized] public Object txtZimo;
	[System.NonSerialized] public Object texiaoGang;
	[System.NonSerialized] public Object texiaoPeng;
	[System.NonSerialized] public Object xingxing2;
	[System.NonSerialized] public Object jinbi2;


    [System.NonSerialized]
	public static PAIAllLoad _instance = null;
	/// <summary>
	/// Instance points at the first PAIAllLoad that woke and is still alive.
	/// </summary>
	void Awake(){
		// Unity's overloaded == also treats a destroyed earlier instance as null, so that instance
		// gets replaced. A second live instance is not stored, and because onlyOne is static,
		// calling Load on it fills none of its fields.
		if(_instance == null)
			_instance = this;
		
	}
	
	public static PAIAllLoad Instance
	{
		get
		{
			
			return _instance;
		}
	}
    #endregion
    /// <summary>
    /// Only the first call in the process does any work. StartCoroutine needs this component's
    /// GameObject to be active; if it is not, nothing loads and onlyOne stays true.
    /// </summary>
    public void Load(){
		if(onlyOne == false){
			onlyOne = true;	
			StartCoroutine(LoadRes());
		}
		
	}
	
	/// <summary>
	/// StartCoroutine runs a coroutine up to its first yield at once, so all of _initRes finishes
	/// before Load returns. The yield only ends the coroutine one frame later.
	/// </summary>
	IEnumerator LoadRes(){
		_initRes();
		yield return null;
	}
	
	/// <summary>
	/// Fields filled with a (GameObject) cast throw InvalidCastException if the asset is another
	/// type. Fields filled with as, or typed as Object, just hold null or the raw object instead.
	/// </summary>
	void _initRes(){
		string folderPAIname;
		//条
		int pai = 11;
		int paiNumber = 21;
		while(pai<=19) {
			// paiNumber is a plain int, so the file name has no padding: slot 11 loads 21.prefab
			// and slot 19 loads 29.prefab.
			folderPAIname = paiNumber + ".prefab";
			PAIALLList[pai] = BYResourceManager.LoadAsset("Cards",folderPAIname);
			pai++;
			paiNumber++;
		}
		loadPercent += 0.1f;
		//筒
		pai = 21;
		// Slots 21-29 take files 11.prefab to 19.prefab, the reverse of the pairing in the loop
		// above.
		paiNumber = 11;
		while(pai<=29) {
			folderPAIname = paiNumber + ".prefab";
			PAIALLList[pai] = BYResourceManager.LoadAsset("Cards",folderPAIname);
			pai++;
			paiNumber++;
		}
		loadPercent += 0.1f;
		//万
		pai = 31;
		// The literal 01 is just the int 1, so slot 31 loads 1.prefab, not 01.prefab, and slot 39
		// loads 9.prefab.
		paiNumber = 01;
		while(pai<=39) {
			folderPAIname = paiNumber + ".prefab";
			PAIALLList[pai] = BYResourceManager.LoadAsset("Cards",folderPAIname);
			pai++;
			paiNumber++;
		}
		loadPercent += 0.1f;
		

        // This group and the next are stored as Object, so callers cast them before use, as
        // SCMJtishi does with tishi.
        zhuizi = BYResourceManager.LoadAsset("Prefab","zhuizi.prefab");
		player0_PAI = BYResourceManager.LoadAsset("Prefab","PAI.prefab") as GameObject;
		PAI_bp = BYResourceManager.LoadAsset("Prefab","bp.prefab");
		PAI_bp_black = BYResourceManager.LoadAsset("Prefab","bp1.prefab");
		PAI_bp_light = BYResourceManager.LoadAsset("Prefab","bpLight.prefab");
		tishi_QUE = BYResourceManager.LoadAsset("Prefab","tishi_QUE.prefab");
		Gang = BYResourceManager.LoadAsset("Prefab","pos_g.prefab");
		AGang = BYResourceManager.LoadAsset("Prefab","pos_ag.prefab");
		paodan = BYResourceManager.LoadAsset("Prefab","paodan.prefab");
		paodan2 = BYResourceManager.LoadAsset("Prefab","paodan2.prefab");
		leidian = BYResourceManager.LoadAsset("Prefab","leidian.prefab");
		gang_child = BYResourceManager.LoadAsset("Prefab","gang_child.prefab");
        ZIMO = BYResourceManager.LoadAsset("Prefab","zimo.prefab");
        BigHu = BYResourceManager.LoadAsset("Prefab", "BigHu.prefab");
        loadPercent += 0.1f;
		
		wind = BYResourceManager.LoadAsset("Prefab","wind.prefab");
		rain = BYResourceManager.LoadAsset("Prefab","rain.prefab");
		GameOverData_item = BYResourceManager.LoadAsset("Prefab","GameOverDate_child.prefab");
		GameOverData_item2 = BYResourceManager.LoadAsset("Prefab","GameOverDate_child2.prefab");
		tishi = BYResourceManager.LoadAsset("Prefab","tishi.prefab");
		texiaoHu = BYResourceManager.LoadAsset("Prefab","texiaoHu.prefab");
		texiaoGang = BYResourceManager.LoadAsset("Prefab","texiaoGang.prefab");
		texiaoPeng = BYResourceManager.LoadAsset("Prefab","texiaoPeng.prefab");
		huichen = BYResourceManager.LoadAsset("Prefab","huichen.prefab");
		huichenlooping = BYResourceManager.LoadAsset("Prefab","huichenlooping.prefab");
		fenText = BYResourceManager.LoadAsset("Prefab","fenText.prefab");
        jiantou = BYResourceManager.LoadAsset("Prefab", "jiantou.prefab");
		loadPercent += 0.1f;
		

        dingQueWan = (GameObject)BYResourceManager.LoadAsset("Prefab", "wan.prefab");
		dingQueTiao = (GameObject)BYResourceManager.LoadAsset("Prefab","tiao.prefab");
		dingQueTong = (GameObject)BYResourceManager.LoadAsset("Prefab","tong.prefab");
		// cartItem, like the man and woman prefabs below, comes from the Prefabs folder while its
		// neighbours use Prefab. Both folder names must match the assets exactly.
		cartItem = (GameObject)BYResourceManager.LoadAsset("Prefabs","Cart Item.prefab");
		loadPercent += 0.1f;
        shan = BYResourceManager.LoadAsset("Prefab","shan.prefab") as GameObject;
		uiTip = BYResourceManager.LoadAsset("Prefab","UITip.prefab") as GameObject;

        // Materials are read with as Material, so a missing or mismatched asset leaves the field
        // null here rather than throwing.
        hendPAIadd = BYResourceManager.LoadAsset("Materials","hendPAI-add.mat") as Material;
		hendPAIlan = BYResourceManager.LoadAsset("Materials","hendPAI.mat") as Material;
		hendPAIlv = BYResourceManager.LoadAsset("Materials",   "hendPAIlv.mat") as Material;
		
		black = BYResourceManager.LoadAsset("Materials",    "black_mjall.mat") as Material;
		blacklv = BYResourceManager.LoadAsset("Materials",    "black_mjalllv.mat") as Material;
		alpha = BYResourceManager.LoadAsset("Materials",    "alpha_mjall.mat") as Material;
		alphalv = BYResourceManager.LoadAsset("Materials",    "alpha_mjalllv.mat") as Material;
		alphaTOnull = BYResourceManager.LoadAsset("Materials",    "alphaTOnull.mat") as Material;
		alphaToNulllv = BYResourceManager.LoadAsset("Materials",    "alphaToNulllv.mat") as Material;
		lan = BYResourceManager.LoadAsset("Materials",    "mjalllan.mat") as Material;
		lv = BYResourceManager.LoadAsset("Materials",    "mjalllv.mat") as Material;
		loadPercent += 0.1f;
		
		//   手牌界面  
		handlv = (GameObject)BYResourceManager.LoadAsset("Prefab","player_0_hand.prefab");
		handnan = (GameObject)BYResourceManager.LoadAsset("Prefab","player_0_nanhand.prefab");
		aixin = (GameObject)BYResourceManager.LoadAsset("Prefab","xingxing.prefab");

        man = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nan-1.prefab");
		man2 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nan-2.prefab");
		man3 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nan-3.prefab");
		man4 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nan-4.prefab");
		man5 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nan-5.prefab");

		woman = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nu-1.prefab");
		woman2 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nu-2.prefab");
		woman3 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nu-3.prefab");
		woman4 = (GameObject)BYResourceManager.LoadAsset("Prefabs","play-nu-4.prefab");
        tingHu = (GameObject)BYResourceManager.LoadAsset("Prefab","PaiTing.prefab");
        // These two results are cast to GameObject but stored in Object fields, so the cast only
        // adds a type check.
        jinbi2 = (GameObject)BYResourceManager.LoadAsset("Prefab","jinbi2.prefab");
        xingxing2 = (GameObject)BYResourceManager.LoadAsset("Prefab","xingxing2.prefab");
        loadPercent += 0.1f;
		
		gameSCMJ = (GameObject)BYResourceManager.LoadAsset("Prefab","GameSCMJ2.prefab");
		gameSCMJDD = (GameObject)BYResourceManager.LoadAsset("Prefab","GameSCMJDD.prefab");
		loadPercent = 1f;
		// Keeps this object and the references it holds across scene changes; Unity applies this
		// only to a root GameObject.
		DontDestroyOnLoad(this.gameObject);
		isLoaded = true;
		
		
	}
}
