/*
 * A game the portal can start (base of the fishing and the mahjong game entities, whose
 * constructors fill the protected fields): its name and ids, its version, its scene, the desk
 * hall's icon and seat layout, and its guide. StartGame loads the game's scene.
 */
using UnityEngine;

/// <summary>
/// The kind of table game, for the desk hall's icons. Games that are not mahjong show as poker.
/// </summary>
public enum GameType
{
	Poker,
	Mahjong,
	Fishing,
}

/// <summary>
/// How many seats a desk of the game has (DeskType_All: the hall shows no desks to pick).
/// </summary>
public enum DeskType
{
	DeskType_2 = 2,
	DeskType_3 = 3,
	DeskType_4 = 4,
	DeskType_5 = 5,
	DeskType_6 = 6,
	DeskType_7 = 7,
	DeskType_All = 100,
}

public class GameEntity
{
	protected int versionCode;
	protected string versionName = string.Empty;
	protected string gameName = string.Empty;
	protected string gameID = string.Empty;
	protected string gameTypeIDs = string.Empty;
	protected string gameScene = string.Empty;
	protected GameType gameIconType = GameType.Poker;
	protected DeskType gameDeskType = DeskType.DeskType_4;
	protected string gameGuideScene = string.Empty;
	protected string gameGuideContent = string.Empty;

	public int VersionCode { get { return versionCode; } }
	public string VersionName { get { return versionName; } }
	public string GameName { get { return gameName; } }
	public string GameID { get { return gameID; } }
	public string GameTypeIDs { get { return gameTypeIDs; } }
	public GameType GameIconType { get { return gameIconType; } }
	public DeskType GameDeskType { get { return gameDeskType; } }

	/// <summary>
	/// The scene (and, with Lua, the bundle and prefab) the game runs in.
	/// </summary>
	public string GameScene
	{
		get { return gameScene; }
		set { gameScene = value; }
	}

	/// <summary>
	/// The address that answers the game's newest version ({"version_code": "..."}).
	/// </summary>
	public string ChekcVersionURL ()
	{
		return ConnectDefine.HostURL + "/version/" + gameID + "/";
	}

	/// <summary>
	/// Loads the game's scene.
	/// </summary>
	public virtual void StartGame ()
	{
		BYResourceManager.LoadLevel (gameScene);
	}

	/// <summary>
	/// Shows the game's guide text in the confirm dialog.
	/// </summary>
	public virtual void ShowGameGuide ()
	{
		UIHelper.ShowConfirmFrame (gameGuideContent, UIConfirmFrame.ConfirmFrameType.Normal, null);
	}
}
