/*
 * A farm fish's condition as its state bar shows it: Null before the bar is set, then Normal,
 * Hungry, Mature (can be caught), Coin (holds produce to collect) or Dead.
 */
public enum EnumFishState
{
    Null,
    Normal,
    Hungry,
    Mature,
    Coin,
    Dead,
}
