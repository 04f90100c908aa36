/*
 * The fishing game with the Da-Sheng boss (GameName "DNTG_Game"): the fishing game's rooms (game id
 * 1067) of type 20, whose fish come on the "Solo8" paths and whose cannons are 11 to 15, played in
 * scene "GameDNTG", where DNTGManager sits beside BYMaster.
 */
using UnityEngine;

public class GameEntityDNTG : GameEntity
{
	public GameEntityDNTG ()
	{
		versionCode = 1;
		versionName = "V1.0.0";
		gameName = "DNTG_Game";
		gameID = "1067";
		gameTypeIDs = "20";
		gameScene = "GameDNTG";
		gameIconType = GameType.Fishing;
		gameDeskType = DeskType.DeskType_4;
	}
}
