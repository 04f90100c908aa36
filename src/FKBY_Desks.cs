/*
 * Drives the table-selection scene: it connects to the room, either through an added room-server
 * component or the shared socket manager, then receives the seat list and builds scrollable hall
 * slots holding desk objects with seated characters. Server messages arrive in
 * SocketReceiveMessage, which dispatches by type and tag to handlers that seat or remove
 * characters, mark desks as playing, or leave for the game scene. mapDesk is filled by
 * ProcessSeatlist, and the later sit, stand, begin and end handlers look desks up in it, so they
 * depend on a seat list having arrived first. A slider, arrow buttons and a drag area scroll
 * through the halls, and Update raycasts from the mouse to highlight and pick seats.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Altelix.Debuger;
using UnityEngine;

public class FKBY_Desks : MonoBehaviour, SocketListener
{
	public GameType mGameType;
	public DeskType mDeskType = DeskType.DeskType_3;
	public UILabel kRoomTitle;
	public Transform vDesks;
	public GameObject vHall;
	private GameObject vPeronal;
	public GameObject kQuickPlayButton;
	public GameObject kBackButton;
	
	public UISlider slider;
	/// <summary>
	/// Holds the starting value of mSpeed so it can be restored each time an arrow is released,
	/// undoing the acceleration built up in MoveDesks.
	/// </summary>
	private float speed;
	public float mSpeed = 1.0f;
	/// <summary>
	/// Scroll sign used by MoveDesks: -1 while the left arrow is held, 1 while the right arrow is
	/// held.
	/// </summary>
	private int direction;
	public UIButton kLeftButton;
	public UIButton kRightButton;
	
	public Material hoverMat;
	public Material disabledMat;
	public Camera mCamera;
	public GameObject enter;
	public GameObject Fake;
	public GameObject dragCollider;
	
	/// <summary>
	/// True while the drag area is being dragged, and for 0.1 s after it is released; Update
	/// ignores seat clicks while it is set.
	/// </summary>
	private bool isPress = false;
	
	/// <summary>
	/// Maps a desk id string to the desk object placed in a hall; rebuilt by every seat list.
	/// </summary>
	public Dictionary<string, Transform> mapDesk;
	/// <summary>
	/// Desk count divided by 12 (integer division), so hallNum + 1 hall slots are built; for
	/// example 30 desks give hallNum 2 and three halls.
	/// </summary>
	private int hallNum;
	private BYRoomServer roomServer;

	/// <summary>
	/// Slider distance between neighbouring hall slots, 1 / hallNum; with hallNum 2 each hall is
	/// 0.5 apart on the slider.
	/// </summary>
	private float mDelta;
	private float clickTime = 2f;
	private bool clickBack = false;

	private int m_ReconnectCount;

	// Use this for initialization
	private void Start ()
	{
		// The child named Desk is the template that ProcessSeatlist clones once per desk.
		vPeronal = transform.Find ("Desk").gameObject;

		float whRatio = (float)System.Convert.ToDouble (Screen.width) / (float)System.Convert.ToDouble (Screen.height);
		// Screens narrower than this width-to-height ratio get a different field of view; wider
		// screens keep the camera's own setting.
		if (whRatio < 1.4953271f) {
			mCamera.fieldOfView = 21.5f;

		}

		mGameType = PlatformGameDefine.game.GameIconType;
		mDeskType = PlatformGameDefine.game.GameDeskType;
		kRoomTitle.text = "[b]" + SocketConnectInfo.Instance.roomTitle;
		// In the desk-less mode there is nothing to quick-seat into, so the button is hidden
		// instead of wired up.
		if (mDeskType == DeskType.DeskType_All) {
			kQuickPlayButton.SetActive (false);
		} else {
			UIEventListener.Get (kQuickPlayButton).onClick = ButtonQuickHandle;
		}

		if (kBackButton != null) {
			kBackButton.gameObject.SetActive (true);
			UIEventListener.Get (kBackButton).onClick = ButtonBackHandle;
		}

		speed = mSpeed;
		// All three controls share one press handler, which tells them apart by GameObject name.
		UIEventListener.Get (kLeftButton.gameObject).onPress = ButtonOnPressHandle;
		UIEventListener.Get (kRightButton.gameObject).onPress = ButtonOnPressHandle;
		UIEventListener.Get (dragCollider).onPress = ButtonOnPressHandle;
		UIEventListener.Get (dragCollider).onDrag = ButtonOnDragHandle;
		// In client mode the added room-server component carries messages and calls back into this
		// listener; otherwise a progress HUD is shown while DoSocketConnect opens the socket.
		if (Global.IsClient) {
			roomServer = gameObject.AddComponent<BYRoomServer> ();
			roomServer.socketListener = this;
		} else {

			UIHelper.ShowProgressHUD (gameObject, "CheckOverTime");
			StartCoroutine (DoSocketConnect ());
		}
	}

	private void OnDestroy ()
	{
		BYResourceManager.UnLoadAssetBundle ("Desk", true, false);
	}

	/// <summary>
	/// Sends through the room-server component when Start created one, otherwise through the shared
	/// socket manager.
	/// </summary>
	private void SendPackage (string message)
	{
		if (roomServer != null) {
			roomServer.SendMessage (message);
		} else {
			SocketManager socketManager = SocketManager.Instance;
			socketManager.SendPackage (message);
		}
	}

	/// <summary>
	/// Press and release of the arrows start and stop MoveDesks; release of the drag area schedules
	/// isOver after 0.1 s, so isPress stays set through the frame in which the mouse or touch lifts
	/// and Update does not treat the end of a drag as a seat click.
	/// </summary>
	public void ButtonOnPressHandle (GameObject go, bool state)
	{
		if (kLeftButton.name.Equals (go.name)) {
			if (state) {
				direction = -1;
				// The coroutine is started by name so that StopCoroutine with the same name can
				// stop it on release.
				StartCoroutine ("MoveDesks");
				kRightButton.normalSprite = "arrow1";
			} else {
				AudioHelper.getInstance ().PlayOnClickAudio ("onDrag");
				mSpeed = speed;
				StopCoroutine ("MoveDesks");
			}
		} else if (kRightButton.name.Equals (go.name)) {
			if (state) {
				direction = 1;
				StartCoroutine ("MoveDesks");

				kLeftButton.normalSprite = "arrow1";
			} else {
				AudioHelper.getInstance ().PlayOnClickAudio ("onDrag");
				mSpeed = speed;
				StopCoroutine ("MoveDesks");
			}
		} else if (dragCollider.name.Equals (go.name) && !state) {
			Invoke ("isOver",0.1f);
		}
	}

	private void ButtonOnDragHandle (GameObject go, Vector2 delta)
	{
		isPress = true;
	}
	 
	private void isOver(){
		isPress = false;
	}

	/// <summary>
	/// Runs once per frame until stopped, speeding up as it goes: with mSpeed starting at 1, the
	/// first frame adds 0.05 and moves the slider by 1.05 × 0.001, the tenth frame by 1.5 × 0.001.
	/// At either end the arrow pointing past the end gets sprite arrow0 and the other gets arrow1.
	/// </summary>
	private IEnumerator MoveDesks ()
	{
		while (true) {
			yield return new WaitForEndOfFrame ();
			mSpeed += 0.05f;
			slider.value += mSpeed * direction * 0.001f;
			if (slider.value <= 0.0f) {
				kLeftButton.normalSprite = "arrow0";
				kRightButton.normalSprite = "arrow1";
			} else if (slider.value >= 1.0f) {
				kLeftButton.normalSprite = "arrow1";
				kRightButton.normalSprite = "arrow0";
			}
		}
	}

	/// <summary>
	/// Sets the arrow sprites from the slider position, with small margins: below 0.01 only the
	/// left arrow shows the end sprite, above 0.99 only the right one does, and in between both
	/// show arrow1.
	/// </summary>
	public void OnValueSprite ()
	{
		if (slider.value < 0.01f) {
			kLeftButton.normalSprite = "arrow0";
			kRightButton.normalSprite = "arrow1";
		} else if (slider.value > 0.99f) {
			kLeftButton.normalSprite = "arrow1";
			kRightButton.normalSprite = "arrow0";
		} else {
			kLeftButton.normalSprite = "arrow1";
			kRightButton.normalSprite = "arrow1";
		}
	}

	/// <summary>
	/// Converts the slider position to a slot index and keeps a band of hall slots visible around
	/// it. It shows the first child of the slots at value and value + 2, hides those at value - 1
	/// and value + 3 when they exist, and leaves value + 1 as it was. Example with hallNum 2 and
	/// slider 0.5: value is 1, so slots 1 and 3 are shown and slots 0 and 4 are hidden.
	/// </summary>
	public void OnValueSetActive ()
	{
		int value = Mathf.RoundToInt (slider.value / mDelta);
		if (value == 0) {
			vDesks.GetChild (value).GetChild (0).gameObject.SetActive (true);
			vDesks.GetChild (value + 2).GetChild (0).gameObject.SetActive (true);
			if (vDesks.childCount > value + 3) {
				vDesks.GetChild (value + 3).GetChild (0).gameObject.SetActive (false);
			}
		} else if (value == hallNum) {
			vDesks.GetChild (value).GetChild (0).gameObject.SetActive (true);
			vDesks.GetChild (value + 2).GetChild (0).gameObject.SetActive (true);
			vDesks.GetChild (value - 1).GetChild (0).gameObject.SetActive (false);
		} else {
			vDesks.GetChild (value).GetChild (0).gameObject.SetActive (true);
			vDesks.GetChild (value + 2).GetChild (0).gameObject.SetActive (true);
			vDesks.GetChild (value + 3).GetChild (0).gameObject.SetActive (false);
			vDesks.GetChild (value - 1).GetChild (0).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The listener is cleared before the disconnect, so the scene gets no callback during the
	/// disconnect. The PC build quits the application, while other platforms return to the
	/// selection scene.
	/// </summary>
	public void OnClickBack ()
	{
		SocketManager.Instance.socketListener = null;
		SocketManager.Instance.Disconnect ("Exit from the table.");
		
		if (Global.platform != Global.PlatformType.PlatformPC) {
			BYResourceManager.LoadLevel ("FKBY_Select");
		} else {
			Application.Quit ();
		}
	}

	public void ButtonBackHandle (GameObject go)
	{
		AudioHelper.getInstance ().PlayOnClickAudio ("onClick");
		OnClickBack ();
	}

	public void ButtonQuickHandle (GameObject go)
	{
		AudioHelper.getInstance ().PlayOnClickAudio ("onClick");
		OnQuickPlayButtonClick ();
	}

	private void OnQuickPlayButtonClick ()
	{
		// Desk "0" with seat -1 is the quick-play request, leaving the choice of table to the
		// server.
		DoSitDownClick ("0", -1);
	}

	public void ButtonSeatHandle (GameObject go)
	{
		AudioHelper.getInstance ().PlayOnClickAudio ("onClick");
		OnSeatButtonClick (go);
	}

	private void OnSeatButtonClick (GameObject seat)
	{
		DeskSeatInfo deskSeat = (DeskSeatInfo)seat.GetComponent (typeof(DeskSeatInfo));
		DoSitDownClick (deskSeat.deskId, deskSeat.seatId);
	}

	/// <summary>
	/// Builds a seatmatch/sit message whose body is an array of the desk id followed by the seat
	/// number, and sends it through SendPackage. The reply arrives later as on_sitdown or sit_fail.
	/// </summary>
	private void DoSitDownClick (string deskId, int seatId)
	{
		
		JSONObject param = new JSONObject (JSONObject.Type.ARRAY);
		param.Add (new JSONObject (deskId));

		//注意发送的是数值型，转化Decimal后加F，转换int类型后，snails的转化会处理失败。
		param.Add (new JSONObject (((float)seatId)));
		
		JSONObject msgBodyObj = new JSONObject ();
		msgBodyObj.AddField ("type", "seatmatch");
		msgBodyObj.AddField ("tag", "sit");
		msgBodyObj.AddField ("body", param);
		
		SendPackage (msgBodyObj.ToString ());
	}

	/// <summary>
	/// Dispatches each incoming message by its type and tag fields. Account failures turn into a
	/// prompt built from config text and end with the listener cleared. Seatmatch tags go to the
	/// seat handlers, and unknown seatmatch tags are ignored. The game/enter message switches to
	/// the game scene.
	/// </summary>
	public void SocketReceiveMessage (string message)
	{
		JSONObject messageObj = new JSONObject (message);
		string typeVal = messageObj ["type"].str;
		string tagVal = messageObj ["tag"].str;

		ZentezaTools.Log (typeVal + "====" + tagVal);
		
		if ("account".Equals (typeVal)) {
			if ("login_success".Equals (tagVal)) {
				ProcessAccountSucess (messageObj);
			} else if (tagVal.Contains ("login_failed_")) {
				string promptTxt = string.Empty;
				if ("login_failed_auth".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_auth");
				} else if ("login_failed_inactive".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_inactive");
				} else if ("login_failed_otherroom".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_otherroom");
				} else if ("login_failed_nomoney".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_nomoney");
					promptTxt += "\n";
					promptTxt += GameConfig.get ("Socket_login_failed_nomoney_min");
					// The no-money prompt ends with the room's minimum stake, appended after the
					// config text on a new line.
					promptTxt += SocketConnectInfo.Instance.roomMinMoney;
				} else if ("login_failed_nousemoney".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_nousemoney");
					promptTxt += "\n";
					promptTxt += GameConfig.get ("Socket_login_failed_nomoney_min");
					promptTxt += SocketConnectInfo.Instance.roomMinMoney;
				} else if ("login_failed_notexist".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_notexist");
				} else if ("login_failed_online".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_online");
				} else if ("login_failed_closed".Equals (tagVal)) {
					promptTxt = GameConfig.get ("Socket_login_failed_closed");
					// The closed-room prompt adds a reason only when the body carries a non-empty
					// string, which is unescaped before it is shown.
					if (messageObj ["body"] != null && messageObj ["body"].str.Length > 0) {
						promptTxt += GameConfig.get ("Socket_login_failed_closed_reason");
						promptTxt += Regex.Unescape (messageObj ["body"].str);
					}
				} else {
					promptTxt = GameConfig.get ("Socket_Unkonw");
				}
				ProcessAccountFailed (promptTxt);
			} else if ("login_from_somewhere".Equals (tagVal)) {
				ProcessAccountFailed (GameConfig.get ("Socket_login_from_somewhere"));
			} else if ("update_intomoney".Equals(tagVal))
			{
				
			} else {
				ProcessAccountFailed (GameConfig.get ("Socket_Unkonw"));
			}
		} else if ("seatmatch".Equals (typeVal)) {
			if ("seatlist".Equals (tagVal)) {
				ProcessSeatlist (messageObj);
			} else if ("on_sitdown".Equals (tagVal)) {
				ProcessSitdown (messageObj);
			} else if ("on_situp".Equals (tagVal)) {
				ProcessSitup (messageObj);
			} else if ("on_begin".Equals (tagVal)) {
				ProcessGameBegin (messageObj);
			} else if ("on_end".Equals (tagVal)) {
				ProcessGameEnd (messageObj);
			} else if ("sit_fail".Equals (tagVal)) {
				ProcessSitFail (messageObj);
			}
		}
		else if ("game".Equals (typeVal))
		{
			if ("enter".Equals(tagVal))
			{
				// The listener is cleared before the raw message is handed back to the socket
				// manager and the game scene is started.
				SocketManager.Instance.socketListener = null;
				SocketManager.Instance.SocketMessageRollback(message);
				BYResourceManager.StartGame();
			}
		}
	}

	public void SocketDisconnect (string disconnectInfo)
	{
		UIHelper.ShowMessage (disconnectInfo, 2.0f);
	}
	
	/// <summary>
	/// Retries up to twice, switching the game host before each new connect. On the third
	/// disconnect the count is reset, the message is shown for 2 s, and then the scene goes back
	/// through OnClickBack.
	/// </summary>
	public void OnSocketDisconnect(string disconnectInfo)
	{
		if (m_ReconnectCount < 2) {
			m_ReconnectCount++;
			PlatformGameDefine.playform.swithGameHostUrl(null);
			StartCoroutine (DoSocketConnect ());
		} else {
			m_ReconnectCount = 0;
			float promptTime = 2.0f;
			UIHelper.ShowMessage (disconnectInfo, promptTime);
			StartCoroutine (DoSocketDisconnect (promptTime));
		}
	}

	public virtual void OnSocketManagerDisconnect (string errMsg)
	{
		
	}

	public virtual void OnSocketManagerTimeOut (string errMsg)
	{
	}

	private IEnumerator DoSocketDisconnect (float promptTime)
	{
		yield return new WaitForSeconds (promptTime);
		
		OnClickBack ();
	}

	/// <summary>
	/// Clears the listener first, so messages that arrive after the failure are no longer handled
	/// here, and then shows the error.
	/// </summary>
	private void ProcessAccountFailed (string errorInfo)
	{
		SocketManager.Instance.socketListener = null;
		SocketDisconnect (errorInfo);
	}

	/// <summary>
	/// When neither condition holds nothing happens here, and the scene waits for the seatlist
	/// message to build desks.
	/// </summary>
	private void ProcessAccountSucess (JSONObject messageObj)
	{
		if (mDeskType == DeskType.DeskType_All || messageObj ["body"] ["re_enter"].b) {
			//如果是无桌子模式或强制断点进入模式，直接进入游戏不走桌子坐下消息
			ProcessSitSucess ();
		}
	}

	/// <summary>
	/// Rebuilds the whole hall from a seatlist body. Each desk entry is read as [id, playing flag,
	/// seat list], and a seat entry is either an array [user id, avatar number] or something else
	/// for an empty seat. Children of vDesks end up in the order start, Hall0 … HallN, end.
	/// </summary>
	private void ProcessSeatlist (JSONObject messageObj)
	{ 
		//桌子列表排序
		List<JSONObject> listDesk = messageObj ["body"] ["desks"].list;
		
		// Desks are sorted by their numeric id so the hall slots fill in id order, not in the
		// order the server sent them; NULL entries sort last.
		System.Linq.IOrderedEnumerable<JSONObject> listByOrder =
		listDesk.OrderBy (obj => {
			return obj.type == JSONObject.Type.NULL ? int.MaxValue : int.Parse (obj [0].ToString ());
		});

		UIGrid mGrid = (UIGrid)vDesks.GetComponent (typeof(UIGrid));
		// Existing children are cleared so that a repeated seat list does not stack new halls on
		// top of the old ones.
		ZentezaTools.ClearChildren (vDesks);
		Fake.SetActive (false);

		hallNum = listDesk.Count/12;

		GameObject start = (GameObject)Instantiate (vHall);
		start.name = "start";
		start.transform.parent = vDesks;
		start.transform.localScale = Vector3.one;
		// The start slot is a padding slot at the front: its widget is disabled and its chair
		// highlights and desk positions are hidden.
		start.GetComponent<UIWidget>().enabled = false;
		start.transform.Find("dating/allzhouyi").gameObject.SetActive(false);
		start.transform.Find("dating/posall").gameObject.SetActive(false);

		for (int i=0; i<=hallNum; i++) {
			GameObject slot = (GameObject)Instantiate (vHall);
			slot.name = "Hall" + i;
			slot.transform.parent = vDesks;
			slot.transform.localScale = Vector3.one;
		}

		// The end slot is cloned from start after those parts were hidden, so it is the same kind
		// of padding slot at the back.
		GameObject endSlot = (GameObject)Instantiate (start);
		endSlot.name = "end";
		endSlot.transform.parent = vDesks;
		endSlot.transform.localScale = Vector3.one;

		mDelta = 1.0f/(hallNum);
		mapDesk = new Dictionary<string, Transform> ();
		int index = -1;

		foreach (JSONObject item in listByOrder) {

			// The first NULL entry ends placing desks.
			if(item.type == JSONObject.Type.NULL)break;

			index++;

			string deskId = item [0].ToString ();
			bool playing = item [1].b;
			List<JSONObject> listSeat = item [2].list;

			// Each hall holds 12 desk positions; for example index 13 lands in Hall1 at pos1.
			Transform posHall = vDesks.Find("Hall" + (index / 12) + "/dating/posall/pos"+ index % 12);

			GameObject deskObject = (GameObject)Instantiate (vPeronal);

			// Desk ids must be unique within a seat list, since Dictionary.Add throws on a
			// repeated key.
			mapDesk.Add(deskId, deskObject.transform);

			deskObject.name = "Desk_" + deskId;
			
			deskObject.transform.parent = posHall;
			deskObject.transform.localPosition = Vector3.zero;
			deskObject.transform.localEulerAngles = Vector3.zero;
			deskObject.transform.localScale = Vector3.one;
			deskObject.SetActive (true);
			
			((TextMesh)deskObject.transform.Find ("ID").GetComponentInChildren (typeof(TextMesh))).text = string.Format ("{0:D2}", int.Parse (deskId));
			// Seats listed beyond the seats the desk template has are skipped, because their Seat_
			// child is not found.
			for (int i = 0; i < listSeat.Count; i++) {
				Transform deskSeat = deskObject.transform.Find ("Seat_" + i);
				if (deskSeat == null) {
					continue;
				}
				DeskSeatInfo deskSeatInfo = (DeskSeatInfo)deskSeat.GetComponent (typeof(DeskSeatInfo));
				deskSeatInfo.deskId = deskId;
				deskSeatInfo.seatId = i;
				if (listSeat [i].type == JSONObject.Type.ARRAY) {
					DoSitdown (deskSeat, listSeat [i] [0].ToString (), i, (int)listSeat [i] [1].n);
				} else {
					DoSitup (deskSeat);
				}
			}
		}

		// The grid is enabled only after all slots exist, so it lays out the full set of slots.
		mGrid.enabled = true;

		enter.SetActive(true);
		slider.gameObject.SetActive(true);
		kLeftButton.gameObject.SetActive(true);
		kRightButton.gameObject.SetActive(true);
		
		// Only the first three children, start, Hall0 and Hall1, stay visible at first;
		// OnValueSetActive reveals the others while scrolling.
		for (int i=0; i<vDesks.childCount; i++) {
			if(i > 2){
				Transform slot = vDesks.GetChild(i);
				slot.GetChild(0).gameObject.SetActive(false);
			}
		}
		
		UIHelper.HideProgressHUD();
		
	}

	/// <summary>
	/// The body is read as [desk id, user id, avatar number, seat number]. When the user is the
	/// local player, the game starts right away; an unknown desk logs an error and returns before
	/// that check.
	/// </summary>
	private void ProcessSitdown (JSONObject messageObj)
	{
		JSONObject param = messageObj ["body"];
		string deskId = param [0].ToString ();
		string userId = param [1].ToString ();
		Transform deskObject;
		if(mapDesk.TryGetValue(deskId, out deskObject)){
			if(deskObject != null){
				int seatNo = (int)param [3].n;
				
				Transform deskSeat = deskObject.Find ("Seat_" + seatNo);
				DoSitdown (deskSeat, userId, seatNo, (int)param [2].n);
			}
		}else{
			Debuger.LogError("can't found desk with id = " + deskId);
			return;
		}

		if (userId.Equals (SocketConnectInfo.Instance.userId)) {
			ProcessSitSucess ();
		}
	}

	/// <summary>
	/// Places a character on a seat and renames the seat to Seat_ followed by the user id, which is
	/// how ProcessSitup later finds it. The collider is turned off, so the Update raycast no longer
	/// hits an occupied seat.
	/// </summary>
	private void DoSitdown (Transform deskSeat, string uid, int seatNo, int avatarNo)
	{
		if (deskSeat != null) {
			BoxCollider boxCollider = (BoxCollider)deskSeat.GetComponent (typeof(BoxCollider));
			boxCollider.enabled = false;

			// The avatar number is clamped to the prefab range 1–16; for example 20 becomes 16 and
			// 0 becomes 1.
			if (avatarNo > 16) {
				avatarNo = 16;
			} else if (avatarNo < 1) {
				avatarNo = 1;
			}

			var personAsset = BYResourceManager.LoadAsset ("Desk", "Person" + avatarNo + ".prefab", false) as GameObject;
			var person = ((GameObject)Object.Instantiate(personAsset)).transform;
			var avatar = person;
			DeskCharacterAnim _anim = avatar.gameObject.GetComponent<DeskCharacterAnim> ();
			// Even and odd avatar numbers get different ranges for the character's random
			// animation choices.
			if (avatarNo % 2 == 0) {
				_anim.SetRandoms (GetRandoms.getRandoms (6, 7, 2));
			} else {
				_anim.SetRandoms (GetRandoms.getRandoms (7, 8, 2));
			}
			//人物形象

			avatar.parent = deskSeat;
			avatar.localPosition = Vector3.zero;
			avatar.localEulerAngles = Vector3.zero;
			avatar.localScale = Vector3.one * 0.4f;
			
			GameObject ipad = deskSeat.Find ("ipad").gameObject;

			ipad.SetActive (true);
			deskSeat.name = "Seat_" + uid;
		}
	}

	/// <summary>
	/// The body is read as [desk id, user id]. The seat is looked up by user id, because DoSitdown
	/// renamed it to Seat_ followed by that id.
	/// </summary>
	private void ProcessSitup (JSONObject messageObj)
	{
		JSONObject param = messageObj ["body"];
		string deskId = param [0].ToString ();
		Transform deskObject;
		if(mapDesk.TryGetValue(deskId, out deskObject)){
			if(deskObject != null){
				string userId = param [1].ToString ();
				Transform deskSeat = deskObject.Find ("Seat_" + userId);
				DoSitup (deskSeat);
			}
		}else{
			Debuger.LogError("can't found desk with id = " + deskId);
			return;
		}
	}

	/// <summary>
	/// Reverses DoSitdown. It destroys the GameObject of the first Animation found under the seat,
	/// hides the pad, restores the Seat_ name with the seat index, and re-enables the collider so
	/// the seat can be picked again.
	/// </summary>
	private void DoSitup (Transform deskSeat)
	{
		if (deskSeat != null) {
			Animation anim = (Animation)deskSeat.GetComponentInChildren (typeof(Animation));
			if (anim != null) {
				Destroy (anim.gameObject);
			}

			GameObject ipad = deskSeat.Find ("ipad").gameObject;
			
			ipad.SetActive (false);

			DeskSeatInfo deskSeatInfo = (DeskSeatInfo)deskSeat.GetComponent (typeof(DeskSeatInfo));
			deskSeat.name = "Seat_" + deskSeatInfo.seatId;

			BoxCollider boxCollider = (BoxCollider)deskSeat.GetComponent (typeof(BoxCollider));
			boxCollider.enabled = true;
		}
	}

	/// <summary>
	/// The body is just the desk id; if the desk is not in mapDesk, desk stays null and
	/// UpdateDeskState does nothing.
	/// </summary>
	private void ProcessGameBegin (JSONObject messageObj)
	{
		string deskId = messageObj ["body"].ToString ();
		Transform desk;
		mapDesk.TryGetValue (deskId, out desk);
		UpdateDeskState (desk, true);
	}

	private void ProcessGameEnd (JSONObject messageObj)
	{
		string deskId = messageObj ["body"].ToString ();
		Transform desk;
		mapDesk.TryGetValue (deskId, out desk);
		UpdateDeskState (desk, false);
	}

	private void ProcessSitFail (JSONObject messageObj)
	{
		int error = (int)messageObj ["body"].n;
		string errorInfo = string.Empty;
		switch (error) {
		case 1:
		case 2:
		case 3:
			// Codes 1 to 3 select config keys Socket_sit_fail_1 to Socket_sit_fail_3; any other
			// code gets the generic message.
			errorInfo = GameConfig.get ("Socket_sit_fail_" + error);
			break;
		default:
			errorInfo = GameConfig.get ("Socket_sit_Unkonw");
			break;
		}

		UIHelper.ShowMessage (errorInfo, 1.0f);
	}

	/// <summary>
	/// Virtual, so a derived scene can replace what happens once the local player is seated or
	/// re-enters.
	/// </summary>
	public virtual void ProcessSitSucess ()
	{
		SocketManager.Instance.socketListener = null;
		BYResourceManager.StartGame ();
	}

	/// <summary>
	/// Builds an asset name from the avatar number and the side of the table the seat faces for the
	/// current desk type; for example DeskType_5 seat 3 with avatar 2 gives avatar_2_bottom. A seat
	/// or desk type with no case leaves the name ending in an underscore.
	/// </summary>
	private string DeskAvatar (int sitNo, int avatarNo)
	{
		string avatarAsset = "avatar_" + avatarNo + "_";
		switch (mDeskType) {
		case DeskType.DeskType_2:
			switch (sitNo) {
			case 0:
				avatarAsset += "left";
				break;
			case 1:
				avatarAsset += "right";
				break;
			}
			break;
		case DeskType.DeskType_3:
			switch (sitNo) {
			case 0:
				avatarAsset += "top";
				break;
			case 1:
				avatarAsset += "left";
				break;
			case 2:
				avatarAsset += "right";
				break;
			}
			break;
		case DeskType.DeskType_4:
			switch (sitNo) {
			case 0:
				avatarAsset += "top";
				break;
			case 1:
				avatarAsset += "left";
				break;
			case 2:
				avatarAsset += "bottom";
				break;
			case 3:
				avatarAsset += "right";
				break;
			}
			break;
		case DeskType.DeskType_5:
			switch (sitNo) {
			case 0:
			case 1:
				avatarAsset += "top";
				break;
			case 2:
				avatarAsset += "left";
				break;
			case 3:
			case 4:
				avatarAsset += "bottom";
				break;
			}
			break;
		case DeskType.DeskType_6:
			switch (sitNo) {
			case 0:
			case 1:
				avatarAsset += "top";
				break;
			case 2:
				avatarAsset += "left";
				break;
			case 3:
			case 4:
				avatarAsset += "bottom";
				break;
			case 5:
				avatarAsset += "right";
				break;
			}
			break;
		case DeskType.DeskType_7:
			switch (sitNo) {
			case 0:
			case 1:
				avatarAsset += "top";
				break;
			case 2:
				avatarAsset += "left";
				break;
			case 3:
			case 4:
			case 5:
				avatarAsset += "bottom";
				break;
			case 6:
				avatarAsset += "right";
				break;
			}
			break;
		}
		return avatarAsset;
	}

	/// <summary>
	/// Gives per-desk-type spacing: 325 × 325 for two to four seats, 433 × 325 for five or six, and
	/// 650 × 325 for seven, with (0, 0) for any other type.
	/// </summary>
	private Vector2 DeskPadding ()
	{
		Vector2 padding = new Vector2 (0, 0);
		switch (mDeskType) {
		case DeskType.DeskType_2:
		case DeskType.DeskType_3:
		case DeskType.DeskType_4:
			padding = new Vector2 (325, 325);
			break;
		case DeskType.DeskType_5:
		case DeskType.DeskType_6:
			padding = new Vector2 (433, 325);
			break;
		case DeskType.DeskType_7:
			padding = new Vector2 (650, 325);
			break;
		}
		return padding;
	}

	/// <summary>
	/// Gives per-desk-type rows: 5 for two to four seats, 4 for five or six, and 3 for seven, with
	/// 5 as the default.
	/// </summary>
	private int DeskRowCount ()
	{
		int rowCount = 5;
		switch (mDeskType) {
		case DeskType.DeskType_2:
		case DeskType.DeskType_3:
		case DeskType.DeskType_4:
			rowCount = 5;
			break;
		case DeskType.DeskType_5:
		case DeskType.DeskType_6:
			rowCount = 4;
			break;
		case DeskType.DeskType_7:
			rowCount = 3;
			break;
		}
		return rowCount;
	}

	/// <summary>
	/// Chooses the desk's game icon: poker unless the game type is Mahjong, with the suffix _p
	/// while a game is running, so a Mahjong desk in play gives game_mahjong_p.
	/// </summary>
	private string DeskGameSprite (bool isPlaying)
	{
		string gameSprite = "game_poker";

		GameType gameIconType = mGameType;
		switch (gameIconType) {
		case GameType.Mahjong:
			gameSprite = "game_mahjong";
			break;
		}

		if (isPlaying) {
			gameSprite += "_p";
		}

		return gameSprite;
	}

	/// <summary>
	/// On PC the user and room details come from the process command line and are packed into a
	/// GameRoom before connecting; other platforms use what SocketConnectInfo already holds.
	/// </summary>
	private IEnumerator DoSocketConnect ()
	{
		SocketConnectInfo connectInfo = SocketConnectInfo.Instance;
		string title = string.Empty;

		if (Global.platform == Global.PlatformType.PlatformPC) {
			string commandLineString = System.Environment.CommandLine;

			// The command line is split on single spaces, so a nickname or title with spaces moves
			// every field after it. Index 0 is the program path (its last piece when it has spaces).
			string[] str = commandLineString.Split (' ').Skip (System.Environment.GetCommandLineArgs () [0].Split (' ').Length - 1).ToArray ();

			ZentezaUser userInfo = ZentezaUser.Instance;
			userInfo.uid = str [1];//PlayerID
			userInfo.password = str [2];//GSPassWord
			userInfo.nickname = str [3].Replace ("\"", string.Empty);//PNickName
			userInfo.levelExp = int.Parse (str [4]);//经验
			userInfo.avatarNo = int.Parse (str [5]);
			userInfo.username = str [6];//PLoginID
			userInfo.bagMoney = str [7];//帐户金币
			userInfo.bankMoney = str [8];//存储金币

			Dictionary<string, string> dict = new Dictionary<string, string>();

			dict["host"] = str[9];
			dict["port"] = str[10];
			dict["min_money"] = str[11];
			dict["game_type"] = str[12];
			dict["room_id"] = str[13];
			dict["title"] = str[14];//房间标题
			title = str [14];
			dict["dbname"] = string.Empty;//dbname
			dict["tag"] = string.Empty;
			// The online count, maximum online and maximum money are fixed values, not taken from
			// the command line.
			dict["online_num"] = "50";//当前人数
			dict["max_online"] = "300";//最大人数
			dict["max_money"] = "无限";

			GameRoom selectedRoom = new GameRoom (dict);
			selectedRoom.fixseat = false;
			
			connectInfo.Init (ZentezaUser.Instance, selectedRoom);

			kRoomTitle.text = "[b]" + title;
		}

		if (connectInfo.ValidInfo ()) {
			SocketManager socketManager = SocketManager.Instance;
			// Yielding a plain object makes the coroutine resume on the next frame before the
			// listener is set and the connect starts.
			yield return socketManager;
			socketManager.socketListener = this;
			socketManager.Connect (connectInfo, null, true);
		} else {
			UIHelper.ShowMessage (GameConfig.get ("Socket_Valid"), 1.0f);
		}
	}
	
	
	
	/// <summary>
	/// Swaps the desk's Game sprite between idle and playing and resizes it to the new sprite.
	/// </summary>
	private void UpdateDeskState (Transform desk, bool isPlaying)
	{
		if (desk != null) {
			UISprite gameSprite = (UISprite)(desk.Find ("Game").GetComponent (typeof(UISprite)));
			gameSprite.spriteName = DeskGameSprite (isPlaying);
			gameSprite.MakePixelPerfect ();
		}
	}

	/// <summary>
	/// The chair highlight currently showing hoverMat, so it can be reset to disabledMat when
	/// another chair is hovered or nothing is hit.
	/// </summary>
	private Transform lastYizi;

	/// <summary>
	/// Each frame, a ray from the mouse on the Seat layer, up to 100 units long, finds a free seat.
	/// The hierarchy Hall/dating/posall/posN/Desk/Seat is climbed to find the matching chair
	/// highlight: a seat with id 1 at pos4 maps to allzhouyi/5/1.
	/// </summary>
	private void Update ()
	{
		Ray ray = mCamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hitInfo;
		
		if (Physics.Raycast(ray, out hitInfo,  100, 1 << LayerMask.NameToLayer("Seat")))
		{
			DeskSeatInfo i = hitInfo.transform.GetComponent<DeskSeatInfo>();

			string YiziBgTag = (int.Parse(hitInfo.transform.parent.parent.name.Replace("pos","")) + 1).ToString();
			string YiziTag = i.seatId.ToString();
			Transform xx = hitInfo.transform.parent.parent.parent.parent;

			Transform YiziOnSpotLight = xx.FindChild("allzhouyi").FindChild(YiziBgTag).FindChild(YiziTag);

			if(lastYizi != YiziOnSpotLight)
			{
				if( lastYizi != null )
				{
					lastYizi.GetComponent<Renderer>().material = disabledMat;
				}   

				lastYizi = YiziOnSpotLight;
				
			}
			YiziOnSpotLight.GetComponent<Renderer>().material = hoverMat;

			// A seat under the pointer is still highlighted during a drag, but it is not picked.
			if (isPress) { return; }

			// A seat is picked on mouse-button release or when the first touch ends, and sends the
			// sit request for that seat.
			if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended))
			{
				OnSeatButtonClick(hitInfo.transform.gameObject);
			}
		}else{
			if(lastYizi != null)
			{
				lastYizi.GetComponent<Renderer>().material = disabledMat;
			}
		}
	}

	private void ButtonErrorQuitHandle (GameObject go)
	{
		Application.Quit ();
	}

	private void OnApplicationQuit ()
	{
		// Clears the listener before disconnecting, so the scene gets no callbacks while the
		// application shuts down.
		SocketManager.Instance.socketListener = null;
		SocketManager.Instance.Disconnect ("Exit from the table.");
	}
	
	
	/// <summary>
	/// Loads the selection scene first, then detaches this listener and closes the socket.
	/// </summary>
	public void CheckOverTime()
	{
		BYResourceManager.LoadLevel ("FKBY_Select");
		
		SocketManager.Instance.socketListener = null;
		SocketManager.Instance.Disconnect ("Exit from the desk.");
	}
}
