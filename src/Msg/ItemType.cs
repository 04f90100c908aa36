/*
 * The kinds of bag and shop items, as the item server sends them in "type" and "kind" (and as the
 * bag request sends "type" back). Kind tells the stones apart: the same numbers as a stone row's
 * StoneType (1 fish stone, 2 gun stone, 3 the third kind). Diamond is 6, the type the farm asks
 * the bag for when it reloads the diamonds.
 */
namespace Msg
{
    public enum ItemType
    {
        Gold = 0,
        Fish = 1,
        Stone = 2,
        FishFood = 3,
        Gun = 4,
        Other = 5,
        Diamond = 6,
        ExchangeCard = 7,
        TelCharge = 8,
        TreasureMap = 9,
    }

    public enum KindType
    {
        defind0 = 0,
        FishStone = 1,
        GunStone = 2,
        defind2 = 3,
    }
}

// Named by a using in Game_Drop; the client's messages have no types of their own here.
namespace Msg.ClientMessage
{
}
