/*
 * Plays the mahjong table's voice lines and sound effects by handing a file path, a volume and a
 * carrier GameObject to the shared AudioHelperSCMJ helper. Awake publishes the component as the
 * static instance. Start builds a ring of 20 child objects, plus dedicated children for the
 * countdown, roll and celebration sounds, so methods that use those objects need Start to have run
 * first. Voice methods choose a folder and prefix from GlobalSCMJ.ChuanLanguage and the seat's sex
 * flag, then append a random variant index bounded by a count from musicPeopleCSV. Sounds that
 * must be stopped later get their own object; most one-off sounds rotate through the pool.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏里的音乐与特效
/// </summary>
public class mainGameMusic : MonoBehaviour {
	/// <summary>
	/// Size of the pool ring; GetSoundObj hands out sounds[0] through sounds[19] and then starts
	/// again at sounds[0].
	/// </summary>
	private const int soundNum = 20;
	/// <summary>
	/// Index of the next pool slot to hand out. Because it is static it outlives this component,
	/// but GetSoundObj wraps it before use, so a stale value still stays in range.
	/// </summary>
	private static int count = 0;

	/// <summary>
	/// Lookup of how many recorded variants exist per key. get2 bounds the pt-folder branches and
	/// get bounds the other folders; it is created in Start, so voice methods called before Start
	/// would dereference null.
	/// </summary>
	private musicPeopleCSV musicPeopleNumber;					// 人物语音数量工具
	/// <summary>
	/// Set in Awake, which runs before Start, so callers can reach the instance before the pool and
	/// the dedicated objects exist.
	/// </summary>
	public static mainGameMusic instance;						// 实例化
	/// <summary>
	/// Ring of carrier objects, one per concurrently playing one-off sound, each a child named
	/// soundN.
	/// </summary>
	private GameObject[] sounds;								// 语音对象池
	/// <summary>
	/// Dedicated carrier for the countdown, so Stopcountdown can find its AudioSource without
	/// touching pooled sounds.
	/// </summary>
	private GameObject countDown;								// 倒计时对象
	/// <summary>
	/// Dedicated carrier for the roll sound, stopped by stoproll.
	/// </summary>
	private GameObject rollobj;									// 开奖对象
	/// <summary>
	/// Dedicated carrier for the celebration sounds, stopped by stopwin.
	/// </summary>
	private GameObject winobj;									// 庆祝对象

	/// <summary>
	/// Number of touch clicks played so far by the running TouchDo coroutine.
	/// </summary>
	private int touchNum;                                       // 触摸音播放次数

	/// <summary>
	/// Passed as the volume argument. It is used for most effects and for the non-pt voice
	/// branches; volume2 and volume3 serve the remaining effects.
	/// </summary>
	private float volume1 = 0.5f;								// 大音量
	private float volume2 = 0.7f;								// 中音量
	private float volume3 = 0.3f;								// 小音量

	// 初始化音源
	void Start () {
		// Built here rather than in Awake, which is why every voice method depends on Start having
		// run.
		musicPeopleNumber = new musicPeopleCSV ();

		// 音频池初始化
		sounds = new GameObject[ soundNum ];
		// Parenting each pooled object to this one ties its lifetime and position to this
		// component's object.
		for (int i = 0; i < soundNum; i++) {
			sounds[i] = new GameObject("sound" + i);
			sounds[i].transform.parent = gameObject.transform;
		}

		// 倒计时对象
		countDown = new GameObject ("countdown");
		countDown.transform.parent = gameObject.transform;

		// 开奖声音
		rollobj = new GameObject ("roll");
		rollobj.transform.parent = gameObject.transform;

		// 庆祝声音
		winobj = new GameObject ("winobj");
		winobj.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// Runs before Start, so instance is available to other scripts' Start methods even though the
	/// pool is filled later.
	/// </summary>
	void Awake () {
		instance = this;
	}

	/// <summary>
	/// 获取音源对象
	/// </summary>
	/// <returns>音源对象.</returns>
	private GameObject GetSoundObj() {

		// Wraps before indexing. Example: count 19 gives sounds[19] and leaves count at 20. On the
		// next call 21 > 20, so count resets and sounds[0] is returned with count 1. A slot is
		// reused after 20 calls whether or not its last sound has ended.
		if (count + 1 > soundNum) {
			count = 0;
			return sounds[count++];
		} else {
			return sounds[count++];
		}
	}

	#region 麻将出牌语音
	/// <summary>
	/// 麻将出牌语音
	/// </summary>
	/// <param name="chair">座位</param>
	/// <param name="PAI">牌数</param>
	public void outPAIMusic(int chair, int PAI) {
		string tempStr = null;
		// The converted card value serves twice, as the number in the file name and, as a decimal
		// string, as the key for the variant count.
		int tpai = ListUtils.GetOldCard (PAI);
		// False selects the pt folders, get2 counts and full volume 1f. True selects the boy/girl
		// folders, get counts and volume1.
		if (!GlobalSCMJ.ChuanLanguage) {
			// A true sex flag picks the male folder and prefix; otherwise the female files are
			// used.
			if (BoardControl.players [chair].sex) {
				// Int Random.Range excludes its upper bound. If tpai is 11 and get2("11") returns
				// 3, the index is 0, 1 or 2, e.g. "boypt/pt_boy11_2.ogg".
				tempStr = string.Format ("boypt/pt_boy{0}_{1}.ogg", tpai, Random.Range (0, this.musicPeopleNumber.get2 (tpai.ToString ())));
			} else {
				tempStr = string.Format ("girlpt/pt_{0}_{1}.ogg", tpai, Random.Range (0, this.musicPeopleNumber.get2 (tpai.ToString ())));
			}
			// The pooled carrier is fetched per call, so several discards in quick succession play
			// on different objects.
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boy{0}_{1}.ogg", tpai, Random.Range (0, this.musicPeopleNumber.get (tpai.ToString ())));
			} else {
				tempStr = string.Format ("girl/{0}_{1}.ogg", tpai, Random.Range (0, this.musicPeopleNumber.get (tpai.ToString ())));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}
#endregion

#region 碰
	/// <summary>
	/// 碰牌音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void pengMusic(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				// The same pattern holds for every action voice: a random index below the count
				// stored under a fixed key such as "PENG" is appended to the prefix.
				tempStr = string.Format ("boypt/pt_boypeng{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("PENG")));
			} else {
				tempStr = string.Format ("girlpt/pt_peng{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("PENG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boypeng{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("PENG")));
			} else {
				tempStr = string.Format ("girl/peng{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("PENG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}

	/// <summary>
	/// 碰牌转杠音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void pengtogangMusic(int chair) {
		// Uses the same ZIGANG key and gang files as gangMusic, so the two calls sound alike; only
		// the call site tells them apart.
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boypt/pt_boygang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ZIGANG")));
			} else {
				tempStr = string.Format ("girlpt/pt_gang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ZIGANG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boygang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ZIGANG")));
			} else {
				tempStr = string.Format ("girl/gang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ZIGANG")));
			}
			// The non-pt gang lines play at a fixed 0.4f instead of volume1.
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 0.4f, true, true);
		}
	}
#endregion

#region 杠
	/// <summary>
	/// 杠音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void gangMusic(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boypt/pt_boygang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ZIGANG")));
			} else {
				tempStr = string.Format ("girlpt/pt_gang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ZIGANG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boygang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ZIGANG")));
			} else {
				tempStr = string.Format ("girl/gang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ZIGANG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 0.4f, true, true);
		}
	}

	/// <summary>
	/// 暗杠音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void agangMusic(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				// Concealed kong has its own key, ANGANG, and its own agang files in both folder
				// sets.
				tempStr = string.Format ("boypt/pt_boyagang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ANGANG")));
			} else {
				tempStr = string.Format ("girlpt/pt_agang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ANGANG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boyagang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ANGANG")));
			} else {
				tempStr = string.Format ("girl/agang{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ANGANG")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}
#endregion

#region 胡
	/// <summary>
	/// 胡牌音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void huMusic(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				// Regular win lines are bounded by the PIHU count.
				tempStr = string.Format ("boypt/pt_boyhu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("PIHU")));
			} else {
				tempStr = string.Format ("girlpt/pt_hu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("PIHU")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boyhu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("PIHU")));
			} else {
				tempStr = string.Format ("girl/hu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("PIHU")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}

	/// <summary>
	/// 自摸音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void zimoMusic(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				// Self-drawn win files use the mohu prefix and the ZIMO count.
				tempStr = string.Format ("boypt/pt_boymohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ZIMO")));
			} else {
				tempStr = string.Format ("girlpt/pt_mohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("ZIMO")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boymohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ZIMO")));
			} else {
				tempStr = string.Format ("girl/mohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("ZIMO")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}

	/// <summary>
	/// 大胡音效（清一色、618等）
	/// </summary>
	/// <param name="chair">座位</param>
	public void BigHu(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				// In this method the pt branch bounds the dahu files with the DAHUZIMO count,
				// while the other branch uses the DAHU count. Changing either file set means
				// keeping the matching key's count in step.
				tempStr = string.Format ("boypt/pt_boydahu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("DAHUZIMO")));
			} else {
				tempStr = string.Format ("girlpt/pt_dahu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("DAHUZIMO")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boydahu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("DAHU")));
			} else {
				tempStr = string.Format ("girl/dahu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("DAHU")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}

	/// <summary>
	/// 大胡自摸音效
	/// </summary>
	/// <param name="chair">座位</param>
	public void BigZimo(int chair) {
		string tempStr = null;
		if (!GlobalSCMJ.ChuanLanguage) {
			if (BoardControl.players [chair].sex) {
				// Shares the DAHUZIMO key with BigHu's pt branch but reads the damohu files.
				tempStr = string.Format ("boypt/pt_boydamohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("DAHUZIMO")));
			} else {
				tempStr = string.Format ("girlpt/pt_damohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get2 ("DAHUZIMO")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
		} else {
			if (BoardControl.players [chair].sex) {
				tempStr = string.Format ("boy/boydamohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("DAHUZIMO")));
			} else {
				tempStr = string.Format ("girl/damohu{0}.ogg", Random.Range (0, this.musicPeopleNumber.get ("DAHUZIMO")));
			}
			AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
		}
	}
#endregion

#region 聊天语音
	/// <summary>
	/// 聊天语音（普通话版）
	/// </summary>
	/// <param name="chair">座位</param>
	/// <param name="index">Index.</param>
	public void LiaoTianPT(int chair, int index) {
		// The index goes straight into the file name with no range check, so the caller must pass
		// a number that has a matching clip.
		string tempStr = string.Empty;
		if (BoardControl.players [chair].sex) {
			tempStr = string.Format ("boypt/pt_boyliaotian{0}.ogg", index);
		} else {
			tempStr = string.Format ("girlpt/pt_liaotian{0}.ogg", index);
		}
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, 1f, true, true);
	}

	/// <summary>
	/// 聊天语音（方言版）
	/// </summary>
	/// <param name="chair">座位</param>
	/// <param name="index">Index.</param>
	public void LiaoTianSC(int chair, int index) {
		// The same as LiaoTianPT but with the boy/girl folders and volume1, with no check of
		// ChuanLanguage here.
		string tempStr = string.Empty;
		if (BoardControl.players [chair].sex) {
			tempStr = string.Format ("boy/boyliaotian{0}.ogg", index);
		} else {
			tempStr = string.Format ("girl/liaotian{0}.ogg", index);
		}
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), tempStr, false, volume1, true, true);
	}
#endregion

	/// <summary>
	/// 起风
	/// </summary>
	public void windy() {
		// Weather effects take a pool slot like any other one-off sound.
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/windy.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 下雨
	/// </summary>
	public void rainy() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/rainy.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 定缺音效
	/// </summary>
	public void Dingque() {
		// Unlike most effects here, this call passes false as the fifth argument to PlayAudio.
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/dingque.ogg", false, volume2, false, true);
	}

	/// <summary>
	/// 定缺动画音效
	/// </summary>
	public void DingqueAnim() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/tray.ogg", false, volume2, false, true);
	}

	/// <summary>
	/// 轻动音效
	/// </summary>
	public void Sort() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/sort.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 触摸音效
	/// </summary>
	public void Touch() {
		// Resetting here lets a new call restart the count; an earlier coroutine still running is
		// stopped first so only one uses touchNum.
		StopCoroutine ("TouchDo");
		touchNum = 0;
		StartCoroutine ("TouchDo");
	}

	/// <summary>
	/// Plays touch.mp3, then waits 0.22 s between plays. The 13th play breaks out without a final
	/// wait, so the run spans about 12 × 0.22 = 2.64 s, and its 13 clicks take 13 of the 20 pool
	/// slots.
	/// </summary>
	private IEnumerator TouchDo() {
		while (true) {
			AudioHelperSCMJ.getInstance().PlayAudio(GetSoundObj(),"Effect/touch.mp3",false,1f,true,true);
			touchNum ++;

			// A fixed stop after the 13th click; restarting through Touch resets the counter to 0.
			if (touchNum >= 13) {
				break;
			} else {
				yield return new WaitForSeconds (0.22f);
			}
		}
	}

	/// <summary>
	/// 理牌音效
	/// </summary>
	public void Rerange() {
		// Rerange, machine_down and draw all use the middle volume2.
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/rerange.ogg", false, volume2, true, true);
	}

	/// <summary>
	/// 掷骰子
	/// </summary>
	public void machine_down() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/machine_down.ogg", false, volume2, true, true);
	}

	/// <summary>
	/// 发牌音效
	/// </summary>
	public void draw() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/draw.ogg", false, volume2, true, true);
	}

	/// <summary>
	/// 换牌
	/// </summary>
	public void give() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/give.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 结算赢牌音效
	/// </summary>
	public void win() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/win.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 结算平局音效
	/// </summary>
	public void tie() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/tie.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 结算输牌音效
	/// </summary>
	public void lose() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/lose.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 一炮三响音效
	/// </summary>
	public void triplet() {
		// Plays on this component's own object instead of a pool slot, as do DragFly, PlayerIn,
		// PlayerOut and Hu2.
		AudioHelperSCMJ.getInstance().PlayAudio (gameObject, "Effect/triplet.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 大胡飞起来音效
	/// </summary>
	public void DragFly() {
		AudioHelperSCMJ.getInstance().PlayAudio (gameObject, "Effect/dahulong.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 倒计时音效
	/// </summary>
	public void Countdown() {
		// Routed to the dedicated countdown object so it can later be stopped alone.
		AudioHelperSCMJ.getInstance().PlayAudio (countDown, "Effect/countdown.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 关闭倒计时音效
	/// </summary>
	public void Stopcountdown() {
		// The null check means that if the countdown object has no AudioSource, nothing happens.
		AudioSource au = countDown.GetComponent<AudioSource> ();
		if (au != null) {
			au.Stop ();
		}
	}

	/// <summary>
	/// 玩家进入音效
	/// </summary>
	public void PlayerIn() {
		AudioHelperSCMJ.getInstance().PlayAudio (gameObject, "Effect/wanjiain.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 玩家离开音效
	/// </summary>
	public void PlayerOut() {
		AudioHelperSCMJ.getInstance().PlayAudio (gameObject, "Effect/wanjiaout.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 大胡音效
	/// </summary>
	public void Hu2() {
		AudioHelperSCMJ.getInstance().PlayAudio (gameObject, "Effect/hupai.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 按钮按下音效
	/// </summary>
	public void ButtonSound() {
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/anniu.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 打开页面音效
	/// </summary>
	public void WindowShowSound() {
		// Plays the same clip as ButtonSound.
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/anniu.ogg", false, volume1, true, true);
	}

	/// <summary>
	/// 开始游戏音效
	/// </summary>
	public void StartGame() {
		// The start-of-game clip plays at full volume 1f.
		AudioHelperSCMJ.getInstance().PlayAudio (GetSoundObj (), "Effect/showCards.ogg", false, 1f, true, true);
	}

	/// <summary>
	/// 大厅广播开始音效
	/// </summary>
	public void lababegin() {
		// Lobby broadcast, roll, stop and celebration sounds go through PlayAudio2 rather than
		// PlayAudio, mostly at volume3.
		AudioHelperSCMJ.getInstance().PlayAudio2 (GetSoundObj (), "Effect/lababegin.ogg", false, volume3, true, true);
	}

	/// <summary>
	/// 大厅广播结束音效
	/// </summary>
	public void labaend() {
		AudioHelperSCMJ.getInstance().PlayAudio2 (GetSoundObj (), "Effect/labaend.ogg", false, volume3, true, true);
	}

	/// <summary>
	/// 开始开奖卷动音效
	/// </summary>
	public void roll() {
		// Kept on rollobj so stoproll can stop it through StopAudio without touching other sounds.
		AudioHelperSCMJ.getInstance().PlayAudio2(rollobj,"Effect/roll.ogg",false,volume3,true,true);
	}

	/// <summary>
	/// 停止开奖卷动音效
	/// </summary>
	public void stoproll() {
		// Stops only what is playing on rollobj.
		AudioHelperSCMJ.getInstance().StopAudio(rollobj);
	}

	/// <summary>
	/// 停止开奖音效
	/// </summary>
	public void endroll() {
		// Plays on a pool slot, not rollobj, so stoproll does not cut this clip off.
		AudioHelperSCMJ.getInstance().PlayAudio2 (GetSoundObj (), "Effect/tingzhi.ogg", false, volume2, true, true);
	}

	/// <summary>
	/// 开始庆祝音效
	/// </summary>
	public void wingame(int wintype) {
		// Values 0, 1 and 2 map to win1, win2 and win3. Any other value plays nothing.
		if (wintype == 0) {
			AudioHelperSCMJ.getInstance().PlayAudio2(winobj,"Effect/win1.ogg",false,volume3,true,true);
		} else if (wintype == 1) {
			AudioHelperSCMJ.getInstance().PlayAudio2(winobj,"Effect/win2.ogg",false,volume3,true,true);
		} else if (wintype == 2) {
			AudioHelperSCMJ.getInstance().PlayAudio2(winobj,"Effect/win3.ogg",false,volume3,true,true);
		}
	}

	/// <summary>
	/// 停止庆祝音效
	/// </summary>
	public void stopwin() {
		// Stops whichever celebration clip is on winobj, since all three share that carrier.
		AudioHelperSCMJ.getInstance().StopAudio(winobj);
	}
}
