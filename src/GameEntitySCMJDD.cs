/*
 * Defines variant 1082, a four-seat mahjong game; EnterGameSCMJ creates it for that ID and then
 * loads Game_xzdd.
 */
using UnityEngine;

public class GameEntitySCMJDD : GameEntity{
	public GameEntitySCMJDD(){
		versionCode = 45;
		versionName = "V1.1.0";
		gameName = "SCMJDD";
		gameID = "1082";
		gameTypeIDs = "1";
		gameScene = "GamdSCMJDD";
		gameIconType = GameType.Mahjong;
		gameDeskType = DeskType.DeskType_4;
		gameGuideScene = "GuideDialog";
		gameGuideContent = "四川麻将血战到底，血战到底";
	}
}
