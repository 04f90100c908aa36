/*
 * Keeps match settings, a message object and room details in static fields behind plain get/set
 * properties, so all code in the process shares one copy, with no validation or locking.
 */
using UnityEngine;

public class Match_Global {
	/// <summary>
	/// Like the other int fields, this is zero until some caller assigns it.
	/// </summary>
	static int _initScore;
	static int _unitScore;

	static int _playerCount;

	static int _leftTime;
	public static int initScore{
		get { return Match_Global._initScore; }
		set { Match_Global._initScore = value; }
	}
	public static int unitScore{
		get { return Match_Global._unitScore; }
		set { Match_Global._unitScore = value; }
	}
	public static int playerCount{
		get { return Match_Global._playerCount; }
		set { Match_Global._playerCount = value; }
	}
	public static int leftTime{
		get { return Match_Global._leftTime; }
		set { Match_Global._leftTime = value; }
	}

	/// <summary>
	/// The reference fields start null until assigned, so readers must check before use.
	/// </summary>
	static JSONObject _messageObj;

	public static JSONObject messageObj {
		get { return Match_Global._messageObj; }
		set { Match_Global._messageObj = value; }
	}
		
	static GameRoom _roomInfo;
	public static GameRoom roomInfo {
		get { return Match_Global._roomInfo; }
		set { Match_Global._roomInfo = value; }
	}
	static string _roomTitle;
	public static string roomTitle {
		get { return Match_Global._roomTitle; }
		set { Match_Global._roomTitle = value; }
	}
}
