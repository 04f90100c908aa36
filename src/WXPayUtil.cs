/*
 * Stand-in for the WeChat pay bridge (the native WeChat SDK is not here). It takes the server's pay
 * order, keeps its out_trade_no, and answers as a pay that was not made: the callback object gets
 * OnWechatPayCallback with WeChat's "user cancelled" code (-2), never "0" (paid).
 */
using UnityEngine;

public class WXPayUtil
{
    /// <summary>The order of the last pay started; the confirm request sends it.</summary>
    public static string out_trade_no = string.Empty;

    /// <summary>WeChat's result code for a pay the user did not complete.</summary>
    public const string ERR_USER_CANCEL = "-2";

    public static void OnWeChatPay(JSONObject order, string callbackObjectName)
    {
        JSONObject tradeNo = order != null ? order["out_trade_no"] : null;
        out_trade_no = tradeNo != null && tradeNo.str != null ? tradeNo.str : string.Empty;

        // No WeChat app answers here: the pay ends unpaid.
        GameObject callbackObject = GameObject.Find(callbackObjectName);
        if (callbackObject != null)
        {
            callbackObject.SendMessage("OnWechatPayCallback", ERR_USER_CANCEL);
        }
    }
}
