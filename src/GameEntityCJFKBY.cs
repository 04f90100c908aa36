/*
 * The fishing game (GameName "FKBY_Game", game id 1067 as the room lists give it): four seats a
 * table, practice rooms type 13, played in scene "Game". farmID is the game id of its fish farm,
 * whose rooms are listed apart.
 */
using UnityEngine;

public class GameEntityCJFKBY : GameEntity
{
	public static string farmID = "1068";

	public GameEntityCJFKBY ()
	{
		versionCode = 1;
		versionName = "V1.0.0";
		gameName = "FKBY_Game";
		gameID = "1067";
		gameTypeIDs = "13";
		gameScene = "Game";
		gameIconType = GameType.Fishing;
		gameDeskType = DeskType.DeskType_4;
		gameGuideScene = "GuideDialog";
		gameGuideContent = "瞄准鱼群开炮，捕获越大的鱼奖励越多";
	}
}
