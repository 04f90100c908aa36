/*
 * The bag item rows FishDefine.LoadItemDatas reads: other props (FishPropData.csv), exchange
 * cards (FishTicketData.csv) and cannon items (FishBatteryData.csv). Plain holders.
 */

/// <summary>
/// A prop: where it is got, what it does, how long it lasts and its icon.
/// </summary>
public class ItemOther
{
    public int ItemId;
    public string Name;
    public string GetPlace;
    public string Desc;
    public string UseTime;
    public string SpriteName;
    public float SpriteScale;
}

/// <summary>
/// An exchange card: where it is got, what it exchanges for and its icon.
/// </summary>
public class ItemExchangeCard
{
    public int ItemId;
    public string Name;
    public string GetPlace;
    public string Desc;
    public string SpriteName;
    public float SpriteScale;
}

/// <summary>
/// A cannon item: its price, how long it lasts and its icon.
/// </summary>
public class ItemGun
{
    public int ItemId;
    public string Name;
    public int Price;
    public string UseTime;
    public string Desc;
    public string SpriteName;
    public float SpriteScale;
}
