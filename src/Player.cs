/*
 * Drives one seat's NGUI display and passes its actions on to the Game_Gun kCannon. LoadPlayerInfo
 * fills uid, money, cannon multiple and score from server JSON. The CannonLevel setter lazily
 * finds the seat's "Multiple/player" node, and OnSetActive and the crystal methods depend on that
 * node. The crystal label's "owned/cost" text is the state shared by SetCrystalActive,
 * SetCrystalNum, ExpendCrytals and hasEnoughCrystal. SkillAffect and SkillRecover work as a pair:
 * one applies a skill's effect to the cannon or the multiple, and the other undoes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class Player : MonoBehaviour
{

	public Self self;
	public int playerIndex = 0;
	public string uid { get; set; }
	public int money { get; set; }
	
	public Game_Gun kCannon;
	public UILabel kCannonLevel;
	public UILabel kScore;
	public TweenScale kInfo;

	public Transform vWinMoneys;
	public GameObject kSkillEffect;
	public GameObject kSkillTips;

	/// <summary>
	/// A value of 0 means no level has been set yet. lastCannonLevel keeps the last non-zero level
	/// so SkillRecover can restore it for NPC cannons.
	/// </summary>
	private int cannonLevel = 0;
	private int lastCannonLevel = 1000;

	private GameObject multiple_player;

	void Start()
	{
		
	}

	public int CannonLevel
	{
		get
		{
			return cannonLevel;
		}
		set
		{ 
			// Skipping 0 keeps the first assignment from replacing the default of 1000 with
			// "unset".
			if (cannonLevel != 0)
			{
				lastCannonLevel = cannonLevel;
			}
			cannonLevel = value;
			if (kCannonLevel == null)
			{
				// multiple_player is only assigned here, and only when kCannonLevel is still null.
				// Any method that reads multiple_player needs this branch to have run.
				multiple_player = transform.parent.parent.FindChild("Multiple/player" + playerIndex).gameObject;
				kCannonLevel = multiple_player.GetComponentInChildren<UILabel>();
			}
            kCannonLevel.text = value.ToString();
			kCannon.Multiple = value.ToString();
		}
	}

	private bool energyCannon = false;

	public bool EnergyCannon
	{
		get
		{
			return energyCannon;
		}
		set
		{
			energyCannon = value;
			UpdateCannonType();
		}
	}

	private long score = 0;

	public long Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
			string scs = UIHelper.SetCoinStandard(value.ToString());
			kScore.text = scs;
		}
	}

	//创建玩家
	public void LoadPlayerInfo(JSONObject info)
	{
		this.uid = info["uid"].ToString();
		money = (int)info["money"].n;
		CannonLevel = (int)info["cannon_level"].n;
		// For the local user, the score label is switched to the match UI's hold-coin label before
		// Score is assigned, so the assignment below updates that label.
		if (ZentezaUser.Instance.uid.Equals(uid))
		{
			kScore = FKBY_Singleton<UI_Match>.Instance.label_holdCoin;
		}
		Score = (long)info["score"].n;
		int cannonType = (int)info["cannon_type"].n;
		bool isDummy = info["is_dummy"].b;
		kCannon.SetInfo(isDummy, this.uid, cannonType);

		if (isDummy && PlatformGameDefine.game.GameName == "DNTG_Game")
		{
			// In this game a dummy player gets the cannon that matches its big type and multiple.
			int cannonType0 = GetCannonTypeByMultiple(kCannon.GunTypeBig, CannonLevel);
			kCannon.ChangeGun(cannonType0);
		}
	}

	//根据大炮倍数得到最合适的大炮id
	public static int GetCannonTypeByMultiple(int bigType,float multiple)
	{
		// Multiples fall into bands that give small types 11 to 15. For example, big type 2 with
		// multiple 3000 gives 12, so the result is 2*5+12 = 22.
		int smallType = 0;
		if (multiple < 2001)
            smallType = 11; 
        else if (multiple < 4001)
            smallType = 12; 
        else if (multiple < 6001)
            smallType = 13;
        else if (multiple < 8001)
            smallType = 14;
        else
            smallType = 15;

        return bigType * 5 + smallType;
	}

	//打炮
	public void CannonFire(string bulletId, float angle)
	{
		// 57.29578 is 180/π, which turns radians into degrees. For 0.5 rad (28.6°) the rotation is
		// -28.6°. For 2 rad (114.6°) the rotation is 114.6+180°.
		float loc = angle * 57.29578f;
		float abs = Mathf.Abs(loc);
		if (abs > 90)
		{
			kCannon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, loc)) * Quaternion.Euler(new Vector3(0, 0, 180));
		}
		else
		{
			kCannon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -loc));
		}
		kCannon.FiredBullets(bulletId);
	}

	public void CannonFire(JSONObject bullet)
	{
		kCannon.FiredBulletFromServer(bullet);
	}

	//更新炮的类型
	private void UpdateCannonType()
	{
		// The name is built as "cannon_energy_1" for an energy cannon at level 4 or above. It is
		// only rebuilt when EnergyCannon is set.
		string type = (EnergyCannon ? "cannon_energy_" : "cannon_");
		type += (CannonLevel >= 4 ? "1" : "0");
		kCannon.transform.name = type;
	}

	private bool isShowingRewardTip = false;
	//显示中奖金额
	private int[] winMoneys = new int[3] { 0, 0, 0 };
	public void AddWinMoney(int money)
	{
		var finish = true;
		// The amount goes into the first empty slot. When all three are full, the oldest slot is
		// dropped, so [5,7,9] plus 3 becomes [7,9,3].
		for (int i = 0; i < winMoneys.Length; i++)
		{
			if (winMoneys[i] == 0)
			{
				finish = false;
				winMoneys[i] = money;
				break;
			}
		}
		if (finish)
		{
			winMoneys[0] = winMoneys[1];
			winMoneys[1] = winMoneys[2];
			winMoneys[2] = money;
		}

		var index = 0;
		foreach (var moneyItem in winMoneys)
		{
			var grid = vWinMoneys.FindChild("Pile_" + index).GetComponent<UIGrid>();
			var label = vWinMoneys.FindChild("PileLabel_" + index).GetComponent<UILabel>();
			if (moneyItem > 0)
			{
				var moneyStr = string.Empty + moneyItem;
				grid.transform.localScale = Vector3.one;
				// The pile width comes from the leading digit, so 350 gives 3 items per line.
				grid.maxPerLine = int.Parse(moneyStr.Substring(0, 1));
				grid.repositionNow = true;
				label.text = moneyStr;
			}
			else
			{
				grid.transform.localScale = Vector3.zero;
				label.text = string.Empty;
			}
			
			index++;
		}
	}

	/// <summary>
	/// 显示头像点击的信息
	/// </summary>
	public void SetOtherInfo(JSONObject info)
	{
		string uid = info["uid"].ToString();
		string level = info["level"].ToString();
		int avatarNo = (int)info["avatar_no"].n;
		string vipLevel = info["vip_level"].ToString();
		string money = info["score"].ToString();
		string nickName = info["nickname"].ToString().Replace("\"", string.Empty);
		Transform trans = kInfo.transform;

		// The info panel tweens toward the player's own scale.
		kInfo.to = transform.localScale;
		trans.FindChild("id").GetComponent<UILabel>().text = uid;
		trans.FindChild("lv").GetComponent<UILabel>().text = level;
		trans.FindChild("vip").GetComponent<UILabel>().text = "VIP" + vipLevel;
		trans.FindChild("coin").GetComponent<UILabel>().text = UIHelper.SetCoinStandard(money);
		trans.FindChild("name").GetComponent<UILabel>().text = nickName;
		UISprite icon = trans.FindChild("icon").GetComponent<UISprite>();

		// Avatar numbers are clamped to 1..16 so a matching avatar_ sprite name is formed.
		if (avatarNo < 1)
		{
			avatarNo = 1;
		}
		else if (avatarNo > 16)
		{
			avatarNo = 16;
		}
		icon.spriteName = "avatar_" + avatarNo;
		icon.width = 120;
		icon.height = 120;
		icon.transform.localScale = Vector3.one * 0.8f;

		UIEventListener.Get(gameObject).onClick = ButtonInfoHandle;
		EventDelegate.Add(kInfo.onFinished, OnFinished);
	}

	public void SetSkillEffect(bool state)
	{
		kSkillEffect.SetActive(state);
	}


	private void ButtonInfoHandle(GameObject go)
	{
		kInfo.gameObject.SetActive(true);
		kInfo.PlayForward();
	}

	private void OnFinished()
	{
		// The panel is hidden only when the tween ends at zero scale, which is the shrinking
		// direction.
		if (kInfo.transform.localScale == Vector3.zero)
		{
			kInfo.gameObject.SetActive(false);
		}
	}

	//设置状态
	public void SetCrazyEnergy(float percent)
	{
		kCannon.changeCrazyEnergy(percent);
	}

	//开始狂暴
	public void StartCrazy(string crazyid, float duration)
	{
		// A cannon that is already in crazy mode ignores a second start.
		if (kCannon.isCrazy)
		{
			return;
		}

		kCannon.isCrazy = true;
		kCannon.Crazyid = crazyid;
		kCannon.startCarzy(duration);
	}
	
	//重置
	public void ReSet()
	{
		name = "player";
        kCannon.self = null;
		// The reset cannon type is the first colon-separated entry of Global.gunArray, so "3:..."
		// gives 3.
		int cannon_type = int.Parse(Global.gunArray.Split(':')[0]);
        kCannon.ChangeGun(cannon_type);
        kCannon.Guns[cannon_type].crazy_energy = 0;
        kCannon.crazyAni.fillAmount = 0f;
        // Because cannonLevel is non-zero here, the old level moves into lastCannonLevel.
        CannonLevel = self.min_bullet_multiple_;
		kSkillEffect.SetActive(false);
		kSkillTips.SetActive(false);
        kCannon.isCrazy = false;
        AudioSource cannonAudio = kCannon.GetComponent<AudioSource>();
        if (cannonAudio != null)
        {
            cannonAudio.clip = null;
        }
	}

	public bool skillAttacked = false;

	private Coroutine tipsRoutine;

	//游戏状态控制
	public void OnSetActive(bool value)
	{
		gameObject.SetActive(value);
		multiple_player.SetActive(value);
	}

	//显示水晶
	public void SetCrystalActive(bool value,Game_Gun.Gun gun)
	{
		GameObject obj = multiple_player.transform.FindChild("crystals").gameObject;
		obj.SetActive(value);
		if (!value)
		{
			return;
		}
		obj.GetComponent<UISprite>().spriteName = "crystal_box" + gun.index;
		multiple_player.transform.FindChild("crystals/sp_crytals").GetComponent<UISprite>().spriteName = "crytal" +  gun.index;
		UILabel crytalNum = multiple_player.transform.FindChild("crystals/lb_crystals").GetComponent<UILabel>();
		// Only indices 5 to 9 get their own text colour. Any other index keeps the current colour.
		if (gun.index == 5)
		{
			crytalNum.color = UIHelper.hexToColor("ff9f37");
		}
		else if (gun.index == 6)
		{
			crytalNum.color = UIHelper.hexToColor("9ee9ff");
		}
		else if (gun.index == 7)
		{
			crytalNum.color = UIHelper.hexToColor("32fea9");
		}
		else if (gun.index == 8)
		{
			crytalNum.color = UIHelper.hexToColor("d98fff");
		}
		else if (gun.index == 9)
		{
			crytalNum.color = UIHelper.hexToColor("ff8ed3");
		}
		// The cost shown depends on unit money: "1" shows "/10" and "10" shows "/1". Any other
		// value leaves the text unchanged.
		string mUnitMoney = self.mFishing.mUnitMoney.ToString();
		if (mUnitMoney.Equals("1"))
		{
			crytalNum.text = gun.crytalNum + "/10";
		}else if (mUnitMoney.Equals("10"))
		{
			crytalNum.text = gun.crytalNum + "/1";
		}
		
	}

	/// <summary>
	/// 设置水晶
	/// </summary>
	public void SetCrystalNum(int num)
	{
		UILabel crytalNum = multiple_player.transform.FindChild("crystals/lb_crystals").GetComponent<UILabel>();
		var str = crytalNum.text.Split('/');
		// The cost is parsed back from the label, so SetCrystalActive must have written
		// "owned/cost" first.
		var total = int.Parse(str[1]);
		crytalNum.text = num + "/" + total;
		kCannon.gun.crytalNum = num;
	}

	/// <summary>
	/// 前台 发射水晶 消耗
	/// </summary>
	public void ExpendCrytals(Game_Gun.Gun gun,Game_Gun gameGun)
	{
		UILabel crytalNum = multiple_player.transform.FindChild("crystals/lb_crystals").GetComponent<UILabel>();
		var str = crytalNum.text.Split('/');
		var total = int.Parse(str[1]);
		// The shortage panel appears only when the gun has a self and the count would fall below
		// the cost. The subtraction is applied in either case.
		if (gameGun.self != null && gun.crytalNum - total < 0)
		{
			self.ShowPanelCrytallack();
		}
		crytalNum.text = (gun.crytalNum -= total) + "/" + total;
	}

	/// <summary>
	/// 发射 水晶是否充足
	/// </summary>
	public bool hasEnoughCrystal()
	{
		UILabel crytalNum = multiple_player.transform.FindChild("crystals/lb_crystals").GetComponent<UILabel>();
		var str = crytalNum.text.Split('/');
		int owenNum = int.Parse(str[0]);
		int total = int.Parse(str[1]);
		// Returns true when the owned count is at least the cost, so "12/10" is true and "9/10" is
		// false.
		return owenNum - total < 0 ? false : true;
	}

	/// <summary>
	/// 宿主被 技能效果影响
	/// </summary>
	public void SkillAffect(int skillId, float time)
	{
		if(skillId < 0)
		{
			return;
		}
		// A crazy cannon ignores every skill effect, including the countdown tip.
		if (kCannon.isCrazy)
		{
			return;
		}
		this.skillAttacked = true;
		switch (skillId)
		{
			case (int)Global.SkillType.STOP_FISH:

                break;
			case (int)Global.SkillType.THUNDER:

                break;
			case (int)Global.SkillType.FORBID_FIRE:
                kCannon.IsPauseFire = true;
				break;
			case (int)Global.SkillType.FREE_SPEED:
                // The local user asks the server to switch to the minimum multiple. An NPC cannon
                // is changed locally instead.
                if (ZentezaUser.Instance.uid.Equals(uid))
                {
                    int cannonId = GetCannonTypeByMultiple(kCannon.GunTypeBig, self.min_bullet_multiple_);
                    self.mFishing.SendSwitchCannon(cannonId, self.min_bullet_multiple_);
                }
                else if (kCannon.Npc)
                {
                    CannonLevel = self.min_bullet_multiple_;
                    int cannonId = GetCannonTypeByMultiple(kCannon.GunTypeBig, CannonLevel);
                    kCannon.ChangeGun(cannonId);
                }
                break;
			case (int)Global.SkillType.EXCEED_50_SPEED:
                // The original fire interval is doubled and the bullet speed is halved.
                float intervalTime = kCannon.gun.originalIntervalTime * 2;
                float speed = kCannon.gun.originalSpeed * 0.5f;
                kCannon.ChangeSpeed(intervalTime, speed);
                break;
		}

		if (time > 0)
		{
			// A new skill restarts the countdown and cancels the running one.
			if (tipsRoutine != null)
				StopCoroutine(tipsRoutine);
			tipsRoutine = StartCoroutine(TimeTips(skillId, time));
		}
	}

	private IEnumerator TimeTips(int skillId, float time)
	{
		if (time <= 0 || kSkillTips == null)
		{
			yield break;
		}
		kSkillTips.SetActive(true);
		var timeTip = kSkillTips.transform.FindChild("Sprite_time").GetComponent<UISprite>();
		var skillTip = kSkillTips.transform.FindChild("Sprite_skill").GetComponent<UISprite>();
		skillTip.spriteName = "skill_" + skillId;
		while (time > 0)
		{
			// The sprite shows the whole seconds left. For skill 3 with 2.5 s, the names are
			// "skill_3_2", "skill_3_1" and then "skill_3_0".
			timeTip.spriteName = "skill_" + skillId + "_" + (int)time;
			yield return new WaitForSeconds(1);
			time--;
		}
		kSkillTips.SetActive(false);
	}

	//技能效果结束
	public void SkillRecover(int skillId, JSONObject info = null)
	{
		if (skillId < 0)
		{
			return;
		}
		// Unlike SkillAffect, recovery also runs while the cannon is in crazy mode.
		skillAttacked = false;
		switch (skillId)
		{
			case (int)Global.SkillType.STOP_FISH:
                break;
			case (int)Global.SkillType.THUNDER:
                break;
			case (int)Global.SkillType.FORBID_FIRE:
                kCannon.IsPauseFire = false;
				break;
			case (int)Global.SkillType.FREE_SPEED:
                if (uid.Equals(ZentezaUser.Instance.uid))
                {
                    int cannonId = GetCannonTypeByMultiple(kCannon.GunTypeBig,self.last_bullet_mulriple_);
                    self.mFishing.SendSwitchCannon(cannonId, self.last_bullet_mulriple_);
                }
                else if (kCannon.Npc)
                {
                    // The id is computed from lastCannonLevel before the setter runs, because the
                    // setter moves the current level into lastCannonLevel.
                    int cannonId = GetCannonTypeByMultiple(kCannon.GunTypeBig, lastCannonLevel);
                    CannonLevel = lastCannonLevel;
                    kCannon.ChangeGun(cannonId);
                }
                break;
			case (int)Global.SkillType.EXCEED_50_SPEED:
                this.kCannon.SpeedRecover();
                break;
		}
	}

	public void ShowRewardTip(int num)
	{
		Transform dsRewardTip = transform.FindChild("dsRewardTip");
		if (dsRewardTip == null)
		{
			Debug.LogError("dsRewardTip is null !");
			return;
		}
		// A second tip is refused while one is showing. The timer callback clears the flag after
		// 2.5 s.
		if (isShowingRewardTip)
		{
			Debug.LogWarning("dsRewardTip is showing !");
			return;
		}
		isShowingRewardTip = true;
		dsRewardTip.gameObject.SetActive(true);
		TweenPosition tp = dsRewardTip.GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.PlayForward();
		//音效
		AudioHelper.getInstance().PlayEffectSound("ui_winning1", true, 1);
		UILabel winNum = dsRewardTip.FindChild("UIchuc/jlui/group2/pPlane5/New Text").GetComponent<UILabel>();
		winNum.text = num.ToString();

		TimerController.Instance.AddNormalTimer("hiderewardtip", 2.5f, delegate (object[] args)
		{
			dsRewardTip.gameObject.SetActive(false);
			isShowingRewardTip = false;
		});
	}
}
