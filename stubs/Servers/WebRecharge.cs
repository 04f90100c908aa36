// Web server stand-in: recharge — the exchange rates (game money per yuan), the phone card kinds and
// their amounts, the pay pages the client opens and the WeChat pay orders. No pay is taken here: a
// pay page says so, a WeChat order stays unpaid and its confirmation is refused, and no money is
// ever added.
using System;
using System.Collections.Generic;

namespace Servers
{
    public static class WebRecharge
    {
        /// <summary>Game money a yuan buys by bank card and by Alipay (or WeChat).</summary>
        public const long BankRate = 10000;
        public const long AlipayRate = 12000;

        /// <summary>WeChat pay orders made (out_trade_no -> uid); none is ever paid.</summary>
        public static Dictionary<string, int> WeChatOrders = new Dictionary<string, int>();

        public static void Seed()
        {
            WeChatOrders = new Dictionary<string, int>();
        }

        [WebRoute("/unity/recharge/bank_rate/")]
        static object BankRateReply(WebRequest request)
        {
            return request.User == null ? WebServer.NotLoggedIn() : WebServer.Ok(BankRate);
        }

        [WebRoute("/unity/recharge/alipay_rate/")]
        static object AlipayRateReply(WebRequest request)
        {
            return request.User == null ? WebServer.NotLoggedIn() : WebServer.Ok(AlipayRate);
        }

        /// <summary>[{name, code, suit: [[n, yuan, game money], ...]}]</summary>
        [WebRoute("/unity/recharge/card_rate/")]
        static object CardRate(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            return WebServer.Ok(new List<object>
            {
                Card("移动充值卡", "SZX", 9000, 30, 50, 100),
                Card("联通充值卡", "UNICOM", 8500, 20, 50),
            });
        }

        static Dictionary<string, object> Card(string name, string code, long rate, params long[] yuans)
        {
            List<long[]> suit = new List<long[]>();
            for (int i = 0; i < yuans.Length; i++) suit.Add(new[] { i + 1, yuans[i], yuans[i] * rate });
            return new Dictionary<string, object> { { "name", name }, { "code", code }, { "suit", suit } };
        }

        /// <summary>The pay pages (bank card, Alipay, phone card, the third party's): nothing is paid.</summary>
        [WebRoute("/recharge/")]
        static object PayPage(WebRequest request)
        {
            request.Reply("text/html; charset=utf-8");
            return "<html><body>在线支付暂未开通，订单未支付。</body></html>";
        }

        /// <summary>Makes a WeChat pay order for the logged-in user: {out_trade_no, money_amount}.</summary>
        [WebRoute("/unity/recharge/wechat/")]
        static object WeChat(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            if (request["username"] != user.Username) return WebServer.Fail("用户名不符");
            if (request["bank_type_code"] != "WECHATPAY") return WebServer.Fail("支付方式不支持");
            long amount = request.Long("money_amount");
            if (amount <= 0) return WebServer.Fail("金额输入有误");
            string tradeNo = "WX" + DateTime.Now.ToString("yyyyMMddHHmmss") + Store.NewCode(6);
            WeChatOrders[tradeNo] = user.Uid;
            return WebServer.Ok(new Dictionary<string, object> { { "out_trade_no", tradeNo }, { "money_amount", amount } });
        }

        /// <summary>The client asks whether its order was paid: it never is.</summary>
        [WebRoute("/unity/recharge/wechat_confirm/")]
        static object WeChatConfirm(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            int uid;
            if (!WeChatOrders.TryGetValue(request["out_trade_no"], out uid) || uid != request.User.Uid) return WebServer.Fail("订单不存在");
            return WebServer.Fail("订单未支付");
        }
    }
}
