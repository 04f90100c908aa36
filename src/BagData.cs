/*
 * Holds the client-side bag inventory in static dictionaries keyed by item id, one per item
 * category with stones split by kind, plus separate diamond and gold counters. InitItem stores
 * items exactly as given. The coroutines LoadItemData, Combine, SaleItem, BuyItem and loadItemInfo
 * post WWW forms through HttpConnect, then patch local counts with AddToBag, SetItemNum,
 * AddGoldNum or ChangeDiamond. Those mutators raise OnItemChanged, OnGoldChanged or
 * OnDiamondChanged so listeners can refresh. Per-category hasNew flags decide whether LoadItemData
 * must refetch a category; they start true and are set again whenever SetItemNum meets an id the
 * bag does not hold yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Altelix.Debuger;
using Msg;
using UnityEngine;

public static class BagData
{
    /// <summary>
    /// Diamond count, kept outside the dictionaries and set outright by InitItem and ChangeDiamond.
    /// </summary>
    private static int diamond;

    /// <summary>
    /// Stones are split by KindType into gunStone and fishStone; a stone of any other kind is never
    /// stored by InitItem or AddToBag.
    /// </summary>
    private static Dictionary<int, Item> gunStone = new Dictionary<int, Item>();
    private static Dictionary<int, Item> fishStone = new Dictionary<int, Item>();
    private static Dictionary<int, Item> fish = new Dictionary<int, Item>();
    private static Dictionary<int, Item> gun = new Dictionary<int, Item>();
    private static Dictionary<int, Item> exchangeCard = new Dictionary<int, Item>();
    private static Dictionary<int, Item> otherItem = new Dictionary<int, Item>();
    private static Dictionary<int, Item> fishFoodItem = new Dictionary<int, Item>();

    /// <summary>
    /// Each property returns the live dictionary, so a caller that edits it changes the bag without
    /// raising OnItemChanged.
    /// </summary>
    public static Dictionary<int, Item> GunStone
    {
        get
        {
            return gunStone;
        }
    }

    public static Dictionary<int, Item> FishStone
    {
        get
        {
            return fishStone;
        }
    }

    public static Dictionary<int, Item> Fish
    {
        get
        {
            return fish;
        }
    }

    public static Dictionary<int, Item> Gun
    {
        get
        {
            return gun;
        }
    }

    public static Dictionary<int, Item> ExchangeCard
    {
        get
        {
            return exchangeCard;
        }
    }

    public static Dictionary<int, Item> OtherItem
    {
        get
        {
            return otherItem;
        }
    }

    public static Dictionary<int, Item> FishFoodItem
    {
        get
        {
            return fishFoodItem;
        }
    }

    /// <summary>
    /// Raised by AddToBag and SetItemNum for item categories; diamond and gold changes use
    /// OnDiamondChanged and OnGoldChanged instead.
    /// </summary>
    public static event Action<Item> OnItemChanged;

    /// <summary>
    /// Cached gold balance, where zero means not yet read; see the Gold getter.
    /// </summary>
    static long gold = 0;

    public static event Action<long> OnGoldChanged;

    public static long Gold
    {
        get
        {
            // Zero doubles as unset, so while the balance really is 0, every read parses
            // ZentezaUser.Instance.bagMoney again.
            if (gold == 0)
            {
                gold = SetGoldStandard(ZentezaUser.Instance.bagMoney);
            }
            return gold;
        }
    }

    public static string GoldText()
    {
        string tempText = Gold.ToString();
        // Balances of 100000000 and above are shown in units of ten thousand with the 万 suffix.
        if (Gold >= 100000000)
        {
            // Dropping the last four digits divides by 10000: 123456789 becomes "12345", formatted
            // with group separators as "12,345万".
            tempText = string.Format("{0:0,0}", long.Parse(tempText.Substring(0, tempText.Length - 4))) + "万";
        }
        else
            tempText = string.Format("{0:#,0}", long.Parse(tempText));
        return tempText;

    }


    /// <summary>
    /// Turns a server gold string into a long, accepting scientific notation and comma group
    /// separators.
    /// </summary>
    public static long SetGoldStandard(string gold)
    {
        // Only an upper-case E triggers the decimal route, which expands "1.5E+3" to 1500 before
        // the long parse.
        if (gold.Contains("E")) gold = ChangeDataToD(gold).ToString();
        // Commas are stripped first, so "1,234,567" parses to 1234567.
        string tempStr = gold.Replace(",", string.Empty);
        return long.Parse(tempStr);
    }

    static System.Decimal ChangeDataToD(string strData)
    {
        System.Decimal resultNum = new System.Decimal(0);
        // NumberStyles.Float allows a sign, a decimal point and an exponent, but not group
        // separators.
        resultNum = System.Convert.ToDecimal(System.Decimal.Parse(strData.ToString(),
            System.Globalization.NumberStyles.Float));
        return resultNum;
    }

    public static int Diamond
    {
        get
        {
            return diamond;
        }
    }

    /// <summary>
    /// All flags start true, so the first LoadItemData for each category always reaches the server.
    /// </summary>
    static bool hasNewStone = true;
    static bool hasNewFish = true;
    static bool hasNewGun = true;
    static bool hasNewExcCard = true;
    static bool hasNewOtherItem = true;
    static bool hasNewFishFood = true;

    /// <summary>
    /// TelCharge, TreasureMap and any unlisted type report false, so LoadItemData never requests
    /// them.
    /// </summary>
    static bool HasNewItem(ItemType tp)
    {
        switch (tp)
        {
            case ItemType.Fish:
                return hasNewFish;
            case ItemType.ExchangeCard:
                return hasNewExcCard;
            case ItemType.FishFood:
                return hasNewFishFood;
            case ItemType.Gun:
                return hasNewGun;
            case ItemType.Other:
                return hasNewOtherItem;
            case ItemType.Stone:
                return hasNewStone;
            case ItemType.TelCharge:
                break;
            case ItemType.TreasureMap:
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Types without a flag fall through and change nothing.
    /// </summary>
    static void SetNewState(ItemType tp, bool isNew)
    {
        switch (tp)
        {
            case ItemType.Fish:
                hasNewFish = isNew;
                break;
            case ItemType.ExchangeCard:
                hasNewExcCard = isNew;
                break;
            case ItemType.FishFood:
                hasNewFishFood = isNew;
                break;
            case ItemType.Gun:
                hasNewGun = isNew;
                break;
            case ItemType.Other:
                hasNewOtherItem = isNew;
                break;
            case ItemType.Stone:
                hasNewStone = isNew;
                break;
            case ItemType.TelCharge:
                break;
            case ItemType.TreasureMap:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stores the item as given, replacing any entry with the same id instead of adding counts.
    /// Diamond replaces the diamond count, while Gold, other types and stones of other kinds are
    /// ignored. No event is raised.
    /// </summary>
    public static void InitItem(Msg.Item item)
    {
        if (item.Type == ItemType.Fish)
        {
            fish[item.Id] = item;
        }
        else if (item.Type == ItemType.Stone)
        {
            if (item.Kind == KindType.FishStone)
            {
                fishStone[item.Id] = item;
            }
            else if (item.Kind == KindType.GunStone)
            {
                gunStone[item.Id] = item;
            }
        }
        else if (item.Type == ItemType.Gun)
        {
            gun[item.Id] = item;
        }
        else if (item.Type == ItemType.ExchangeCard)
        {
            exchangeCard[item.Id] = item;
        }
        else if (item.Type == ItemType.Other)
        {
            otherItem[item.Id] = item;
        }
        else if (item.Type == ItemType.FishFood)
        {
            fishFoodItem[item.Id] = item;
        }
        else if (item.Type == ItemType.Diamond)
        {
            diamond = item.Num;
        }
    }

    /// <summary>
    /// Fetches one item's details with the "info" action. The parsed Item is merged into the bag
    /// only when add is true.
    /// </summary>
    public static IEnumerator loadItemInfo(int itemId, bool add = false)
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "info");
        form.AddField("id", itemId);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.BAG_ITEM_ACTION_URL, form);
        // The coroutine resumes here once the request has finished.
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            JSONObject resultObject = (JSONObject)result.resultObject;
            // Builds the Item from the response's JSON fields.
            Item it = new Item(resultObject.ToDictionary());
            if (add)
            {
                AddToBag(it);
            }
        }

    }

    /// <summary>
    /// True only when the id is absent from all seven dictionaries, which also holds for diamond or
    /// gold ids since those are never stored there.
    /// </summary>
    public static bool CheckIsNewItem(int itemId)
    {
        if (gunStone.ContainsKey(itemId))
        {
            return false;
        }
        if (fishStone.ContainsKey(itemId))
        {
            return false;
        }
        if (fish.ContainsKey(itemId))
        {
            return false;
        }
        if (gun.ContainsKey(itemId))
        {
            return false;
        }
        if (exchangeCard.ContainsKey(itemId))
        {
            return false;
        }
        if (otherItem.ContainsKey(itemId))
        {
            return false;
        }
        if (fishFoodItem.ContainsKey(itemId))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resolves the id's category and kind from FishDefine, then merges a fresh Item carrying num
    /// as the delta.
    /// </summary>
    public static void AddToBag(int itemId, int num)
    {
        KindType kind = KindType.defind0;
        ItemType tp = FishDefine.GetItemTypeById(itemId, out kind);

        AddToBag(new Item() { Id = itemId, Num = num, Kind = kind, Type = tp });
    }

    /// <summary>
    /// Adds a delta to the bag. For a known id, Num is added to the stored entry. For a new id, the
    /// passed object itself is stored, so later merges change that same object.
    /// </summary>
    static void AddToBag(Item item)
    {
        if (item.Type == ItemType.ExchangeCard)
        {
            if (exchangeCard.ContainsKey(item.Id))
            {
                exchangeCard[item.Id].Num += item.Num;
            }
            else
            {
                exchangeCard[item.Id] = item;
            }
        }
        else if (item.Type == ItemType.Fish)
        {
            if (fish.ContainsKey(item.Id))
            {
                fish[item.Id].Num += item.Num;
            }
            else
            {
                fish[item.Id] = item;
            }
        }
        else if (item.Type == ItemType.Gun)
        {
            if (gun.ContainsKey(item.Id))
            {
                gun[item.Id].Num += item.Num;
            }
            else
            {
                gun[item.Id] = item;
            }
        }
        else if (item.Type == ItemType.Other)
        {
            if (otherItem.ContainsKey(item.Id))
            {
                otherItem[item.Id].Num += item.Num;
            }
            else
            {
                otherItem[item.Id] = item;
            }
        }
        else if (item.Type == ItemType.Stone)
        {
            if (item.Kind == KindType.FishStone)
            {
                if (fishStone.ContainsKey(item.Id))
                {
                    fishStone[item.Id].Num += item.Num;
                }
                else
                {
                    fishStone[item.Id] = item;
                }
            }
            else if (item.Kind == KindType.GunStone)
            {
                if (gunStone.ContainsKey(item.Id))
                {
                    gunStone[item.Id].Num += item.Num;
                }
                else
                {
                    gunStone[item.Id] = item;
                }
            }
        }
        else if (item.Type == ItemType.FishFood)
        {
            if (fishFoodItem.ContainsKey(item.Id))
            {
                fishFoodItem[item.Id].Num += item.Num;
            }
            else
            {
                fishFoodItem[item.Id] = item;
            }
        }
        else if (item.Type == ItemType.Diamond)
        {
            // The diamond delta is added to the current count, e.g. 10 held plus 5 sets 15. This
            // raises OnDiamondChanged, not OnItemChanged.
            ChangeDiamond(item.Num + diamond);
            return;
        }
        else if (item.Type == ItemType.Gold)
        {
            // Gold goes through AddGoldNum and raises only OnGoldChanged.
            AddGoldNum(item.Num);
            return;
        }

        // Reached for every stored category and for types with no branch. The event carries the
        // passed item, whose Num is the delta: 3 stored plus 2 incoming leaves 5 in the bag but
        // reports 2.
        if (OnItemChanged != null)
        {
            OnItemChanged(item);
        }

    }

    /// <summary>
    /// Sets an absolute count for an id already in the bag. Callers compute the total themselves,
    /// as Combine and BuyItem add server deltas to GetItemNumByItemID first.
    /// </summary>
    public static void SetItemNum(int itemId, int num)
    {
        KindType kind = KindType.defind0;
        ItemType tp = FishDefine.GetItemTypeById(itemId, out kind);
        // This fresh Item only feeds the event; it is never stored.
        Item it = new Item();
        it.Id = itemId;
        it.Num = num;
        it.Kind = kind;
        it.Type = tp;
        if (tp == ItemType.ExchangeCard)
        {
            if (exchangeCard.ContainsKey(itemId))
            {
                exchangeCard[itemId].Num = num;
            }
            else
            {
                // Unknown ids are not inserted. Instead the category is flagged, so the next
                // LoadItemData refetches it from the server.
                hasNewExcCard = true;
            }
        }
        else if (tp == ItemType.Fish)
        {
            if (fish.ContainsKey(itemId))
            {
                fish[itemId].Num = num;
            }
            else
            {
                hasNewFish = true;
            }
        }
        else if (tp == ItemType.Gun)
        {
            if (gun.ContainsKey(itemId))
            {
                gun[itemId].Num = num;
            }
            else
            {
                hasNewGun = true;
            }
        }
        else if (tp == ItemType.Other)
        {
            if (otherItem.ContainsKey(itemId))
            {
                otherItem[itemId].Num = num;
            }
            else
            {
                hasNewOtherItem = true;
            }
        }
        else if (tp == ItemType.Stone)
        {
            if (kind == KindType.FishStone)
            {
                if (fishStone.ContainsKey(itemId))
                {
                    fishStone[itemId].Num = num;
                }
                else
                {
                    hasNewStone = true;
                }
            }
            else if (kind == KindType.GunStone)
            {
                if (gunStone.ContainsKey(itemId))
                {
                    gunStone[itemId].Num = num;
                }
                else
                {
                    hasNewStone = true;
                }
            }
        }
        else if (tp == ItemType.FishFood)
        {
            if (fishFoodItem.ContainsKey(itemId))
            {
                fishFoodItem[itemId].Num = num;
            }
            else
            {
                hasNewFishFood = true;
            }
        }
        else if (tp == ItemType.Diamond)
        {
            // Diamonds are set outright and reported through OnDiamondChanged only.
            ChangeDiamond(num);
            return;
        }

        // Types without a branch, Gold among them, reach this event without any stored count
        // changing.
        if (OnItemChanged != null)
        {
            OnItemChanged(it);
        }
    }

    /// <summary>
    /// Replaces the balance with a server string parsed by SetGoldStandard.
    /// </summary>
    public static void SetGoldNum(string num)
    {
        gold = SetGoldStandard(num);
        if (OnGoldChanged != null)
        {
            OnGoldChanged(gold);
        }
    }

    public static void AddGoldNum(int num)
    {
        // Reads through Gold so an unseeded balance is loaded first. A negative num subtracts, as
        // BuyItem uses it.
        gold = Gold + num;
        if (OnGoldChanged != null)
        {
            OnGoldChanged(gold);
        }
    }

    public static event Action<int> OnDiamondChanged;

    /// <summary>
    /// Sets the count outright rather than adding, and passes the new value to listeners.
    /// </summary>
    public static void ChangeDiamond(int num)
    {
        diamond = num;
        if (OnDiamondChanged != null)
        {
            OnDiamondChanged(num);
        }
    }

    public static bool IsAvailable(Item item, int amount = 1)
    {
        return BagData.IsAvailable(item.Type, item.Kind, item.Id, amount);
    }

    /// <summary>
    /// True when the bag holds at least amount of the item, e.g. 3 fish with amount 3 is true and
    /// with amount 4 is false.
    /// </summary>
    public static bool IsAvailable(ItemType type, KindType kind, int itemId, int amount = 1)
    {
        if (type == ItemType.Gold)
        {
            // Compares the raw gold field, not the Gold property, so before Gold has first been
            // read the balance counts as 0.
            if (gold < amount)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        // Separate from the gold check above; the else-if chain below covers the stored
        // categories.
        if (type == ItemType.Diamond)
        {
            if (diamond < amount)
            {
                return false;
            }
            else
                return true;
        }
        else if (type == ItemType.Fish)
        {
            if (fish.ContainsKey(itemId))
            {
                return fish[itemId].Num < amount ? false : true;
            }
            else
                return false;
        }
        else if (type == ItemType.FishFood)
        {
            if (fishFoodItem.ContainsKey(itemId))
            {
                return fishFoodItem[itemId].Num < amount ? false : true;
            }
            else
                return false;
        }
        else if (type == ItemType.Stone)
        {
            if (kind == KindType.FishStone)
            {
                if (fishStone.ContainsKey(itemId))
                {
                    return fishStone[itemId].Num < amount ? false : true;
                }
                else
                    return false;
            }
            else if (kind == KindType.GunStone)
            {
                if (gunStone.ContainsKey(itemId))
                {
                    return gunStone[itemId].Num < amount ? false : true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        // Gun, ExchangeCard, Other and any remaining type are never reported available.
        return false;
    }

    /// <summary>
    /// Returns the held count for an id, resolving its category through FishDefine, or 0 when the
    /// item is absent.
    /// </summary>
    public static int GetItemNumByItemID(int itemId)
    {
        KindType kind = KindType.defind0;
        ItemType type = FishDefine.GetItemTypeById(itemId, out kind);
        if (type == ItemType.Gold)
        {
            // Reads the raw gold field, bypassing the lazy seeding in Gold, and narrows it to int.
            return (int)gold;
        }

        if (type == ItemType.Diamond)
        {
            return BagData.Diamond;
        }
        else if (type == ItemType.Fish)
        {
            if (fish.ContainsKey(itemId))
            {
                return fish[itemId].Num;
            }
        }
        else if (type == ItemType.FishFood)
        {
            if (fishFoodItem.ContainsKey(itemId))
            {
                return fishFoodItem[itemId].Num;
            }
        }
        else if (type == ItemType.Gun)
        {
            if (gun.ContainsKey(itemId))
            {
                return gun[itemId].Num;
            }
        }
        else if (type == ItemType.ExchangeCard)
        {
            if (exchangeCard.ContainsKey(itemId))
            {
                return exchangeCard[itemId].Num;
            }
        }
        else if (type == ItemType.Other)
        {
            if (otherItem.ContainsKey(itemId))
            {
                return otherItem[itemId].Num;
            }
        }

        else if (type == ItemType.Stone)
        {
            if (kind == KindType.FishStone)
            {
                if (fishStone.ContainsKey(itemId))
                {
                    return fishStone[itemId].Num;
                }
            }
            else if (kind == KindType.GunStone)
            {
                if (gunStone.ContainsKey(itemId))
                {
                    return gunStone[itemId].Num;
                }
            }
        }
        // Missing entries and unhandled types fall through to 0.
        return 0;
    }

    /// <summary>
    /// Refreshes one category from the server only when its hasNew flag is set. The response is
    /// applied by FKBYHttpConnect.BagDataResult.
    /// </summary>
    public static IEnumerator LoadItemData(ItemType ty, Action onComplete = null)
    {
        if (HasNewItem(ty))
        {
            UIHelper.ShowProgressHUD(null, String.Empty);
            WWWForm form = new WWWForm();
            // The server receives the category as its integer enum value.
            form.AddField("type", (int)ty);
            WWW www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.BAG_URL, form);
            yield return www;
            HttpResult result = new FKBYHttpConnect().BagDataResult(www);
            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                // The flag is cleared only on success, so a failed load is retried on the next
                // call.
                SetNewState(ty, false);
            }
            // The progress HUD is hidden whether the request succeeded or not.
            UIHelper.HideProgressHUD();
        }
        // onComplete runs even when the request was skipped or failed.
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Asks the server to combine num units using item.CombId. On success it adds the produced
    /// count to the result item and deducts the consumed stones from item.
    /// </summary>
    public static IEnumerator Combine(Item item, int num, Action onComplete = null)
    {
        UIHelper.ShowProgressHUD(null, String.Empty);
        WWWForm form = new WWWForm();
        form.AddField("action", "combine");
        // The request sends CombId, while the deduction below is applied to item.Id.
        form.AddField("props_id", item.CombId);
        form.AddField("props_num", num);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.BAG_ITEM_ACTION_URL, form);
        yield return www;
        Debuger.Log(www.text);
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            JSONObject resultObject = (JSONObject)result.resultObject;
            // JSON numbers arrive as floats and are truncated to int.
            int cId = (int)resultObject["props_id"].f;
            int cNum = (int)resultObject["combine_num"].f;
            int props_num = (int)resultObject["props_num"].f;

            // combine_num is a delta added to what the bag already holds for the produced item.
            cNum = BagData.GetItemNumByItemID(cId) + cNum;
            SetItemNum(cId, cNum);
            // Uses the caller's item.Num snapshot: 10 held, num 2 and CombNeedStone 3 leave 10 -
            // 2*3 = 4.
            SetItemNum(item.Id, item.Num - num * item.CombNeedStone);
        }
        UIHelper.HideProgressHUD();
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Sells num units with the "recover" action. On success it lowers the item count and credits
    /// Price times num in gold, computed locally.
    /// </summary>
    public static IEnumerator SaleItem(Item it, int num, Action onComplete = null)
    {
        UIHelper.ShowProgressHUD(null, String.Empty);
        WWWForm form = new WWWForm();
        form.AddField("action", "recover");
        form.AddField("props_id", it.Id);
        form.AddField("props_num", num);
        Debuger.Log(it.Id + ":" + num);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.BAG_ITEM_ACTION_URL, form);
        yield return www;
        Debuger.Log(www.text);
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            JSONObject js = (JSONObject)result.resultObject;
            int itId = (int)js["props_id"].f;
            int itNum = (int)js["props_num"].f;
            // props_num is subtracted from the caller's snapshot of it.Num: 10 held and 4 reported
            // leaves 6.
            itNum = it.Num - itNum;
            SetItemNum(itId, itNum);
            // Gold gained is it.Price * num, e.g. 4 units at 50 add 200.
            AddGoldNum(it.Price * num);
        }
        UIHelper.HideProgressHUD();
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Buys num units at price each. On success it raises the item count and deducts the total cost
    /// from gold; on failure it shows the server's message.
    /// </summary>
    public static IEnumerator BuyItem(int itemId, int num, int price, Action onComplete = null)
    {
        UIHelper.ShowProgressHUD(null, String.Empty);
        WWWForm form = new WWWForm();
        form.AddField("action", "buy");
        form.AddField("props_id", itemId);
        form.AddField("props_num", num);
        WWW www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.BAG_ITEM_ACTION_URL, form);
        yield return www;
        Debuger.Log(www.text);
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            JSONObject js = (JSONObject)result.resultObject;
            int id = (int)js["props_id"].f;
            int iNum = (int)js["buy_num"].f;

            // buy_num is a delta added to the current count before SetItemNum stores the total.
            iNum = BagData.GetItemNumByItemID(id) + iNum;
            SetItemNum(id, iNum);
            // Cost is price * num, e.g. 3 at 100 subtracts 300 through AddGoldNum.
            AddGoldNum(-price * num);
        }
        else
        {
            // On failure the result object is read as the server's message string and shown for 2
            // seconds.
            UIHelper.ShowMessage((string)result.resultObject, 2f);
        }
        UIHelper.HideProgressHUD();
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
