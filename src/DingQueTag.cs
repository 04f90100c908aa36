/*
 * How far choosing the lacking suit has gone. No, PlayerDo, OtherDo and AllDo are the stage ints
 * the server sends first in a rejoin ("run2" body[0]): 0 nobody has chosen yet, 1 the local
 * player has chosen, 2 the others have chosen, 3 everyone has. None is the board's own "nothing
 * shown yet" mark, which no server stage carries.
 */
public enum DingQueTag
{
    None = -1,
    No = 0,
    PlayerDo = 1,
    OtherDo = 2,
    AllDo = 3,
}
