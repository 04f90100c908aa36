/*
 * Which table view the mahjong UI is in: river (the round is played, discards lie in the river)
 * or end (the round is over).
 */
public enum GameStytle
{
    river,
    end,
}
