/*
 * Robbing-the-kong state of the board: Wait while an added kong can still be robbed, Pass once the
 * kong went through, Hu when a win robbed it, None otherwise.
 */
public enum QiangGangState
{
    None,
    Wait,
    Pass,
    Hu,
}
