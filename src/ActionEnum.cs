/*
 * A claim a seat makes on a tile (ActionItem.actionType). The values are the action codes of the
 * "f" message body MessageProcessor.SendChooseAction sends: 0 pass, 1 hu, 2 peng, 3 gang.
 */
public enum ActionEnum
{
    Pass = 0,
    Hu = 1,
    Peng = 2,
    Gang = 3,
}
