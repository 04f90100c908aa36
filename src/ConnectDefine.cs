/*
 * The web addresses the hall calls. Each one is built, when read, from the platform's current
 * hosts (PlatformGameDefine.playform): the web API host (webUrl, switched by swithWebHostUrl)
 * and the site (HostURL). No host is written here.
 */
public class ConnectDefine
{
    /// <summary>The site: pages opened in the browser, captcha images, news.</summary>
    public static string HostURL
    {
        // Read anew on every get, so a change of the platform's site host shows in the next
        // address built from it; an unset host makes this empty.
        get { return WithScheme(PlatformGameDefine.playform.HostURL); }
    }

    /// <summary>
    /// Always the same value as HostURL, read through it on each get.
    /// </summary>
    public static string HOME_URL
    {
        get { return HostURL; }
    }

    /// <summary>The web API host.</summary>
    public static string WEB_URL
    {
        // Read anew on every get, so once webUrl changes every API address below follows it; an
        // unset host gives an empty string, and those addresses then come out as bare paths
        // starting with "/unity/".
        get { return WithScheme(PlatformGameDefine.playform.webUrl); }
    }

    // account
    public static string LOGIN_URL { get { return WEB_URL + "/unity/login/"; } }
    /// <summary>
    /// Each address is WEB_URL with a fixed path appended, and each path ends in a slash, so a
    /// caller adding an id or a query adds it after that slash.
    /// </summary>
    public static string GUEST_LOGIN_URL { get { return WEB_URL + "/unity/guest_login/"; } }
    public static string VERIFY_CODE_URL { get { return WEB_URL + "/unity/verify_device/"; } }
    public static string YAN_ZHENG_URL { get { return WEB_URL + "/unity/captcha/"; } }
    public static string REGISTER_MOBILE_URL { get { return WEB_URL + "/unity/register/"; } }
    public static string REGISTER_MOBILE_PHONE_URL { get { return WEB_URL + "/unity/register_phone/"; } }
    /// <summary>
    /// Built on the site host rather than the web API host, like the two recharge pages further
    /// down.
    /// </summary>
    public static string FORGET_PASSWORD_URL { get { return HostURL + "/forget_password/"; } }
    public static string USERINFO_URL { get { return WEB_URL + "/unity/userinfo/"; } }
    public static string USERINFO_AVATAR_URL { get { return WEB_URL + "/unity/userinfo/avatar/"; } }
    public static string USERINFO_NICKNAME_URL { get { return WEB_URL + "/unity/userinfo/nickname/"; } }
    public static string CHANGE_AGENT_URL { get { return WEB_URL + "/unity/userinfo/agent/"; } }

    // safe validation (bank password / phone code)
    public static string SAFE_VALIDATE_TYPE_URL { get { return WEB_URL + "/unity/safe/type/"; } }
    public static string SAFE_VALIDATE_URL { get { return WEB_URL + "/unity/safe/validate/"; } }
    public static string SAFE_PHONE_CODE_URL { get { return WEB_URL + "/unity/safe/phone_code/"; } }

    // rooms (+ game id + "/?room_type=...")
    public static string ROOM_LIST_URL { get { return WEB_URL + "/unity/rooms/"; } }

    // bank
    public static string BANK_SAVE_URL { get { return WEB_URL + "/unity/bank/save/"; } }
    public static string BANK_GET_URL { get { return WEB_URL + "/unity/bank/get/"; } }
    public static string BANK_RECORD_URL { get { return WEB_URL + "/unity/bank/record/"; } }

    // gift
    public static string GIFT_NICKNAME_URL { get { return WEB_URL + "/unity/gift/nickname/"; } }
    public static string GIFT_DELIVER_URL { get { return WEB_URL + "/unity/gift/deliver/"; } }
    public static string GIFT_RECORD_URL { get { return WEB_URL + "/unity/gift/record/"; } }

    // mail (detail and delete: + mail id + "/")
    public static string MAIL_LIST_URL { get { return WEB_URL + "/unity/mail/list/"; } }
    public static string MAIL_SEND_URL { get { return WEB_URL + "/unity/mail/send/"; } }
    public static string MAIL_DETAIL_URL { get { return WEB_URL + "/unity/mail/detail/"; } }
    public static string MAIL_DELETE_URL { get { return WEB_URL + "/unity/mail/delete/"; } }

    // records
    public static string GAME_RECORD_URL { get { return WEB_URL + "/unity/game_record/"; } }

    // install award
    public static string AWARD_CHECK_URL { get { return WEB_URL + "/unity/award/check/"; } }
    public static string AWARD_GET_URL { get { return WEB_URL + "/unity/award/get/"; } }

    // recharge
    public static string BANK_BILI_URL { get { return WEB_URL + "/unity/recharge/bank_rate/"; } }
    public static string ZFB_BILI_URL { get { return WEB_URL + "/unity/recharge/alipay_rate/"; } }
    public static string CARD_BILI_URL { get { return WEB_URL + "/unity/recharge/card_rate/"; } }
    /// <summary>
    /// A site page, not an API call: it starts from HostURL, so it follows the site host when the
    /// two hosts differ.
    /// </summary>
    public static string BANK_RECHARGE_URL { get { return HostURL + "/recharge/"; } }
    public static string TXF_RECHARGE_URL { get { return HostURL + "/recharge/tianxiafu/"; } }
    public static string BANK_RECHARGE_WX_URL { get { return WEB_URL + "/unity/recharge/wechat/"; } }
    public static string BANK_RECHARGE_WX_Confirm_URL { get { return WEB_URL + "/unity/recharge/wechat_confirm/"; } }

    /// <summary>"host:port" or "http://host" both give "http://host[:port]" without a trailing slash.</summary>
    public static string WithScheme(string host)
    {
        // Null and empty both give an empty string with no scheme, which leaves every address
        // built on it relative.
        if (string.IsNullOrEmpty(host))
        {
            return string.Empty;
        }
        // All trailing slashes are cut because each path appended above begins with one; e.g.
        // "host//" becomes "host", so WEB_URL plus "/unity/login/" has a single slash between
        // them.
        host = host.TrimEnd('/');
        if (host.IndexOf("://") < 0)
        {
            host = "http://" + host;
        }
        return host;
    }
}
