/*
 * The portal the app runs on (playform) and the game it starts (game). The fishing app starts on
 * the elnozo portal with the fishing game; the mahjong app sets its own game entity.
 */
public class PlatformGameDefine
{
	public static PlatformEntity playform = new PlatformElnozo ();
	public static GameEntity game = new GameEntityCJFKBY ();
}
