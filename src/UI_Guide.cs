/*
 * Runs a scripted tutorial overlay. A character with a dialog box, a highlight panel, a pointing
 * finger and several hint objects are shown or hidden as the guide moves through TouchType states.
 * Input arrives through MaskClik, PanelClick, SightButtonClik, ButtonOnPressHandle and the two
 * intro buttons. Each handler reads touchtype to decide what to do, usually hides the overlay, and
 * schedules the next step by name with Invoke after a delay. The step methods reactivate the
 * overlay, set the new touchtype, position highlights and show a line from the static DialogList.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UI_Guide : MonoBehaviour
{
	private void Start()
	{
		// DialogList is static, so it is built only while null. Later instances reuse it and skip
		// Add calls that would throw on duplicate keys.
		if (UI_Guide.DialogList == null)
		{
			UI_Guide.DialogList = new Dictionary<string, string>();
			// Entries use NGUI colour tags: [RRGGBB] starts a colour and [-] ends it. ShowDialog
			// looks lines up by these keys.
			UI_Guide.DialogList.Add("welcome", "[000000]欢迎来到[F07200]《超级疯狂捕鱼》[-]请问你是？[-]");
			UI_Guide.DialogList.Add("begin", "[000000]我们先练习一下吧[-]");
			UI_Guide.DialogList.Add("shoot", "[000000]瞄准小鱼开炮，尝试捕获它们吧[-]");
			UI_Guide.DialogList.Add("getcoin", "[000000]成功了！捕鱼赚到的金币会积攒在这里！[-]");
			UI_Guide.DialogList.Add("huangjinyu", "[000000]击打黄金鱼类可以累加怒气哦！[-]");
			UI_Guide.DialogList.Add("jiasu", "[000000]点击开启加速哦[-]");
			UI_Guide.DialogList.Add("7", "[000000]开启连射可以自动攻击[-]");
			UI_Guide.DialogList.Add("8", "[000000]点击可以在大鱼间切换[-]");
			UI_Guide.DialogList.Add("9", "[000000]点击可以在鱼王间切换[-]");
			UI_Guide.DialogList.Add("gun", "[000000]点击炮台可以切换其它炮台[-]");
			UI_Guide.DialogList.Add("touchgun", "[000000]尝试一下火炮的威力[-]");
			UI_Guide.DialogList.Add("touchfiregun", "[000000]点击屏幕试一下捕鱼[-]");
			UI_Guide.DialogList.Add("touchadd", "[000000]点击按钮可微调，长按可以拖动调整[-]");
			UI_Guide.DialogList.Add("yuwang", "[000000]捕获鱼王可以将全屏同类型的鱼都一网打尽[-]");
		}
		this.ShowDialog("welcome");
	}

	public void ButtonOnPressHandle(GameObject go, bool state)
	{
		// This is registered as the guide_add texture's press handler in Start_TouchAdd. It acts
		// only in the TouchAdd state and ignores the press state argument.
		UI_Guide.TouchType touchtype = this.touchtype;
		if (touchtype == UI_Guide.TouchType.TouchAdd)
		{
			this.touchtype = UI_Guide.TouchType.Normal;
			// Forwards a press to the Self singleton's add button, ends the TouchAdd step, and
			// schedules Guide_yuwang four seconds later.
			FKBY_Singleton<Self>.Instance.ButtonOnPressHandle(FKBY_Singleton<Self>.Instance.button_add, true);
			NGUITools.SetActive(base.gameObject, false);
			NGUITools.SetActive(this.sprite_finger, false);
			this.SpawnFish(0x16);
			base.Invoke("Guide_yuwang", 4f);
		}
	}

	public void MaskClik()
	{
		UI_Guide.TouchType touchtype = this.touchtype;
		// This is a nested switch. The outer switch handles the first five states, and its default
		// passes the rest to the inner switch. States with no case, such as TouchLianShe,
		// TouchDayu, TouchYuWang, TouchScreen and GuideComplete, do nothing on a mask click.
		switch (touchtype)
		{
		case UI_Guide.TouchType.Normal:
			break;
		case UI_Guide.TouchType.TouchSelect:
			// Global.mScene is set before the Game scene is loaded, ending the selection step.
			Global.mScene = 1;
			Utils.LoadLevelGameGUI("Game");
			break;
		case UI_Guide.TouchType.TouchShoot:
			break;
		case UI_Guide.TouchType.TouchCoin:
			break;
		case UI_Guide.TouchType.TouchHuangJinYu:
			break;
		default:
			switch (touchtype)
			{
			case UI_Guide.TouchType.TouchJiaSu:
				NGUITools.SetActive(base.gameObject, false);
				// Hides the overlay, releases the speed skill for the player, and starts Guide_Gun
				// after five seconds.
				FKBY_Singleton<Self>.Instance.ReleaseSpeedSkill();
				base.Invoke("Guide_Gun", 5f);
				break;
			case UI_Guide.TouchType.TouchGun:
				// Moves to TouchFireGun immediately, so the next mask click runs the fire-gun
				// branch instead of repeating this one.
				this.touchtype = UI_Guide.TouchType.TouchFireGun;
				FKBY_Singleton<Self>.Instance.panel_weapon.SetActive(true);
				NGUITools.SetActive(this.guide_battery, false);
				NGUITools.SetActive(this.guide_gun, true);
				NGUITools.SetActive(this.panel_yuan, false);
				this.sprite_finger.transform.localPosition = new Vector3(-390f, -145f, -6f);
				this.currentDialog = "touchgun";
				this.ShowDialog(this.currentDialog);
				this.StartAnimation(true);
				break;
			// touchtype stays TouchFireGun here. PanelClick in this state is what fires the gun
			// and moves on to Start_TouchAdd.
			case UI_Guide.TouchType.TouchFireGun:
				AudioHelper.getInstance().PlayAudio(base.gameObject, "changeWeapon", false, true, true, 1f, true);
				NGUITools.SetActive(this.guide_gun, false);
				NGUITools.SetActive(this.sprite_finger, false);
				this.currentDialog = "touchfiregun";
				this.ShowDialog(this.currentDialog);
				this.StartAnimation(true);
				break;
			case UI_Guide.TouchType.TouchAdd:
				this.touchtype = UI_Guide.TouchType.Normal;
				FKBY_Singleton<UI_Match>.Instance.addCoinOnce();
				NGUITools.SetActive(base.gameObject, false);
				NGUITools.SetActive(this.sprite_finger, false);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Anchors the highlight texture to button2 with offsets -13, -10, 13, 10, so it frames the
	/// button slightly larger than the button. The dialog text is left unchanged.
	/// </summary>
	private void Guide_lianji()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchLianShe;
		this.panel_yuan.GetComponentInChildren<UITexture>().SetAnchor(this.button2, -13, -10, 13, 10);
		this.StartAnimation(true);
	}

	/// <summary>
	/// Same framing as Guide_lianji, but around button3 in the TouchDayu state.
	/// </summary>
	private void Guide_dayu()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchDayu;
		this.panel_yuan.GetComponentInChildren<UITexture>().SetAnchor(this.button3, -13, -10, 13, 10);
		this.StartAnimation(true);
	}

	/// <summary>
	/// Frames button4, sets attackYuWang and shows the character on the left. A sight click in
	/// TouchYuWang fires the last shot and completes the guide.
	/// </summary>
	private void Guide_yuwang()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchYuWang;
		this.panel_yuan.GetComponentInChildren<UITexture>().SetAnchor(this.button4, -13, -10, 13, 10);
		NGUITools.SetActive(this.guide_add, false);
		this.attackYuWang = true;
		this.currentDialog = "yuwang";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(false);
	}

	private void Guide_Gun()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchGun;
		NGUITools.SetActive(this.arrow, false);
		NGUITools.SetActive(this.panel_yuan, false);
		NGUITools.SetActive(this.guide_battery, true);
		NGUITools.SetActive(this.sprite_finger, true);
		// The finger is placed by hard-coded local position for each step. These values assume the
		// overlay's layout.
		this.sprite_finger.transform.localPosition = new Vector3(-326f, -248f, -6f);
		this.currentDialog = "gun";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(true);
	}

	private void Guide_ShowHuangJinYuTips()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchHuangJinYu;
		this.attackHuangJinYu = true;
		NGUITools.SetActive(this.arrow, true);
		NGUITools.SetActive(this.panel_yuan, true);
		NGUITools.SetActive(this.guide_coin, false);
		FKBY_Singleton<UI_Match>.Instance.ShowAssistPanel(true);
		this.panel_yuan.transform.localPosition = new Vector3(450f, 135f, -5f);
		this.currentDialog = "huangjinyu";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(false);
	}

	private void Guide_TouchJiaSu()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchJiaSu;
		NGUITools.SetActive(this.arrow, true);
		NGUITools.SetActive(this.panel_yuan, true);
		NGUITools.SetActive(this.guide_coin, false);
		NGUITools.SetActive(this.sight, false);
		NGUITools.SetActive(this.sprite_finger, false);
		FKBY_Singleton<UI_Match>.Instance.ShowAssistPanel(true);
		this.panel_yuan.transform.localPosition = new Vector3(450f, 135f, -5f);
		this.currentDialog = "jiasu";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(false);
	}

	private void Guide_GetCoin()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.touchtype = UI_Guide.TouchType.TouchCoin;
		// Marks the aiming step as finished in a static flag that can be read without an instance.
		UI_Guide.sight_complete = true;
		NGUITools.SetActive(this.sight, false);
		NGUITools.SetActive(this.sprite_finger, false);
		this.currentDialog = "getcoin";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(true);
		NGUITools.SetActive(this.guide_coin, true);
	}

	private void Guide_Complete()
	{
		// Only sets the global flag. SightButtonClik has already hidden the overlay, and it
		// invokes this ten seconds after the final shot.
		Global.CompleteGuide = true;
	}

	private void SpawnFish(int id)
	{
	}

	private void Start_Shoot()
	{
		this.currentDialog = "shoot";
		this.ShowDialog(this.currentDialog);
		this.startShoot = true;
	}

	private void Start_TouchAdd()
	{
		this.touchtype = UI_Guide.TouchType.TouchAdd;
		NGUITools.SetActive(base.gameObject, true);
		NGUITools.SetActive(this.guide_add, true);
		NGUITools.SetActive(this.sprite_finger, true);
		this.sprite_finger.transform.localPosition = new Vector3(-230f, -250f, -6f);
		this.currentDialog = "touchadd";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(true);
		// Assigning onPress replaces any handler set earlier on that object.
		UIEventListener.Get(this.guide_add.GetComponentInChildren<UITexture>().gameObject).onPress = new UIEventListener.BoolDelegate(this.ButtonOnPressHandle);
	}

	private void SpawnHuangJinYu()
	{
		this.SpawnFish(0x11);
	}

	public void PanelClick(GameObject go)
	{
		UI_Guide.TouchType touchtype = this.touchtype;
		// Acts as a switch on touchtype: TouchCoin, TouchFireGun, TouchScreen and GuideComplete
		// each have a branch, and other states ignore panel clicks.
		if (touchtype != UI_Guide.TouchType.TouchCoin)
		{
			if (touchtype != UI_Guide.TouchType.TouchFireGun)
			{
				if (touchtype != UI_Guide.TouchType.TouchScreen)
				{
					if (touchtype == UI_Guide.TouchType.GuideComplete)
					{
						this.touchtype = UI_Guide.TouchType.Normal;
						NGUITools.SetActive(base.gameObject, false);
						NGUITools.SetActive(this.sprite_finger, false);
					}
				}
				else
				{
					this.touchtype = UI_Guide.TouchType.TouchAdd;
				}
			}
			else
			{
				NGUITools.SetActive(this.guide_add, true);
				NGUITools.SetActive(this.sprite_finger, true);
				NGUITools.SetActive(base.gameObject, false);
				// Fires with id "-1", hides the overlay, and starts Start_TouchAdd after five
				// seconds. guide_add and the finger are activated while their overlay is hidden.
				FKBY_Singleton<Game_Gun>.Instance.FiredBullets("-1");
				base.Invoke("Start_TouchAdd", 5f);
			}
		}
		else
		{
			NGUITools.SetActive(base.gameObject, false);
			// Both delays are timed from this click: the golden fish spawns at 5 s and its tip
			// appears at 8 s.
			base.Invoke("SpawnHuangJinYu", 5f);
			base.Invoke("Guide_ShowHuangJinYuTips", 8f);
		}
	}

	public void SightButtonClik(GameObject go)
	{
		if (this.touchtype == UI_Guide.TouchType.TouchShoot)
		{
			// Time.timeScale is restored before Invoke, because Invoke delays run in scaled time.
			FKBY_Singleton<Game_Gun>.Instance.FiredBullets("-999", this.TargetFish);
			NGUITools.SetActive(base.gameObject, false);
			Time.timeScale = 1f;
			base.Invoke("Guide_GetCoin", 3f);
		}
		else if (this.touchtype == UI_Guide.TouchType.TouchHuangJinYu)
		{
			FKBY_Singleton<Game_Gun>.Instance.FiredBullets("-999", this.TargetFish);
			NGUITools.SetActive(base.gameObject, false);
			Time.timeScale = 1f;
			base.Invoke("Guide_TouchJiaSu", 3f);
		}
		else if (this.touchtype == UI_Guide.TouchType.TouchYuWang)
		{
			FKBY_Singleton<Game_Gun>.Instance.FiredBullets("-999", this.TargetFish);
			NGUITools.SetActive(base.gameObject, false);
			Time.timeScale = 1f;
			// The final shot triggers the fish's animation after 0.6 s and completes the guide
			// after 10 s.
			base.Invoke("TargetShooted", 0.6f);
			base.Invoke("Guide_Complete", 10f);
		}
	}

	private void TargetShooted()
	{
		// Unity's null check also skips a fish that was destroyed during the 0.6 s delay.
		if (this.TargetFish != null)
		{
			this.TargetFish.AniControl(true);
		}
	}

	public void AceButtonClick(GameObject go)
	{
		NGUITools.SetActive(base.gameObject, false);
		// The aceButton choice hides the overlay and clears the new-player flag.
		Global.NewGuide = false;
	}

	public void RawRecruitsButtonClick(GameObject go)
	{
		// The rawRecruitsButton choice moves the dialog up, hides both choice buttons, and enters
		// TouchSelect, where a mask click loads the game scene.
		this.dialogBg.transform.localPosition = new Vector3(0f, 130f, -9f);
		NGUITools.SetActive(this.aceButton, false);
		NGUITools.SetActive(this.rawRecruitsButton, false);
		NGUITools.SetActive(this.panel_yuan, true);
		NGUITools.SetActive(this.sprite_finger, true);
		this.touchtype = UI_Guide.TouchType.TouchSelect;
		this.currentDialog = "begin";
		this.ShowDialog(this.currentDialog);
		this.StartAnimation(true);
	}

	private void ShowDialog(string textIndex)
	{
		// A key not added in Start throws here. dialog must carry a UILabel.
		this.dialog.GetComponent<UILabel>().text = UI_Guide.DialogList[textIndex];
	}

	/// <summary>
	/// true places the character at girlPosRight unflipped with the text shifted left. false
	/// mirrors everything to girlPosLeft.
	/// </summary>
	public void StartAnimation(bool direction = true)
	{
		if (direction)
		{
			this.girl.transform.position = UI_Guide.girlPosRight;
			this.girl.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
			this.dialog.transform.localPosition = new Vector3(-20f, 0f, 0f);
			if (this.dialogBg.GetComponent<UISprite>())
			{
				this.dialogBg.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
			}
		}
		else
		{
			this.girl.transform.position = UI_Guide.girlPosLeft;
			this.girl.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
			this.dialog.transform.localPosition = new Vector3(20f, 0f, 0f);
			if (this.dialogBg.GetComponent<UISprite>())
			{
				this.dialogBg.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
			}
		}
		// Pushes the character 0.2 further from the centre, overriding the position set above: 1.1
		// becomes 1.3 and -1.1 becomes -1.3.
		Vector3 vector3 = (direction ? UI_Guide.girlPosRight : UI_Guide.girlPosLeft);
		if (vector3.x > 0f)
		{
			vector3 = new Vector3(vector3.x + 0.2f, vector3.y, vector3.z);
		}
		else
		{
			vector3 = new Vector3(vector3.x - 0.2f, vector3.y, vector3.z);
		}
		this.girl.transform.position = vector3;
	}

	public void MoveComplete()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Static fields belong to the class, not the component, and keep their values after this
	/// object is destroyed.
	/// </summary>
	public static bool sight_complete;

	public GameObject dialogBg;

	public GameObject dialog;

	public GameObject aceButton;

	public GameObject rawRecruitsButton;

	public GameObject girl;

	public Camera uiCamera;

	public Camera worldCamera;

	public GameObject sight;

	public GameObject sprite_finger;

	private bool attackHuangJinYu;

	private bool startShoot;

	private bool attackYuWang;

	/// <summary>
	/// touchtype starts as Normal, the first enum value, until a step sets it.
	/// </summary>
	private UI_Guide.TouchType touchtype;

	private string currentDialog = "welcome";

	public GameObject arrow;

	public GameObject panel_yuan;

	public GameObject guide_coin;

	public GameObject guide_battery;

	public GameObject guide_gun;

	public GameObject guide_add;

	public GameObject button2;

	public GameObject button3;

	public GameObject button4;

	public Game_Fish TargetFish;

	public static string Guide_tag = "GUIDE_TAG";

	public static Dictionary<string, string> DialogList = null;

	public static int index = 0;

	/// <summary>
	/// These are world positions, assigned to transform.position rather than localPosition.
	/// </summary>
	private static Vector3 girlPosRight = new Vector3(1.1f, -1f, -20f);

	private static Vector3 girlPosLeft = new Vector3(-1.1f, -1f, -20f);

	public static UI_Select uiSelect = null;

	public enum TouchType
	{
		Normal,
		TouchSelect,
		TouchShoot,
		TouchCoin,
		TouchHuangJinYu,
		TouchJiaSu,
		TouchLianShe,
		TouchDayu,
		TouchYuWang,
		TouchGun,
		TouchFireGun,
		TouchScreen,
		TouchAdd,
		GuideComplete
	}
}
