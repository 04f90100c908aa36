/*
 * The fishing game's own web addresses (bag, items, nickname, handsel ranking, shop). Each is built
 * from the platform's web API host when read, unless a script has set it (the Lua binding
 * FKBYConnectDefineWrap writes them).
 */
public class FKBYConnectDefine
{
    private static string _BAG_URL;
    private static string _BAG_ITEM_ACTION_URL;
    private static string _USERINFO_NICKNAME_URL;
    private static string _HANDSEL_RANK_URL;
    private static string _SHOP_LIST_URL;

    public static string BAG_URL
    {
        get { return _BAG_URL ?? ConnectDefine.WEB_URL + "/unity/fkby/bag/"; }
        set { _BAG_URL = value; }
    }

    public static string BAG_ITEM_ACTION_URL
    {
        get { return _BAG_ITEM_ACTION_URL ?? ConnectDefine.WEB_URL + "/unity/fkby/bag/item/"; }
        set { _BAG_ITEM_ACTION_URL = value; }
    }

    public static string USERINFO_NICKNAME_URL
    {
        get { return _USERINFO_NICKNAME_URL ?? ConnectDefine.USERINFO_NICKNAME_URL; }
        set { _USERINFO_NICKNAME_URL = value; }
    }

    public static string HANDSEL_RANK_URL
    {
        get { return _HANDSEL_RANK_URL ?? ConnectDefine.WEB_URL + "/unity/fkby/handsel_rank/"; }
        set { _HANDSEL_RANK_URL = value; }
    }

    public static string SHOP_LIST_URL
    {
        get { return _SHOP_LIST_URL ?? ConnectDefine.WEB_URL + "/unity/fkby/shop/"; }
        set { _SHOP_LIST_URL = value; }
    }
}
