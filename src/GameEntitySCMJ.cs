/*
 * Defines variant 1081, a four-seat mahjong game; EnterGameSCMJ creates it for that ID and then
 * loads Game_xlch.
 */
using UnityEngine;

public class GameEntitySCMJ : GameEntity{
	public GameEntitySCMJ(){
		versionCode = 45;
		versionName = "V1.1.0";
		gameName = "SCMJ";
		gameID = "1081";
		gameTypeIDs = "1";
		gameScene = "GamdSCMJ";
		gameIconType = GameType.Mahjong;
		gameDeskType = DeskType.DeskType_4;
		gameGuideScene = "GuideDialog";
		gameGuideContent = "四川麻将血战到底，血流成河";
	}
}
