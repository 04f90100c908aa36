/*
 * Turns incoming JSON game messages into board, seat and UI updates, and builds the outgoing JSON
 * requests for player actions. Raw text enters through _OnMessageReceiver, which either hands it
 * straight to ProcessMessage or queues it as a TaskItem with a per-tag duration. UpdateTasks,
 * driven each frame by its caller, releases one queued item at a time once the previous one's
 * duration has run out. ProcessMessage dispatches on the "type" and "tag" fields to handlers that
 * write into BoardControl, its players and users arrays, UIManager and HeadControl. The handlers
 * share the turn countdown, lastOutChair and BoardControl's qiangGang/ganged flags, so gang, hu
 * and discard messages depend on arriving in order. Send methods build JSON and route it through
 * SendPackageWithJson, which picks the PC path or the BoardControl path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds a first-in first-out queue of pending messages and the on-screen turn countdown; Instance
/// is reassigned in Awake, so static callers reach the most recently awakened component.
/// </summary>
public class MessageProcessor : MonoBehaviour {
	string lastMessage = string.Empty;

	[HideInInspector]
	public TaskItem currentItem;

	/// <summary>
	/// Deferred messages in arrival order; UpdateTasks always takes index 0, so items are handled
	/// strictly first-in first-out.
	/// </summary>
	List<TaskItem> taskList;
	/// <summary>
	/// Seconds left before the next queued item may start; a negative value means idle. It starts
	/// at 0, so the first UpdateTasks call only ticks it below zero and the first item is taken on
	/// the following frame.
	/// </summary>
	float taskDurationTime;
	/// <summary>
	/// Seconds left on the visible turn timer; set by SetCountdown and decreased by UpdateCountdown
	/// only while positive.
	/// </summary>
	float timeCountdown;
	bool isMopai;
	/// <summary>
	/// Set by SetCountdown so the countdown sound fires once per reset, on the first frame the
	/// timer is under 4 seconds.
	/// </summary>
	bool countdownReset;
	/// <summary>
	/// Chair of the most recent discard, written by ProcessDapai and read by ProcessGangpai as the
	/// chair that supplied the gang card.
	/// </summary>
	int lastOutChair;
	static bool run2run = false;

	/// <summary>
	/// realtimeSinceStartup at the last SendChangeDesk call; ProcessLeave compares against it to
	/// decide whether the local player's own leave message should quit at once.
	/// </summary>
	float sendChangeDeskTime;

	public static MessageProcessor Instance = null;

	private static Dictionary<string, int> seatOrderFirst;

	private static Dictionary<string, int> seatOrderSecond;

	private static Dictionary<string, int> seatOrderThird;

	void Awake() {
		// Created in Awake so the queue exists before any message can arrive through
		// _OnMessageReceiver.
		taskList = new List<TaskItem>();
		Instance = this;
	}

	void Start() {
		run2run = false;
	}

	/// <summary>
	/// Per-frame pump: ticks the countdown, starts the head of the queue once the current item's
	/// time has run out, and returns true while a duration is still running. Example: an "o" item
	/// with duration 1 is processed when dequeued, then holds back the next item for about one
	/// second of deltaTime.
	/// </summary>
	public bool UpdateTasks() {
		UpdateCountdown();
		if (taskDurationTime < 0f && taskList.Count > 0) {
			// An item is taken only when the previous one has fully elapsed, so no two queued
			// handlers start in the same frame.
			currentItem = taskList[0];
			taskDurationTime = currentItem.duration;
			taskList.Remove(currentItem);
			ProcessMessage(currentItem.messageObj);
			lastMessage = currentItem.messageObj.ToString();
		}
		// Also true on the frame an item is dequeued, since its duration is at least 0; a
		// zero-duration item holds the queue for exactly one frame before the next is taken.
		if (taskDurationTime >= 0f) {
			taskDurationTime -= Time.deltaTime;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Cuts the wait for the current item: type 1 with tag "p" or type 2 with tag "b" sets the
	/// remaining time to 0, so the next UpdateTasks tick drops it below zero and the frame after
	/// that dequeues; type 3 with tag "w" sets it to 0.3 seconds. Any other pairing leaves the
	/// timer unchanged.
	/// </summary>
	public void ResetTaskTime(int type) {
		// Before the first dequeue there is no current item, so nothing is changed.
		if (currentItem == null) return;
		if (type == 1 && currentItem.messageObj["tag"].str == "p") {
			taskDurationTime = 0f;
		} else if (type == 2 && currentItem.messageObj["tag"].str == "b") {
			taskDurationTime = 0f;
		} else if (type == 3 && currentItem.messageObj["tag"].str == "w") {
			if (taskDurationTime > 0.3f)
				taskDurationTime = 0.3f;
			else
				taskDurationTime = 0.3f;
		}
	}

	/// <summary>
	/// Does nothing until BoardControl reports the game started. The label shows the remaining
	/// seconds rounded, e.g. 3.6 shows "4"; once the value reaches zero or below it stops updating,
	/// so the last shown number stays on screen.
	/// </summary>
	public void UpdateCountdown() {
		if (!BoardControl.Instance.gameStart)
			return;
		if (timeCountdown > 0f) {
			// The sound plays once per reset, on the first frame the timer is below 4 seconds.
			if (countdownReset && timeCountdown < 4f) {
				countdownReset = false;
				mainGameMusic.instance.Countdown();
			}
			UIManager.instance.UpdateTime(Mathf.RoundToInt(timeCountdown).ToString());
			timeCountdown -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Stops any running countdown sound and restarts the timer: a nonzero argument is used as
	/// seconds and 0 selects 15, so SetCountdown(12) gives 12 and SetCountdown(0) gives 15. A
	/// negative argument is stored as given and leaves the timer inactive, because UpdateCountdown
	/// only runs while it is positive.
	/// </summary>
	public void SetCountdown(int down = 0) {
		mainGameMusic.instance.Stopcountdown();
		if (down != 0)
			timeCountdown = down;
		else
			timeCountdown = 15f;
		countdownReset = true;
	}

	/// <summary>
	/// Entry point for raw message text. With GlobalSCMJ.server set, "scmjxh" messages tagged "t"
	/// or "roll" run at once, other "scmjxh" tags are queued with a tag-specific duration (0 when
	/// not listed), and all other types run at once. Without it, every message is queued, with
	/// durations keyed on "w", "o", "b" and "p".
	/// </summary>
	public void _OnMessageReceiver(string message) {
		JSONObject data = new JSONObject(message);
		string tag = data["tag"].str;
		string messageType = data["type"].str;
		float duration = 0f;
		if (GlobalSCMJ.server) {
			if ("scmjxh".Equals(messageType)) {
				Debug.LogFormat("{0}, {1}", data.ToString(), Time.realtimeSinceStartup);
				// Status ("t") and slot-roll ("roll") messages skip the queue, so they take effect
				// even while a long item such as dealing holds it.
				if (tag == "t" || tag == "roll") {
					ProcessMessage(data);
				} else {
					if (tag == "run") {
						// Dealing ("run") holds the queue for 8.5 seconds, the longest wait in
						// this branch.
						duration = 8.5f;
					} else if (tag == "run2") {
						duration = 0.3f;
					} else if (tag == "dq") {
						duration = 0.1f;
					} else if (tag == "dqc") {
						duration = 0.1f;
					} else if (tag == "end") {
						duration = 0.1f;
					}
					// Only this branch records receiverStamp; items queued in the other branch
					// keep its default.
					taskList.Add(new TaskItem() {
						messageObj = data,
						receiverStamp = Time.realtimeSinceStartup,
						duration = duration
					});
				}
			} else {
				ProcessMessage(data);
			}
		} else {
			// A "w" item (handled by ProcessHu) holds the queue for 13 seconds unless
			// ResetTaskTime(3) cuts it to 0.3; "b" and "p" can be cut to 0 by ResetTaskTime(2) and
			// (1).
			if (tag == "w") {
				duration = 13f;
			} else if (tag == "o") {
				duration = 1f;
			} else if (tag == "b") {
				duration = 2f;
			} else if (tag == "p") {
				duration = 2f;
			}
			taskList.Add(new TaskItem() {
				messageObj = data,
				duration = duration
			});
		}
	}

	/// <summary>
	/// Dispatches on type, then tag; unlisted types or tags have no effect, and a message whose
	/// type is not a string is dropped.
	/// </summary>
	private void ProcessMessage(JSONObject messageObj) {
		string messageType = messageObj["type"].str;
		if (messageType == null)
			return;
		string tag = messageObj["tag"].str;
		//流程冲突 已进行发牌消息，然后来比赛消息
		if (BoardControl.Instance.CJState > 0) {
			if (tag == "run2") {
				BoardControl.Instance.CJState = 0;
			} else {
				return;
			}
		}
		if ("game".Equals(messageType)) {
			switch (tag) {
				case "enter":
					Debug.Log("enter" + messageObj.ToString());
					ProcessEnter(messageObj);
					break;
				case "ready":
					ProcessReady(messageObj);
					break;
				case "readycd":
					ProcessReadycd(messageObj);
					break;
				case "come":
					ProcessCome(messageObj);
					break;
				case "leave":
					ProcessLeave(messageObj);
					break;
				// "actfinish" is handled exactly like "leave".
				case "actfinish":
					ProcessLeave(messageObj);
					break;
				case "deskover":
					ProcessDeskOver(messageObj);
					break;
				case "notcontinue":
					ProcessNotcontinue();
					break;
				case "hurry":
					ProcessHurry(messageObj);
					break;
			}
		} else if ("scmjxh".Equals(messageType)) {
			switch (tag) {
				case "time":
					//countdown
					int time = (int)messageObj["body"].n;
					break;
				case "run":
					ProcessDeal(messageObj);
					break;
				case "run2":
					// Run2 state is reset before ProcessReenter refills each seat's Reenter entry.
					BoardControl.Instance.ResetAllRun2();
					ProcessReenter(messageObj);
					break;
				case "dq":
					ProcessDqBegin(messageObj);
					break;
				case "dqc":
					ProcessDq(messageObj);
					break;
				case "h":
					ProcessDenddai(messageObj);
					break;
				case "o":
					ProcessDapai(messageObj);
					break;
				case "w":
					ProcessHu(messageObj);
					break;
				case "p":
					ProcessPengCard(messageObj);
					break;
				case "b":
					ProcessGangpai(messageObj);
					break;
				case "m":
					ProcessMopai(messageObj);
					break;
				case "r":
					ProcessCuopai(messageObj);
					break;
				case "t":
					ProcessStatus(messageObj);
					break;
				// "d" and "y" both go to a handler that only logs.
				case "d":
					ProcessLaoyue(messageObj);
					break;
				case "y":
					ProcessLaoyue(messageObj);
					break;
				case "k":
					ProcessChupai(messageObj);
					break;
				case "end":
					ProcessEnd(messageObj);
					break;
				// "error" runs the same end-of-round path as "end".
				case "error":
					ProcessEnd(messageObj);
					break;
				case "x":
					ProcessHideOpt(messageObj);
					break;
				case "mg":
					ProcessUpdateMoney(messageObj);
					break;
				case "cj":
					ProcessCJ(messageObj);
					break;
				case "roll":
					ProcessRoll(messageObj);
					break;
				case "err":
					ProcessError(messageObj);
					break;
				//小游戏金币不足
				case "nomoney":
					ProcessRollNomoney(messageObj);
					break;
			}
			//seatmatch有人进入，已经开始过游戏
		} else if ("seatmatch".Equals(messageType)) {
			switch (tag) {
				case "on_update":
					Debug.Log(messageObj.ToString());
					ProcessUpdateAllIntomoney(messageObj);
					break;
			}
		}
	}

	/// <summary>
	/// body[0] is the local hand and body[1] the base score. Slot 0 of nCard2 acts as the element
	/// count, as ProcessReenter's read of handCards[handCards[0]] relies on; zeroing it empties the
	/// array before the cards are appended and the whole array is handed to DealCard.
	/// </summary>
	private void ProcessDeal(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		List<JSONObject> values = body[0].list;
		int pre = (int)body[1].n;
		UIManager.instance.UpdateDifen(pre);
		BoardControl.players[0].nCard2[0] = 0;
		for (int j = 0; j < values.Count; j++) {
			ListUtils.ListAppend(BoardControl.players[0].nCard2, (int)values[j].n);
		}
		BoardControl.players[0].DealCard(BoardControl.players[0].nCard2);
		BoardControl.Instance.gameRunning = true;

		BoardControl.Instance.ClickStartButton(true);

	}

	/// <summary>
	/// Stores the suit type from the body for the local seat, starts a 12-second timer and then
	/// opens the suit-choice display.
	/// </summary>
	private void ProcessDqBegin(JSONObject messageObj) {
		Debug.Log(messageObj.ToString());
		int Cardtype = (int)messageObj["body"].n;
		BoardControl.players[0].sDingQue.nCardType = Cardtype;
		SetCountdown(12);
		BoardControl.Instance.ShowDingQue();
	}

	private void ProcessDq(JSONObject messageObj) {
		// 修改定缺
		Debug.Log(messageObj.ToString());
		List<JSONObject> body = messageObj["body"].list;
		int uid = (int)body[0].n; // 广播定缺用户uid
		int type = (int)body[1].n; // 定缺类型
		// GetChair returns -1 for a uid that is not seated, and that value is passed to DingQue
		// unchanged.
		int chair = GetChair(uid);
		Debug.LogFormat("Dq chair: {0}, uid: {1} Card: {2}", chair, uid, type);
		BoardControl.Instance.DingQue(chair, type);
	}

	private void ProcessDenddai(JSONObject messageObj) {
		Debug.Log(messageObj.ToString());
		Debug.Log("不换牌");
	}

	/// <summary>
	/// body is [discarder uid, card, second uid, options]. For another seat's discard, a non-null
	/// body[3] with any positive value among its first four flags offers the local player actions
	/// on that card, using gangpaiType 3 and a fresh 15-second timer. For the local player's own
	/// discard in server mode, optCards is rebuilt from body[3] and the listening-hand display is
	/// toggled.
	/// </summary>
	private void ProcessDapai(JSONObject messageObj) {
		//check各种情况
		JSONObject body = messageObj["body"];
		int uid = (int)body[0].n;
		int card = (int)body[1].n;
		int uid2 = (int)body[2].n;
		int chair = GetChair(uid);
		int chair2 = GetChair(uid2);
		//出牌动效,播放加减输赢对话框
		lastOutChair = chair;
		BoardControl.Instance.OutCard(chair, card);
		if (chair == 0) {
			UIManager.instance.AllButtonClose();
		}
		//动效include后手摸牌

		if (chair != 0) {
			//碰牌 杠牌 胡牌操作
			if (body[3].ToString() != "[null]") {
				List<JSONObject> zhuangtai = body[3].list;
				if (zhuangtai[0].n > 0 || zhuangtai[1].n > 0 || zhuangtai[2].n > 0 || zhuangtai[3].n > 0) {
					BoardControl.players[0].caoZuoCard = card;
					BoardControl.players[0].gangpaiType = 3;
					BoardControl.players[0].CaoZuo(zhuangtai, chair2);
					SetCountdown(0);
					UIManager.instance.SetZhuang(0);
				}
			}
			// Another seat's discard counts as one more visible copy of that card.
			BoardControl.Instance.UpdateCardCount(card, 1);
		} else {
			// After the local player's own discard, input is locked until a later message clears
			// shielding.
			UIManager.instance.shielding = true;
			UIManager.instance.AllButtonClose();
			if (GlobalSCMJ.server) {
				BoardControl.players[0].optCards.Clear();
				if (body[3].ToString() != "[null]") {
					List<JSONObject> arr = body[3].list;
					int finalValue = 0;
					// Each entry [x, y, z] is stored as [-1, x, y, z], so the row has the same
					// four-slot layout as the [tingPoint, ...] rows built elsewhere. finalValue
					// keeps the largest middle value, and 3 or more switches the desk texture to
					// variant 2; e.g. entries with middles 1 and 3 give finalValue 3.
					for (int i = 0; i < arr.Count; i++) {
						List<JSONObject> item = arr[i].list;
						finalValue = Mathf.Max(finalValue, (int)item[1].n);
						BoardControl.players[0].optCards.Add(new int[] {
							-1, (int)item[0].n, (int)item[1].n, (int)item[2].n
						});
					}
					if (finalValue >= 3)
						UIManager.instance.ChangeDeskTexture(2);
					playerControl.instance.TingHu(true);
				} else if (BoardControl.Instance.Players[0].HuEd) {
					playerControl.instance.TingHu(true);
				} else {
					playerControl.instance.TingHu(false);
				}
			}
			// The hint panel is shown if hidden and refreshed only when a tishiListen instance
			// exists.
			if (!UIManager.instance.tips.activeInHierarchy)
				UIManager.instance.tips.SetActive(true);
			if (tishiListen.Instance)
				tishiListen.Instance.UpdateData();
		}
	}

	/// <summary>
	/// Moves the turn marker to the seat that must discard and shows the local buttons.
	/// </summary>
	private void ProcessChupai(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		int uid = (int)body[0].n;
		int chair = GetChair(uid);
		UIManager.instance.CurrentZhuang(chair);
		UIManager.instance.ShowLhButton();
	}

	/// <summary>
	/// body is [punger uid, card, source uid, ..., options]. The card is appended to the punger's
	/// actCards; another seat's peng adds two visible copies, while the local player's peng goes
	/// into pengCards and optCards is rebuilt from body[4].
	/// </summary>
	private void ProcessPengCard(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		int uid = (int)body[0].n;
		int card = (int)body[1].n;
		int uid2 = (int)body[2].n;
		int chair2 = GetChair(uid2);
		int pengChair = GetChair(uid); //碰的人Index

		//动效 音效
		UIManager.instance.SetZhuang(pengChair);
		//音效
		SetCountdown(0);
		//而已出牌
		ListUtils.ListAppend(BoardControl.players[pengChair].actCards, card);
		if (pengChair == 0) {
			UIManager.instance.AllButtonClose();
			UIManager.instance.shielding = false;
		} else {
			// Another seat's peng reveals two copies of the card.
			BoardControl.Instance.UpdateCardCount(card, 2);
		}
		if (pengChair == 0) {
			BoardControl.players[0].optCards.Clear();
			// pengCards keeps the local player's open pengs so a later gang can remove the card
			// from it.
			ListUtils.ListInsert(BoardControl.players[0].pengCards, card);
			//碰完之后杠或者听
			if (body[4].ToString() != "[null]") {
				List<JSONObject> optCards = body[4].list;
				// The outer list can hold a single "null" entry, meaning there are no options to
				// add.
				if (optCards[0].ToString() != "null") {
					for (int i = 0; i < optCards.Count; i++) {
						List<JSONObject> item = optCards[i].list;
						// Each option is [tingPoint, [[a, b, c], ...]] and becomes one row per
						// inner triple; e.g. [5, [[1,2,3],[4,5,6]]] yields [5,1,2,3] and
						// [5,4,5,6].
						int tingPoint = (int)item[0].n;
						for (int j = 0; j < item[1].list.Count; j++) {
							List<JSONObject> item2 = item[1].list[j].list;
							BoardControl.players[0].optCards.Add(new int[] {
								tingPoint, (int)item2[0].n, (int)item2[1].n, (int)item2[2].n
							});
						}
					}
				}
				if (!UIManager.instance.tips.activeInHierarchy)
					UIManager.instance.tips.SetActive(true);
				if (tishiListen.Instance)
					tishiListen.Instance.UpdateData();
			}
		}
		// The hand is re-sorted only after the peng animation finishes, and only for the local
		// player.
		BoardControl.Instance.PengDo(pengChair, chair2, card, () => {
			//动效之后，更换手牌
			if (pengChair == 0) {
				playerhandpoints.instance.sorePAIDing(0);
			}
		});
	}

	/// <summary>
	/// body is [ganger uid, card, actType, replacement card, payments, ..., options]. A "[null]"
	/// payment list sets qiangGang to Wait and ganged to true, shows the gang at once and returns;
	/// ProcessHu reads ganged to mark its result as isQiang. A later gang message with payments
	/// that finds Wait moves to Pass and finishes through PENGtoGANGHelp2; otherwise GangDo
	/// animates and AfterGang runs in its callback.
	/// </summary>
	private void ProcessGangpai(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		int uid = (int)body[0].n;
		int card = (int)body[1].n;
		int actType = (int)body[2].n;
		int gangChair = GetChair(uid); //杠的人Index
		// The gang card's source is taken from the last discard, not from the message.
		int paoChair = lastOutChair; // 放杠人的Index
		List<JSONObject> zhuangtai = null;
		List<JSONObject> optCards = null;
		int buCard = (int)body[3].n;
		ScoreResult result = new ScoreResult() { chair = gangChair, card = card, paoChair = paoChair, actType = actType };
		result.buCard = buCard;
		//暗杠后
		if (body[4].ToString() == "[null]") {
			BoardControl.Instance.qiangGang = QiangGangState.Wait;
			BoardControl.Instance.ganged = true;
			// No replacement card is shown in this branch, whatever body[3] held.
			result.buCard = -1;
			if (body.Count > 5 && body[6].ToString() != "[null]") {
				zhuangtai = body[6].list;
				if (zhuangtai[0].n > 0 || zhuangtai[1].n > 0 || zhuangtai[2].n > 0 || zhuangtai[3].n > 0) {
					BoardControl.players[0].gangpaiType = 1;
					BoardControl.players[0].CaoZuo(zhuangtai, gangChair);
					SetCountdown(0);
					UIManager.instance.SetZhuang(0);
				}
			}
			if (gangChair != 0) {
				BoardControl.Instance.UpdateCardCount(card, 1); //自己已经从聊条牌移除
			}
			BoardControl.Instance.GangDo(result); //直接杠
			return;
		}

		//摸杠(碰杠->杠)删除actCards
		if (ListUtils.ListFind(BoardControl.players[gangChair].actCards, card) > 0) {
			ListUtils.ListDelete(BoardControl.players[gangChair].actCards, card);
		}

		//添加杠过的牌
		if (actType == 2) {
			ListUtils.ListAppend(BoardControl.players[gangChair].actCards, 200 + card);
		} else {
			ListUtils.ListAppend(BoardControl.players[gangChair].actCards, 100 + card);
		}

		// For the local player the card leaves pengCards, and a positive replacement card becomes
		// both the drawn card and the action card.
		if (gangChair == 0) { // 自己的pengCards中移除碰牌
			ListUtils.ListDelete(BoardControl.players[0].pengCards, card);
			if (buCard > 0) {
				BoardControl.players[0].nCardTakenNow = buCard;
				BoardControl.players[0].caoZuoCard = buCard;
			}
		} else {
			//更新别人听掉手牌
			if (BoardControl.Instance.qiangGang != QiangGangState.Wait) {
				if (actType == 1) {
					BoardControl.Instance.UpdateCardCount(card, 1);
				} else if (actType == 2) {
					BoardControl.Instance.UpdateCardCount(card, 4);
				} else if (actType == 3) {
					BoardControl.Instance.UpdateCardCount(card, 3);
				}
			}
		}

		// Each payment entry [uid, score] is stored as [chair, score]; the local player's score
		// also goes to result.fen, and a uid not at the table maps to chair -1.
		List<JSONObject> arr = body[4].list;
		for (int i = 0; i < arr.Count; i++) {
			JSONObject item = arr[i];
			int playerChair = GetChair((int)item[0].n);
			if (playerChair == 0) {
				result.fen = (int)item[1].n;
			}
			result.items.Add(new int[] {
				playerChair, (int)item[1].n
			});
		}

		if (BoardControl.Instance.qiangGang == QiangGangState.Wait) {
			BoardControl.Instance.qiangGang = QiangGangState.Pass;
			BoardControl.Instance.ganged = false;
			UIManager.instance.PENGtoGANGHelp2(result);
			if (body.Count > 5 && body[6].ToString() != "[null]") {
				zhuangtai = body[6].list;
			}
			if (body.Count > 5 && gangChair == 0 && zhuangtai != null) {
				// Options at zhuangtai[7] are read only for the local ganger.
				optCards = zhuangtai[7].list;
			}
			AfterGang(gangChair, zhuangtai, optCards);
		} else {
			BoardControl.Instance.GangDo(result, () => {
				//暗杠动效之后
				if (body.Count > 5 && body[6].ToString() != "[null]") {
					zhuangtai = body[6].list;
				}
				if (body.Count > 5 && gangChair == 0 && zhuangtai != null) {
					optCards = zhuangtai[7].list;
				}
				AfterGang(gangChair, zhuangtai, optCards);
			});
		}
	}

	/// <summary>
	/// Shared end of both gang paths: resets the timer, moves the turn marker to the ganger, offers
	/// the local player actions when any of the first four flags is positive, rebuilds optCards
	/// when an option list is given, and finally sets qiangGang to None unconditionally.
	/// </summary>
	void AfterGang(int gangChair, List<JSONObject> zhuangtai, List<JSONObject> optCards) {
		SetCountdown(0);
		UIManager.instance.SetZhuang(gangChair);
		if (gangChair == 0) {
			UIManager.instance.AllButtonClose();
		}

		if (zhuangtai != null) {
			if (zhuangtai[0].n > 0 || zhuangtai[1].n > 0 || zhuangtai[2].n > 0 || zhuangtai[3].n > 0) {
				BoardControl.players[0].gangpaiType = 1;
				BoardControl.players[0].CaoZuo(zhuangtai, gangChair);
				SetCountdown(0);
				UIManager.instance.SetZhuang(0);
			}
		}

		// optCards is non-null only when the ganger is the local player and the message carried
		// the options field.
		if (optCards != null) {
			BoardControl.players[0].optCards.Clear();
			if (optCards[0].ToString() != "null") {
				for (int i = 0; i < optCards.Count; i++) {
					List<JSONObject> item = optCards[i].list;
					int tingPoint = (int)item[0].n;
					for (int j = 0; j < item[1].list.Count; j++) {
						List<JSONObject> item2 = item[1].list[j].list;
						BoardControl.players[0].optCards.Add(new int[] {
							tingPoint, (int)item2[0].n, (int)item2[1].n, (int)item2[2].n
						});
					}
				}
			}
			// TingALL runs whenever an option list was given, even when it held only "null".
			playerControl.instance.TingALL();
		}
		BoardControl.Instance.qiangGang = QiangGangState.None;
	}

	/// <summary>
	/// body is [drawer uid, ..., real card, flags]. card starts at 11 and becomes the real card
	/// only when flags[0] is positive. A nonzero real card is drawn for any seat through MoPai with
	/// that value, and every seat other than 0 is also drawn with card.
	/// </summary>
	private void ProcessMopai(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		List<JSONObject> arr = body.list;
		int uid = (int)arr[0].n;
		int card = 11;
		int cardreal = 0;
		int chair = GetChair(uid);

		//音效
		UIManager.instance.SetZhuang(chair);
		SetCountdown(0);

		List<JSONObject> zhuangtai = null;
		// A local player who has already won keeps input locked during the draw.
		if (chair == 0 && BoardControl.players[0].HuEd) {
			UIManager.instance.shielding = true;
		}
		UIManager.instance.AllButtonClose();


		if (arr.Count > 2) {
			zhuangtai = body[3].list;
			cardreal = (int)arr[2].n;

			if (zhuangtai[0].n > 0) {
				card = cardreal;
			}
			//有提示
			if (chair == 0 && zhuangtai.Count > 7) {
				List<JSONObject> optCards = zhuangtai[7].list;
				BoardControl.players[0].optCards.ClearMoPai();
				if (optCards[0].ToString() != "null") {
					for (int i = 0; i < optCards.Count; i++) {
						List<JSONObject> item = optCards[i].list;
						int tingPoint = (int)item[0].n;
						for (int j = 0; j < item[1].list.Count; j++) {
							List<JSONObject> item2 = item[1].list[j].list;
							BoardControl.players[0].optCards.Add(new int[] {
								tingPoint, (int)item2[0].n, (int)item2[1].n, (int)item2[2].n
							});
						}
					}
				}
				playerControl.instance.TingALL();
			}
			if (cardreal != 0) {
				BoardControl.players[chair].nCardTakenNow = cardreal;
				BoardControl.Instance.MoPai(chair, cardreal);
			}
		}

		if (chair != 0)
			BoardControl.Instance.MoPai(chair, card);
		//动效抓牌
		if (zhuangtai != null) {
			if (zhuangtai[0].n > 0 || zhuangtai[1].n > 0 || zhuangtai[2].n > 0 || zhuangtai[3].n > 0) {
				BoardControl.players[chair].caoZuoCard = cardreal;
				BoardControl.players[chair].gangpaiType = 1;
				BoardControl.players[chair].CaoZuo(zhuangtai, chair);
			}
		}
	}

	/// <summary>
	/// Linear search over the four Players; returns the matching player's chair, or -1 when no seat
	/// has the uid. Since AddAllPlayer sets chair to the seat index, a uid at index 2 returns 2.
	/// </summary>
	public static int GetChair(int uid) {
		//查找uid对应的椅子号
		for (int i = 0; i < 4; i++) {
			if (BoardControl.Instance.Players[i].uid == uid) {
				return BoardControl.Instance.Players[i].chair;
			}
		}
		return -1;
	}

	private void ProcessCuopai(JSONObject messageObj) {
		Debug.Log(messageObj.ToString());
	}
	private void ProcessLaoyue(JSONObject messageObj) {
		Debug.Log(messageObj.ToString());
	}

	/// <summary>
	/// body is [winner uid, card, continue flag, actType, source uid, per-player rows]. The local
	/// player's row fills the detailed ScoreResult fields, and every row adds [chair, losefan +
	/// extraFen] to items before HuDo runs.
	/// </summary>
	private void ProcessHu(JSONObject messageObj) {
		//动效，音效，背景音乐
		List<JSONObject> body = messageObj["body"].list;
		int uid = (int)body[0].n;// 胡牌人Index
		int card = (int)body[1].n;
		int isCoutinue = (int)body[2].n;//暂时无用
		int actType = (int)body[3].n;
		int uid2 = (int)body[4].n;
		int chair = GetChair(uid);
		int chair2 = GetChair(uid2);
		//碰杠相关
		UIManager.instance.SetZhuang(chair);
		// After the local player wins, auto-play is set, buttons close and the listening display
		// is hidden.
		if (chair == 0) {
			UIManager.instance.isTuoGuan = true;
			UIManager.instance.AllButtonClose();
			playerControl.instance.tingClose();
		}
		if (actType == 1) {
			BoardControl.Instance.UpdateCardCount(card, 1);
		}

		// Only when the platform game ID equals "1082" are other winners' hands laid down and the
		// head marked as won.
		if (PlatformGameDefine.game.GameID == "1082") {
			if (chair != 0) {
				mainViewControl.Instance.SleepCards(chair);
			}
			HeadControl.instance.Hued(chair, true);
		}

		//胡牌相关
		ScoreResult result = new ScoreResult() { chair = chair, card = card, paoChair = chair2, k = isCoutinue, actType = actType };
		List<JSONObject> arr = body[5].list;
		for (int i = 0; i < arr.Count; i++) {
			JSONObject item = arr[i];
			int uindex = (int)item[0].n;
			int chairIndex = GetChair(uindex);
			int losefan = (int)item[5].n;
			int extraFen = (int)item[6].n;
			if (chairIndex == 0) {
				result.yuanying = (int)item[1].n;
				result.paixing = (int)item[2].n;
				int _gen = (int)item[3].n;
				int _extragen = (int)item[4].n;
				// gen is the sum of item[3] and item[4], e.g. 2 and 1 give 3, and fan is forced to
				// 0.
				result.gen = _gen + _extragen;
				result.fan = 0;
				result.fen = losefan;
				result.extraFen = extraFen;
			}
			//输钱算上额外分数
			losefan += extraFen;
			result.items.Add(new int[] { chairIndex, losefan });
		}

		// A hu that follows a gang left in Wait state is marked as robbing the gang, and ganged is
		// cleared.
		if (BoardControl.Instance.ganged) {
			result.isQiang = true;
			BoardControl.Instance.qiangGang = QiangGangState.Hu;
			BoardControl.Instance.ganged = false;
		}

		// Winner state is set before HuDo so HuDo sees the seat as already won.
		BoardControl.Instance.Players[chair].nState = PlayerStatus.BLOOD_HU;
		BoardControl.Instance.Players[chair].HuEd = true;
		BoardControl.Instance.HuDo(result);
	}

	/// <summary>
	/// Only the local uid matters, compared as text with ZentezaUser's uid; status 1 turns
	/// auto-play on and any other value turns it off.
	/// </summary>
	private void ProcessStatus(JSONObject messageObj) {
		// 自己托管状态
		JSONObject body = messageObj["body"];
		int uid = (int)body[0].n;
		int status = (int)body[1].n;
		if (uid.ToString() == ZentezaUser.Instance.uid) {
			bool isTuoGuan = status == 1 ? true : false;
			playerControl.instance.UpdateHookState(isTuoGuan);
		}
	}

	void ProcessNotcontinue()
	{
		// A "notcontinue" message answers by sending a quit request.
		UserQuit();
	}

	/// <summary>
	/// body is an object whose "spokesman" uid and "index" pick the seat and the phrase to show.
	/// </summary>
	void ProcessHurry(JSONObject messageObj)
	{
		Debug.Log(messageObj.ToString());
		JSONObject body = messageObj["body"];
		int uid = (int)body["spokesman"].n;
		int index = (int)body["index"].n;
		int chair = GetChair(uid);
		if (talkTextChoose.Instance)
		{
			talkTextChoose.Instance.ShowTalk(chair, index);
		}
	}

	private void ProcessDeskOver(JSONObject messageObj) {
		Debug.Log(messageObj.ToString());
	}

	/// <summary>
	/// Each entry is [uid, money]; money is passed on as its raw JSON text.
	/// </summary>
	private void ProcessUpdateAllIntomoney(JSONObject messageObj) {
		List<JSONObject> values = messageObj["body"].list;
		foreach (var item in values) {
			int uid = (int)item[0].n;
			string money = item[1].ToString();
			HeadControl.instance.UpdateMoney(uid, money);
		}
	}

	private void ProcessUpdateMoney(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		int uid = (int)body[0].n;
		string money = body[1].ToString();
		HeadControl.instance.UpdateMoney(uid, money);
	}

	/// <summary>
	/// body is a uid compared as text with the local uid; other uids go through int.Parse, which
	/// throws on non-numeric text, and are ignored when not seated. The waiting animation stops
	/// only when all four seats are ready.
	/// </summary>
	private void ProcessReady(JSONObject messageObj) {
		string value = messageObj["body"].ToString();
		if (value == ZentezaUser.Instance.uid) {
			BoardControl.Instance.users[0].ready = true;
			HeadControl.instance.PlayerReady(0);
		} else {
			int uid = -1;
			uid = GetChair(int.Parse(value));
			if (uid > -1) {
				BoardControl.Instance.users[uid].ready = true;
				HeadControl.instance.PlayerReady(uid);
			}
		}

		int readyCount = 0;
		for (int i = 0; i < 4; i++) {
			if (BoardControl.Instance.users[i] != null && BoardControl.Instance.users[i].ready) {
				readyCount++;
			}
		}
		if (readyCount == 4) {
			HeadControl.instance.WaitTipsAnim(false);
		} else {
			HeadControl.instance.WaitTipsAnim(true);
		}
	}

	private void ProcessReadycd(JSONObject messageObj) {
		float body = messageObj["body"].f;
		Debug.Log(messageObj.ToString() + " " + Time.realtimeSinceStartup);
		// The ready timer is refreshed only while the local player is not yet ready.
		if (!BoardControl.Instance.users[0].ready)
			HeadControl.instance.UpdateReadyTime();
	}

	private void ProcessHideOpt(JSONObject messageObj) {
		//去除按按钮
		UIManager.instance.AllButtonClose();
	}

	private void ProcessRoll(JSONObject messageObj) {
		int mark = (int)messageObj["body"].n;
		SlotMachine.Instance.UpdateResult(mark);
	}

	private void ProcessRollNomoney(JSONObject messageObj) {
		// Shown for 3 seconds before the slot machine is reset.
		UIHelper.ShowMessage("欢豆乐大于房间限制，才可进行小游戏", 3);
		SlotMachine.Instance.Reset();
	}

	/// <summary>
	/// In server mode, body[0] lists per-player entries [uid, hand, score, settlement object, hu
	/// list]; each becomes a Settlement filed under the chair found in tmpUsers. GameEnd runs in
	/// both modes.
	/// </summary>
	public void ProcessEnd(JSONObject messageObj) {
		mainGameMusic.instance.Stopcountdown();
		if (GlobalSCMJ.server) {
			Debug.Log("ProcessEnd");
			JSONObject body = messageObj["body"].list[0];
			for (int i = 0; i < body.list.Count; i++) {
				Settlement item = new Settlement();
				JSONObject playerBody = body.list[i];
				item.uid = (int)playerBody[0].n;

				for (int j = 0; j < BoardControl.Instance.tmpUsers.Length; j++) {
					if (BoardControl.Instance.tmpUsers[j].uid == item.uid) {
						item.chair = BoardControl.Instance.tmpUsers[j].chair;
						item.name = BoardControl.Instance.tmpUsers[j].nickname;
						BoardControl.Instance.settlements[item.chair] = item;
					}
				}
				List<JSONObject> values = playerBody[1].list;
				for (int k = 0; k < values.Count; k++) {
					ListUtils.ListInsert(item.cards, (int)values[k].n);
				}

				// 胡牌玩家牌（支持多人和一炮多响）
				if (playerBody[4].ToString() != "[null]") {
					List<JSONObject> huCards = playerBody[4].list;
					for (int j = 0; j < huCards.Count; j++) {
						List<JSONObject> huItem = huCards[j].list;
						int huType = (int)huItem[2].n;
						int huCard = (int)huItem[0].n; // 胡的牌
						int paoPlayer = (int)huItem[3].n; // 点炮的玩家

						// huTypeNum is 2 when huItem[2] equals this player's own uid, otherwise 1.
						int huTypeNum = 1;
						if (huType == item.uid) {
							huTypeNum = 2;
						}
						item.huedCards.Add(new int[] {
							/*胡牌值*/huCard,
							/*胡牌类型*/huTypeNum,
							/*点炮玩家*/paoPlayer
						});
					}
				}

				// 本局玩家分数
				item.playerScore = (int)playerBody[2].n;
				// 结算结果item
				JSONObject settlementItems = new JSONObject(playerBody[3].ToString());
				// "qt" rows have itemType 1 and the layout [uids, score, types]; with no break in
				// the search, bePosition ends up as the chair of the last listed uid found in
				// tmpUsers.
				JSONObject qtCards = settlementItems["qt"];
				if (qtCards.ToString() != "[null]") {
					for (int j = 0; j < qtCards.list.Count; j++) {
						SettlementItem instanceItem = new SettlementItem();
						instanceItem.itemType = 1; // 其他玩家
						JSONObject itemBody = qtCards[j];
						List<int> uids = new List<int>();
						JSONObject uidsBody = itemBody[0];

						for (int k = 0; k < uidsBody.list.Count; k++) {
							int uidItem = (int)uidsBody[k].n;
							for (int uidJ = 0; uidJ < BoardControl.Instance.tmpUsers.Length; uidJ++) {
								if (BoardControl.Instance.tmpUsers[uidJ].uid == uidItem) {
									instanceItem.bePosition = BoardControl.Instance.tmpUsers[uidJ].chair;
								}
							}
							uids.Add(uidItem);
						}

						instanceItem.uids = uids.ToArray();
						instanceItem.score = (int)itemBody[1].n;

						JSONObject typeBody = itemBody[2];
						List<int> cardTypes = new List<int>();
						for (int heji = 0; heji < typeBody.list.Count; heji++) {
							cardTypes.Add((int)typeBody.list[heji].n);
						}
						instanceItem.cardTypes = cardTypes.ToArray();

						item.Items.Add(instanceItem);
					}
				}

				// "hu" rows use the same layout with itemType 0.
				JSONObject huCards2 = settlementItems["hu"];
				if (huCards2.ToString() != "[null]") {
					for (int j = 0; j < huCards2.list.Count; j++) {
						SettlementItem instanceItem = new SettlementItem();
						instanceItem.itemType = 0; // 自己
						JSONObject itemBody = huCards2[j];
						List<int> uids = new List<int>();
						JSONObject uidsBody = itemBody[0];

						for (int k = 0; k < uidsBody.list.Count; k++) {
							int uidItem = (int)uidsBody[k].n;
							for (int uidJ = 0; uidJ < BoardControl.Instance.tmpUsers.Length; uidJ++) {
								if (BoardControl.Instance.tmpUsers[uidJ].uid == uidItem) {
									instanceItem.bePosition = BoardControl.Instance.tmpUsers[uidJ].chair;
								}
							}
							uids.Add(uidItem);
						}

						instanceItem.uids = uids.ToArray();
						instanceItem.score = (int)itemBody[1].n;
						JSONObject typeBody = itemBody[2];
						List<int> cardTypes = new List<int>();
						for (int heji = 0; heji < typeBody.list.Count; heji++) {
							cardTypes.Add((int)typeBody.list[heji].n);
						}
						instanceItem.cardTypes = cardTypes.ToArray();
						item.Items.Add(instanceItem);
					}
				}
			}
		}
		BoardControl.Instance.GameEnd();
	}

	private void ProcessError(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		int errCode = (int)body[0].n;
		// For error code 114, input is unlocked only when the standing hand size leaves remainder
		// 2 mod 3, e.g. 14 cards.
		if (errCode == 114 && playerControl.instance.standCards.Count % 3 == 2)
			UIManager.instance.shielding = false;
	}

	/// <summary>
	/// Sent only in server mode; the uid is parsed to a number for the body.
	/// </summary>
	public void UserReady() {
		if (GlobalSCMJ.server) {
			JSONObject msg = new JSONObject();
			msg.AddField("type", "game");
			msg.AddField("tag", "ready");
			msg.AddField("body", int.Parse(ZentezaUser.Instance.uid));
			SendPackageWithJson(0, msg);
		}
	}

	/// <summary>
	/// Rebuilds the table after a reconnect from fifteen positional fields (sta through end): fills
	/// each seat's Reenter entry in run2List, deals the local hand, restores suit choices and hu
	/// state, stores the pending settlement rows, restores the local action prompt and replays the
	/// suit-choice stage.
	/// </summary>
	private void ProcessReenter(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		int sta = (int)body[0].n;
		int time = (int)body[1].n;
		int dao_uid = (int)body[2].n;
		int bet = (int)body[3].n;
		// The remaining-card label shows body[4] plus one, e.g. 40 is shown as 41.
		int pai = (int)body[4].n + 1;
		List<JSONObject> pengList = body[5].list;
		List<JSONObject> handPai = body[6].list;
		List<JSONObject> outPai = body[7].list;
		List<JSONObject> huPai = body[8].list;
		int zhuang_uid = (int)body[9].n;
		int mo_uid = (int)body[10].n;
		int moCard = (int)body[11].n;
		List<JSONObject> caozuoList = body[12].list;
		List<JSONObject> dingQueList = body[13].list;

		JSONObject end = body[14];
		int dao = GetChair(dao_uid);
		int zhuang = GetChair(zhuang_uid);
		int mo = GetChair(mo_uid);
		UIManager.instance.UpdatePAILeft(pai);
		UIManager.instance.UpdateDifen(bet);
		// The turn marker goes to the local seat whenever it is either zhuang or mo.
		if (zhuang == 0 || mo == 0) {
			UIManager.instance.SetZhuang(0);
		} else {
			UIManager.instance.SetZhuang(zhuang);
		}
		SetCountdown(time);
		for (int i = 0; i < pengList.Count; i++) {
			List<JSONObject> member = pengList[i].list;
			int uid = (int)member[0].n;
			Reenter ri = GetRun2(BoardControl.Instance.run2List, uid);
			// Each peng entry is [cards, fromUid, optional subIndex] and is stored as the cards
			// followed by fromChair and subIndex when present; e.g. [[15,15,15], uid at chair 2]
			// becomes [15,15,15,2]. fromChair defaults to 0 when the uid is not found.
			if (member[1].ToString() != "[null]") {
				List<JSONObject> arr = member[1].list;
				for (int j = 0; j < arr.Count; j++) {
					List<JSONObject> tmp = arr[j].list[0].list;
					List<int> items = new List<int>();
					for (int c = 0; c < tmp.Count; c++) {
						items.Add((int)tmp[c].n);
					}
					int fromUid = (int)arr[j].list[1].n;
					int fromChair = 0;
					for (int k = 0; k < BoardControl.Instance.users.Length; k++) {
						if (BoardControl.Instance.users[k].uid == fromUid) {
							fromChair = BoardControl.Instance.users[k].chair;
							break;
						}
					}
					items.Add(fromChair);
					int subIndex = 0;
					if (arr[j].list.Count > 2) {
						subIndex = (int)arr[j].list[2].n;
						items.Add(subIndex);
					}
					// Only local melds without a subIndex are added to pengCards, keyed by their
					// first card.
					if (ri.chair == 0 && subIndex == 0) {
						SCMJPlayer player = BoardControl.players[0];
						//整数的pengCards
						ListUtils.ListInsert(player.pengCards, items[0]);
					}
					ri.showCards.Add(items.ToArray());
				}
			}
		}
		for (int i = 0; i < outPai.Count; i++) {
			List<JSONObject> member = outPai[i].list;
			int uid = (int)member[0].n;
			Reenter ri = GetRun2(BoardControl.Instance.run2List, uid);
			UnityEngine.Debug.LogFormat("run2: {0}, {1}", ri, uid);
			if (ri.chair == zhuang) {
				ri.outCard = true;
			}
			if (member[1].ToString() != "[null]") {
				List<JSONObject> arr = member[1].list;
				for (int j = 0; j < arr.Count; j++) {
					ListUtils.ListAppend(ri.outCards, (int)arr[j].n);
				}
			}
		}
		for (int i = 0; i < huPai.Count; i++) {
			List<JSONObject> member = huPai[i].list;
			int uid = (int)member[0].n;
			Reenter ri = GetRun2(BoardControl.Instance.run2List, uid);
			if (member[1].ToString() != "[null]") {
				List<JSONObject> arr = member[1].list;
				for (int j = 0; j < arr.Count; j++) {
					List<JSONObject> tmp = arr[j].list;
					int huValue = (int)tmp[0].n;
					int huType = (int)tmp[1].n;
					int fromUid = (int)tmp[2].n;
					// fromChair stays -1 for an unknown uid, and the stored triple carries the
					// chair in place of the uid.
					int fromChair = -1;
					for (int k = 0; k < BoardControl.Instance.users.Length; k++) {
						if (BoardControl.Instance.users[k].uid == fromUid) {
							fromChair = BoardControl.Instance.users[k].chair;
							break;
						}
					}
					fromUid = fromChair;
					ri.huedCards.Add(new int[] {
						huValue, huType, fromUid
					});
				}
			}
		}


		for (int i = 0; i < BoardControl.Instance.run2List.Count; i++) {
			Reenter ri = BoardControl.Instance.run2List[i];
			//计算单人杠碰摸人数
			int caoZuoNum = 13;
			for (int j = 0; j < ri.showCards.Count; j++) {
				caoZuoNum = caoZuoNum - 3;
			}
			ri.handCards[0] = 0;
			//全是手牌牌张，自己是摸完牌从其他人中拿得，否则就是剩余的牌是摸的牌，对应手牌
			if (ri.chair == 0) {
				for (int j = 0; j < handPai.Count; j++) {
					int value = (int)handPai[j].n;
					ListUtils.ListAppend(ri.handCards, value);
				}
				// A count with remainder 2 mod 3 means the local hand holds a freshly drawn card:
				// the last card is split off as moCard and nCardTakenNow and the count shrinks by
				// one; e.g. 14 cards leave 13 dealt plus the drawn card.
				if (ri.handCards[0] % 3 == 2) {
					int last = ri.handCards[ri.handCards[0]];
					BoardControl.players[0].nCardTakenNow = last;
					ri.handCards[0] = ri.handCards[0] - 1;
					ri.moCard = last;
				}
				BoardControl.players[0].DealCard(ri.handCards);
			} else {
				for (int j = 0; j < caoZuoNum; j++) {
					ListUtils.ListAppend(ri.handCards, 11);
				}
				// Another seat gets a drawn card only when it is both zhuang and mo.
				if (ri.chair == zhuang && zhuang == mo) {
					ri.moCard = 11;
				}
			}
		}

		//自己已经定缺 不用显示动效
		for (int i = 0; i < dingQueList.Count; i++) {
			List<JSONObject> tmp = dingQueList[i].list;
			int uid = (int)tmp[0].n;
			int state = (int)tmp[1].n;
			int cardType = (int)tmp[2].n;
			int _money = (int)tmp[3].n;
			int chair = GetChair(uid);
			BoardControl.players[chair].sDingQue.bRecv = true;
			BoardControl.players[chair].sDingQue.nCardType = cardType;
			// state 2 marks the seat as won with BLOOD_HU; any other value resets it to NONE. For
			// the local seat, state 1 turns auto-play on.
			BoardControl.players[chair].HuEd = (state == 2) ? true : false;
			BoardControl.players[chair].nState = (PlayerStatus)((state == 2) ? (int)PlayerStatus.BLOOD_HU : (int)PlayerStatus.NONE);
			BoardControl.players[chair].sDingQue.nCardType = cardType;
			BoardControl.players[chair].money = _money;
			if (chair == 0) {
				if (state == 1) {
					playerControl.instance.UpdateHookState(true);
				} else if (state == 2) {
					UIManager.instance.AllBlack(chair);
				}
				UIManager.instance.PlayerDingQue(0);
			}
		}

		// Settlement rows are parsed as in ProcessEnd, but the search stops at the first matching
		// uid, using users for "qt" rows and Players for "hu" rows; the result goes to
		// tmpSettlements.
		List<SettlementItem> end2 = new List<SettlementItem>();
		if (end.ToString() != "[null]") {
			JSONObject qtCards = end["qt"];
			if (qtCards.ToString() != "[null]") {
				for (int j = 0; j < qtCards.list.Count; j++) {
					SettlementItem instanceItem = new SettlementItem();
					instanceItem.itemType = 1; // 其他玩家
					JSONObject itemBody = qtCards[j];
					List<int> uids = new List<int>();
					JSONObject uidsBody = itemBody[0];

					for (int k = 0; k < uidsBody.list.Count; k++) {
						int uidItem = (int)uidsBody[k].n;
						//站位
						for (int uidJ = 0; uidJ < BoardControl.Instance.users.Length; uidJ++) {
							if (BoardControl.Instance.users[uidJ].uid == uidItem) {
								instanceItem.bePosition = BoardControl.Instance.users[uidJ].chair;
								break;
							}
						}
						uids.Add(uidItem);
					}

					instanceItem.uids = uids.ToArray();
					instanceItem.score = (int)itemBody[1].n;

					JSONObject typeBody = itemBody[2];
					List<int> cardTypes = new List<int>();
					//牌型
					for (int heji = 0; heji < typeBody.list.Count; heji++) {
						cardTypes.Add((int)typeBody.list[heji].n);
					}
					instanceItem.cardTypes = cardTypes.ToArray();

					end2.Add(instanceItem);
				}
			}

			//胡牌玩家牌（支持多人和一炮多响）
			JSONObject huCards2 = end["hu"];
			if (huCards2.ToString() != "[null]") {
				for (int j = 0; j < huCards2.list.Count; j++) {
					SettlementItem instanceItem = new SettlementItem();
					instanceItem.itemType = 0; // 自己
					JSONObject itemBody = huCards2[j];
					List<int> uids = new List<int>();
					JSONObject uidsBody = itemBody[0];

					for (int k = 0; k < uidsBody.list.Count; k++) {
						int uidItem = (int)uidsBody[k].n;
						for (int uidJ = 0; uidJ < BoardControl.Instance.Players.Length; uidJ++) {
							if (BoardControl.Instance.Players[uidJ].uid == uidItem) {
								instanceItem.bePosition = BoardControl.Instance.Players[uidJ].chair;
								break;
							}
						}
						uids.Add(uidItem);
					}

					instanceItem.uids = uids.ToArray();
					instanceItem.score = (int)itemBody[1].n;
					JSONObject typeBody = itemBody[2];
					List<int> cardTypes = new List<int>();
					for (int heji = 0; heji < typeBody.list.Count; heji++) {
						cardTypes.Add((int)typeBody.list[heji].n);
					}
					instanceItem.cardTypes = cardTypes.ToArray();
					end2.Add(instanceItem);
				}
			}

			BoardControl.Instance.tmpSettlements = end2;
		}

		//PG杠
		//根据换班状况来确定操作动效
		if ((mo == 0 && body[12].ToString() != "[null]")) {
			if (caozuoList[0].n > 0 || caozuoList[1].n > 0 || caozuoList[2].n > 0 || caozuoList[3].n > 0) {
				if (BoardControl.players[0].nCardTakenNow != 255) {
					BoardControl.players[dao].gangpaiType = 1;
					BoardControl.players[dao].caoZuoCard = BoardControl.players[0].nCardTakenNow;
				} else {
					BoardControl.players[dao].gangpaiType = 2;
					BoardControl.players[dao].caoZuoCard = moCard;
				}
				BoardControl.players[dao].CaoZuo(caozuoList, dao);
				SetCountdown(0);
				UIManager.instance.SetZhuang(0);
			} else {
				// With no positive flag, input is unlocked instead.
				UIManager.instance.shielding = false;
			}
			// Options at index 7 are rebuilt only when dao is the local seat.
			if (dao == 0 && caozuoList.Count > 7) {
				List<JSONObject> optCards = caozuoList[7].list;
				BoardControl.players[0].optCards.Clear();
				if (optCards[0].ToString() != "null") {
					for (int i = 0; i < optCards.Count; i++) {
						List<JSONObject> item = optCards[i].list;
						int tingPoint = (int)item[0].n;
						for (int j = 0; j < item[1].list.Count; j++) {
							List<JSONObject> item2 = item[1].list[j].list;
							BoardControl.players[0].optCards.Add(new int[] {
								tingPoint, (int)item2[0].n, (int)item2[1].n, (int)item2[2].n
							});
						}
					}
				}
			}
		}
		//定缺动效
		if (GlobalSCMJ.server) {
			// DingQueTag.No reopens the suit-choice display; AllDo marks every player as received,
			// shows the finished icons and sets auto-play.
			if (sta == (int)DingQueTag.No) {
				BoardControl.Instance.ShowDingQue();
			} else if (sta == (int)DingQueTag.AllDo) {
				foreach (var item in BoardControl.players) {
					//定缺结束
					item.sDingQue.bRecv = true;
				}
				HeadControl.instance.DqFinish(DingQueTag.AllDo);
				HeadControl.instance.ShowDQIcon();
				UIManager.instance.isTuoGuan = true;
			}
			BoardControl.Instance.ClickStartButton(false);
		}
	}

	/// <summary>
	/// Sets CJState to 1, so ProcessMessage drops everything but "run2", hides the start button,
	/// and starts SendCJ.
	/// </summary>
	void ProcessCJ(JSONObject messageObj) {
		BoardControl.Instance.CJState = 1;
		StartControl.Instance.startButton.SetActive(false);
		HeadControl.instance.GamePlaying();
		StartCoroutine(SendCJ());
	}
	/// <summary>
	/// Waits half a second, sends a message carrying only the "cj" tag, then moves CJState to 2.
	/// </summary>
	IEnumerator SendCJ() {
		yield return new WaitForSeconds(0.5f);
		JSONObject cj = new JSONObject();
		cj.AddField("tag", "cj");
		SendPackageWithJson(0, cj);
		BoardControl.Instance.CJState = 2;
	}

	/// <summary>
	/// Returns the first entry with the uid, or null when none matches.
	/// </summary>
	Reenter GetRun2(List<Reenter> run2List, int uid) {
		Reenter ri = null;
		for (int i = 0; i < run2List.Count; i++) {
			if (run2List[i].uid == uid) {
				ri = run2List[i];
				break;
			}
		}
		return ri;
	}

	/// <summary>
	/// Clears every player uid to -1, collects members into a four-slot array by server position,
	/// then maps each position to a local seat relative to the local player's position through
	/// GetChairPostion, so the local player lands in seat 0.
	/// </summary>
	private void ProcessEnter(JSONObject messageObj) {
		JSONObject body = messageObj["body"];
		// 处理桌信息
		List<JSONObject> users = body["memberinfos"].list;
		Debug.Log("enter: " + messageObj.ToString());
		// 清除users信息
		for (int i = 0; i < 4; i++) {
			BoardControl.players[i].uid = -1;
		}
		int fetch = -1;
		UserData[] oldUsers = new UserData[4];

		foreach (JSONObject value in users) {
			if (value != null) {
				int uid = (int)value["uid"].n;
				string bagmoney = value["bag_money"].ToString();
				string nickname = value["nickname"].str;
				int avatar_no = (int)value["avatar_no"].n;
				int position = (int)value["position"].n;
				string level = value["level"].ToString();
				bool isready = value["ready"].b;
				//测试男女头像，动态生成
				bool sex = avatar_no % 2 == 0;
				if (uid.ToString() == ZentezaUser.Instance.uid) {
					fetch = position;
					HeadControl.instance.GameReady(true);
					//测试男女头像，动态生成
					if (GlobalSCMJ.IsPcPlatform) {
						ZentezaUser.Instance.nickname = nickname;
						ZentezaUser.Instance.avatarNo = avatar_no;
						ZentezaUser.Instance.sex = sex;
					}
				}
				UserData user1 = new UserData() {
					uid = uid,
					avatar_no = avatar_no,
					position = position,
					nickname = nickname,
					bagmoney = bagmoney,
					ready = isready,
					//测试男女头像，动态生成
					sex = sex
				};
				// position indexes the four-slot array, so it must be between 0 and 3.
				oldUsers[user1.position] = user1;
			}
		}

		for (int i = 0; i < 4; i++) {
			if (oldUsers[i] != null) {
				int localIndex = GetChairPostion(fetch, i);
				BoardControl.Instance.users[localIndex] = oldUsers[i];
			}
		}

		JSONObject deskInfo = body["deskinfo"];
		// Desk limits are stored before SetBetScore so the slot machine can read them.
		BoardControl.Instance.topMoney = (int)deskInfo["top_money"].n;
		BoardControl.Instance.unitMoney = (int)deskInfo["unit_money"].n;
		SlotMachine.Instance.SetBetScore();
		oldUsers = null;
		AddAllPlayer();
	}

	private void ProcessCome(JSONObject messageObj) {
		Debug.Log(messageObj.ToString());
		JSONObject body = messageObj["body"];
		JSONObject memberinfo = body["memberinfo"];
		AddPlayer(memberinfo);
		if (!HeadControl.instance.updateLocked) {
			mainGameMusic.instance.PlayerIn();
		}
	}

	/// <summary>
	/// Places a newly arrived member at the local seat derived from the local player's server
	/// position in users[0], then runs AddAllPlayer.
	/// </summary>
	private void AddPlayer(JSONObject memberinfo) {
		int uid = (int)memberinfo["uid"].n;
		string bagmoney = memberinfo["bag_money"].ToString();
		string nickname = memberinfo["nickname"].str;
		int avatar_no = (int)memberinfo["avatar_no"].n;
		string level = memberinfo["level"].ToString();
		int position = (int)memberinfo["position"].n;
		bool isready = memberinfo["ready"].b;
		UserData user1 = new UserData() {
			uid = uid,
			avatar_no = avatar_no,
			position = position,
			nickname = nickname,
			bagmoney = bagmoney,
			ready = isready
		};

		int fug = GetPlayerPosition();
		int cp = GetChairPostion(fug, position);

		BoardControl.Instance.users[cp] = user1;
		AddAllPlayer();
	}

	/// <summary>
	/// For each occupied seat whose player uid differs from the stored user, copies uid, seat index
	/// as chair, and sex into players and run2List and refreshes the head; seats already matching
	/// are skipped, so repeated calls leave them as they are. allPlayerEnter is true only when all
	/// four seats are filled.
	/// </summary>
	private void AddAllPlayer() {
		int entered = 0;
		for (int i = 0; i < 4; i++) {
			if (BoardControl.Instance.users[i] != null) {
				if (BoardControl.players[i].uid != BoardControl.Instance.users[i].uid) {
					BoardControl.Instance.users[i].chair = i;
					BoardControl.players[i].uid = BoardControl.Instance.users[i].uid;
					BoardControl.players[i].chair = i;
					//测试男女头像，动态生成
					BoardControl.players[i].sex = BoardControl.Instance.users[i].sex;
					BoardControl.Instance.run2List[i].chair = BoardControl.players[i].chair;
					BoardControl.Instance.run2List[i].uid = BoardControl.players[i].uid;
					HeadControl.instance.UpdatePlayer(i);
					Debug.LogFormat("Add Player: {0}, chair: {1}, sex: {2}", BoardControl.Instance.users[i].uid, i, BoardControl.Instance.users[i].sex);
				}
				entered++;
			}
		}
		if (entered == 4) {
			BoardControl.Instance.allPlayerEnter = true;
		} else {
			BoardControl.Instance.allPlayerEnter = false;
		}
		int readyCount = 0;
		for (int i = 0; i < 4; i++) {
			if (BoardControl.Instance.users[i] != null && BoardControl.Instance.users[i].ready) {
				readyCount++;
			}
		}
		if (readyCount == 4) {
			HeadControl.instance.WaitTipsAnim(false);
		} else {
			HeadControl.instance.WaitTipsAnim(true);
		}
	}

	void ProcessLeave(JSONObject messageObj) {
		int uid = (int)messageObj["body"].n;
		// On the PC platform the method returns before changing any seat.
		if (GlobalSCMJ.IsPcPlatform) {
			return;
		}
		for (int i = 0; i < BoardControl.Instance.users.Length; i++) {
			if (BoardControl.Instance.users[i] != null && BoardControl.Instance.users[i].uid == uid) {
				HeadControl.instance.HidePlayer(i);
				BoardControl.players[i].uid = -1;
				BoardControl.Instance.users[i] = null;
				break;
			}
		}
		Debug.Log(messageObj.ToString() + " " + Time.realtimeSinceStartup);
		// For the local uid, a leave within 1 second of SendChangeDesk, or while GameOver2 is
		// showing, quits directly; e.g. a request sent at 100.0 and a leave at 100.8 quits.
		// Otherwise a confirmation panel is shown.
		if (uid.ToString() == ZentezaUser.Instance.uid) {
			if (Time.realtimeSinceStartup - sendChangeDeskTime <= 1.0f
				|| UIManager.instance.GameOver2.activeInHierarchy) {
				BoardControl.Instance.UserQuit(true);
			} else {
				UIManager.instance.confirmTips.SetActive(true);
			}
		} else {
			BoardControl.Instance.allPlayerEnter = false;
			HeadControl.instance.WaitTipsAnim(true);
			if (!HeadControl.instance.updateLocked) {
				mainGameMusic.instance.PlayerOut();
			}
		}
	}

	/// <summary>
	/// Returns the local player's server position, or -1 with an error log when seat 0 is empty.
	/// </summary>
	int GetPlayerPosition() {
		int result = -1;
		if (BoardControl.Instance.users[0] != null) {
			result = BoardControl.Instance.users[0].position;
		} else {
			Debug.LogError("no main player");
		}
		return result;
	}

	/// <summary>
	/// Returns 0 when both positions are equal; otherwise counts how many AntiClock steps it takes
	/// to go from the local position to the target, and the loop ends only once AntiClock reaches
	/// the target.
	/// </summary>
	int GetChairPostion(int playerPosition, int position) {
		int result = 0;
		int start = playerPosition;
		if (playerPosition == position) {
			return 0;
		}
		do {
			result++;
			start = SCMJPlayer.AntiClock(start);
		} while (start != position);
		return result;
	}

	/// <summary>
	/// The body carries the uid as its string value.
	/// </summary>
	void UserLeave() {
		JSONObject leave = new JSONObject();
		leave.AddField("type", "game");
		leave.AddField("tag", "leave");
		leave.AddField("body", ZentezaUser.Instance.uid);
		SendPackageWithJson(0, leave);
	}

	/// <summary>
	/// An nCardtype of -1 keeps the suit type already stored for the local seat; the body always
	/// sends the type stored for the given chair.
	/// </summary>
	public void SendDq(int chair, int nCardtype = -1) {
		//定缺操作
		if (nCardtype != -1) {
			BoardControl.players[0].sDingQue.nCardType = nCardtype;
		}
		JSONObject msg = new JSONObject();
		msg.AddField("type", "scmjxh");
		//定缺的消息
		msg.AddField("tag", "dq");
		msg.AddField("body", BoardControl.players[chair].sDingQue.nCardType);
		msg.AddField("result", string.Empty);
		Debug.Log(msg.ToString() + Time.realtimeSinceStartup);

		//发送定缺协议
		SendPackageWithJson(chair, msg);
	}


	public void SendContinue() {
		//继续游戏
		JSONObject msg = new JSONObject();
		msg.AddField("type", "game");
		msg.AddField("tag", "continue");
		SendPackageWithJson(0, msg);
		Debug.Log(msg);
	}

	public void UserQuit() {
		//退出房间
		JSONObject msg = new JSONObject();
		msg.AddField("type", "game");
		msg.AddField("tag", "quit");
		SendPackageWithJson(0, msg);
	}

	/// <summary>
	/// Checks flags in the order hu, peng, gang, pass and sends tag "f" with body [1], [2,[card]],
	/// [3,[card]] or [0,[]]. If none of those is set, selectcaozuo[4] sends tag "t" with body 2.
	/// Afterwards every flag is cleared in place, so the caller's array is reset.
	/// </summary>
	public void SendChooseAction(int chair, bool[] selectcaozuo, int nCard = 0) {
		//碰杠胡过
		if (selectcaozuo[0] || selectcaozuo[1] || selectcaozuo[2] || selectcaozuo[5]) {
			JSONObject msg = new JSONObject(JSONObject.Type.ARRAY);

			if (selectcaozuo[0]) { // 胡
				msg.Add(1);
			} else if (selectcaozuo[1] || selectcaozuo[2]) {
				JSONObject arr1 = new JSONObject(JSONObject.Type.ARRAY);
				arr1.Add(nCard);
				if (selectcaozuo[1]) { // 碰
					msg.Add(2);
				} else if (selectcaozuo[2]) { // 杠
					msg.Add(3);
				}
				msg.Add(arr1);
			} else if (selectcaozuo[5]) { // 过
				JSONObject arr1 = new JSONObject("[]");
				msg.Add(0); // 消息类型
				msg.Add(arr1);
			}
			JSONObject msgToSend = new JSONObject();
			msgToSend.AddField("type", "scmjxh");
			msgToSend.AddField("tag", "f");
			msgToSend.AddField("body", msg);
			Debug.Log(chair + "," + msgToSend.ToString());
			SendPackageWithJson(chair, msgToSend);
		} else if (selectcaozuo[4]) { // 听牌
			JSONObject msgToSend = new JSONObject();
			msgToSend.AddField("type", "scmjxh");
			msgToSend.AddField("tag", "t");
			msgToSend.AddField("body", 2);
			SendPackageWithJson(chair, msgToSend);
		}

		//发送后处理响应
		for (int i = 0; i < selectcaozuo.Length; i++) {
			selectcaozuo[i] = false;
		}
	}

	/// <summary>
	/// Sends the player's currently selected card as the discard.
	/// </summary>
	public void SendOutCard(int chair = 0) {
		//出牌处理
		int value = BoardControl.players[chair].selectedCard;
		JSONObject msg = new JSONObject();
		msg.AddField("type", "scmjxh");
		msg.AddField("tag", "o");
		msg.AddField("body", value);
		SendPackageWithJson(chair, msg);
		if (chair == 0) {
			Debug.LogFormat("Send Out:{0}, {1} ", chair, msg.ToString());
		}
	}

	public void SendChangeDesk() {
		// The time is recorded before sending, so ProcessLeave can match the resulting leave
		// message against it.
		sendChangeDeskTime = Time.realtimeSinceStartup;
		JSONObject msg = new JSONObject();
		msg.AddField("type", "game");
		msg.AddField("tag", "changedesk");
		Debug.Log(msg.ToString());
		SendPackageWithJson(0, msg);
		GameOverControl.Instance.userClick = true;
	}

	public void SendHurry(int index) {
		JSONObject msg = new JSONObject();
		msg.AddField("type", "game");
		msg.AddField("tag", "hurry");
		JSONObject bodyMsg = new JSONObject();
		bodyMsg.AddField("hurry_index", index);
		msg.AddField("body", bodyMsg);
		SendPackageWithJson(0, msg);
	}

	public void SendRoll(float rate = 1f) {
		// Invariant culture keeps the decimal point a dot, e.g. 1.5 is written as "1.5" on every
		// locale.
		string msg = "{\"type\":\"scmjxh\",\"tag\":\"roll\",\"body\":" + rate.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}";
		SendPackageWithJson(0, msg);
		Debug.Log(msg);
	}

	public void SendTG(int status = 0) {
		JSONObject msg = new JSONObject();
		msg.AddField("type", "scmjxh");
		msg.AddField("tag", "t");
		msg.AddField("body", status); //0:不托管 1:托管
		SendPackageWithJson(0, msg);
		Debug.Log(msg);
	}

	/// <summary>
	/// Routing depends only on GlobalSCMJ.IsPcPlatform: PC builds send the serialized text through
	/// windowsProcess, others pass the JSONObject to BoardControl.
	/// </summary>
	private void SendPackageWithJson(int chair, JSONObject message) {
		if (GlobalSCMJ.IsPcPlatform) {
			BoardControl.Instance.windowsProcess.SendPackage(message.ToString());
		} else {
			BoardControl.Instance.SendPackageWithJson(message);
		}
	}
	/// <summary>
	/// Same routing for prebuilt JSON text, which non-PC builds send as a raw string through
	/// BoardControl.SendPackage.
	/// </summary>
	private void SendPackageWithJson(int chair, string message) {
		if (GlobalSCMJ.IsPcPlatform) {
			BoardControl.Instance.windowsProcess.SendPackage(message.ToString());
		} else {
			BoardControl.Instance.SendPackage(message);
		}
	}
}
