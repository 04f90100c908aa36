/*
 * The rows of the fish farm's tables that FishDefine.LoadFishFarmData reads (FishStoneData.csv,
 * FishFarmData.csv, FishFarmSizeData.csv, FishShopData.csv, FishData.csv, FishMakeData.csv) and
 * the enums their int columns are cast to. Plain holders; FishDefine fills them and the farm and
 * shop screens read them.
 */
using System.Collections.Generic;

/// <summary>
/// What an award or a shop item gives. The values are the table codes.
/// </summary>
public enum BagItemType
{
    XP = 1,
    Diamond = 2,
    Gold = 3,
    Food = 4,
}

/// <summary>
/// The unit food is sold and eaten in. The values are the table codes.
/// </summary>
public enum FishUnit
{
    Piece = 1,
    Bag = 2,
}

/// <summary>
/// The grade of fish food, from the cheapest up (shop items 2077..2080 in that order).
/// </summary>
public enum FoodLevel
{
    Common = 1,
    Valuable = 2,
    Rarely = 3,
    Highest = 4,
}

/// <summary>
/// The grade of a stone. The values are the table codes.
/// </summary>
public enum StoneLevel
{
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
}

/// <summary>
/// A stone item (its server item id is NetId). StoneType 1 is a fish stone, 2 a gun stone
/// (crystal), 3 another kind.
/// </summary>
public class StoneData
{
    public int NetId;
    public string Name;
    public int StoneType;
    public StoneLevel StoneLevel;
    public string SpriteName;
    public int NeedNumber;
    public int Price;
    public string GetPlace;
    public string Desc;
    public float SpriteScale;
}

/// <summary>
/// A stone with the fish it belongs to.
/// </summary>
public class FishStoneData : StoneData
{
    public int FishID;
    public string FishName;
}

/// <summary>
/// A farm level: the experience it needs, the fish it allows and the award for reaching it.
/// </summary>
public class FishFarmData
{
    public int FarmLevel;
    public int NeedXP;
    public List<int> Fishs;
    public BagItemType AwardType;
    public int AwardQty;

    /// <summary>
    /// True when fish fishID may be kept at this farm level.
    /// </summary>
    public bool FishIsAvaliable(int fishID)
    {
        return Fishs != null && Fishs.Contains(fishID);
    }
}

/// <summary>
/// A pond size: how much fish space it holds and the gold the upgrade to it costs.
/// </summary>
public class FishFarmSizeData
{
    public int FarmSizeLevel;
    public int FarmCapacity;
    public int UpgradeGold;
}

/// <summary>
/// An item of the farm shop (food, diamonds...).
/// </summary>
public class ShopItemData
{
    public int Id;
    public string Name;
    public BagItemType ItemType;
    public int Price;
    public FishUnit ItemUnit;
    public int OfferPowerNumber;
    public int NumberPerBag;
    public FoodLevel FoodLevel;
    public string Remarks;
    public string Effect;
    public string SpriteName;
    public float SpriteScale;
}

/// <summary>
/// A farm fish (its bag item id is FishItemId, its fish id FishID): growth, food, what it produces
/// and how its icon shows.
/// </summary>
public class FishData
{
    public int FishItemId;
    public string FishName;
    public int FishID;
    public int GrowCycle;
    public int CurrentPower;
    public int FishSpace;
    public int ExperienceGain;
    public int GrowPowerTotal;
    public int Price;
    public FoodLevel FoodLevel;
    public string FishType;
    public string SpriteName;
    public int ItemTypesOneTime;
    public int ProduceTimesPerDay;
    public int ExperienceMin;
    public int ExperienceMax;
    public FoodLevel FoodLevel2;
    public FishUnit FoodUnit;
    public int FishFoodMin;
    public int FishFoodMax;
    public StoneLevel StoneLevel;
    public int FishStoneMin;
    public int FishStoneMax;
    public int DiamondMin;
    public int DiamondMax;
    public float IconHeigh;
    public float IconScale;
}

/// <summary>
/// A synthesis recipe: NeedFishQty of fish NeedFishID make Target1, 2 or 3 with chances Prob1..3.
/// </summary>
public class FishMakeData
{
    public int NeedFishID;
    public string NeedFish;
    public int NeedFishQty;
    public int Target1;
    public int Prob1;
    public int Target2;
    public int Prob2;
    public int Target3;
    public int Prob3;
}
