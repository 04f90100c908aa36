/*
 * Where a tile put into another seat's standing hand comes from (the start argument of
 * mainViewControl.NewCard): 0 is the deal, which fills the slots in order, and moPai a draw,
 * which slides into the last slot.
 */
public static class EnumSrc
{
    public const int moPai = 1;
}
