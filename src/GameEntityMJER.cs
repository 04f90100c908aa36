/*
 * Defines variant 1026, a two-seat mahjong game that EnterGameSCMJ sends to the same Game_xlch
 * scene as 1081.
 */
using UnityEngine;

public class GameEntityMJER : GameEntity{
	public GameEntityMJER(){
		versionCode = 45;
		versionName = "V1.1.0";
		gameName = "SCMJDD";
		gameID = "1026";
		gameTypeIDs = "1";
		gameScene = "GameMJER";
		gameIconType = GameType.Mahjong;
		gameDeskType = DeskType.DeskType_2;
		gameGuideScene = "GuideDialog";
		gameGuideContent = "二人麻将";
	}
}
