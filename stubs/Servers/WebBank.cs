// Web server stand-in: the safe (bank) and gifts, for the session's user. Money leaves the safe
// (withdrawal, gift) only in a session that passed the safe's check (the bank password, or a code
// sent to the phone). Each movement is a record, listed newest first, a page at a time.
using System;
using System.Collections.Generic;

namespace Servers
{
    public static class WebBank
    {
        const int Deposit = 1, Withdrawal = 2;

        /// <summary>{"type": the check the safe takes, "validated": whether this session passed it}</summary>
        [WebRoute("/unity/safe/type/")]
        static object SafeType(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            return WebServer.Ok(new Dictionary<string, object> { { "type", request.User.SafeType }, { "validated", Store.SafeSessions.Contains(request.SessionId) } });
        }

        [WebRoute("/unity/safe/validate/")]
        static object SafeValidate(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            string password = request["password"];
            if (request.Int("type") == 2)
            {
                if (user.SafeCode.Length == 0 || user.SafeCode != password) return WebServer.Fail("验证码错误");
                user.SafeCode = "";
            }
            else if (password != (user.BankPassword.Length > 0 ? user.BankPassword : user.Password))
            {
                return WebServer.Fail("保险箱密码错误");
            }
            Store.SafeSessions.Add(request.SessionId);
            return WebServer.Ok();
        }

        [WebRoute("/unity/safe/phone_code/")]
        static object SafePhoneCode(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            if (user.Phone.Length == 0) return WebServer.Fail("账号未绑定手机");
            user.SafeCode = Store.NewCode(6);
            Store.SendSms(user.Phone, "保险箱验证码：" + user.SafeCode, user.SafeCode);
            return WebServer.Ok();
        }

        [WebRoute("/unity/bank/save/")]
        static object Save(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            long amount = request.Long("amount");
            if (amount <= 0) return WebServer.Fail("金额输入有误");
            if (amount > user.BagMoney) return WebServer.Fail("携带金币不足");
            user.BagMoney -= amount;
            user.BankMoney += amount;
            AddRecord("bank", user, Deposit, amount, 0);
            return WebServer.Ok(WebAccount.UserBody(user));
        }

        [WebRoute("/unity/bank/get/")]
        static object Get(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            if (!Store.SafeSessions.Contains(request.SessionId)) return WebServer.Fail("请先验证保险箱密码");
            long amount = request.Long("amount");
            if (amount <= 0) return WebServer.Fail("金额输入有误");
            if (amount > user.BankMoney) return WebServer.Fail("保险箱余额不足");
            user.BankMoney -= amount;
            user.BagMoney += amount;
            AddRecord("bank", user, Withdrawal, amount, 0);
            return WebServer.Ok(WebAccount.UserBody(user));
        }

        /// <summary>{"page", "data": [{action_time, action_type, action_money, start_money, end_money}]} (texts)</summary>
        [WebRoute("/unity/bank/record/")]
        static object BankRecord(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            return WebServer.Ok(WebServer.Page(Records("bank", request.User), request.Int("pageindex", 1), request.Int("pagesize", 10), record => new Dictionary<string, object>
            {
                { "action_time", WebServer.Time(record.Time) }, { "action_type", record.ActionType == Deposit ? "存入" : "取出" },
                { "action_money", record.Money.ToString() }, { "start_money", record.StartMoney.ToString() }, { "end_money", record.EndMoney.ToString() },
            }));
        }

        /// <summary>The receiver's nickname, asked before a gift is confirmed.</summary>
        [WebRoute("/unity/gift/nickname/")]
        static object GiftNickname(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            User receiver = Store.ByUid(request["uid"]);
            if (receiver == null) return WebServer.Fail("用户不存在");
            return WebServer.Ok(new Dictionary<string, object> { { "nickname", receiver.Nickname } });
        }

        /// <summary>Moves money from the giver's safe to the receiver's.</summary>
        [WebRoute("/unity/gift/deliver/")]
        static object GiftDeliver(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            if (!Store.SafeSessions.Contains(request.SessionId)) return WebServer.Fail("请先验证保险箱密码");
            User receiver = Store.ByUid(request["uid"]);
            if (receiver == null) return WebServer.Fail("用户不存在");
            if (receiver == user) return WebServer.Fail("不能赠送给自己");
            long amount = request.Long("money");
            if (amount <= 0) return WebServer.Fail("金额输入有误");
            if (amount > user.BankMoney) return WebServer.Fail("保险箱余额不足");
            user.BankMoney -= amount;
            receiver.BankMoney += amount;
            AddRecord("gift", user, 0, amount, receiver.Uid);
            return WebServer.Ok(WebAccount.UserBody(user));
        }

        /// <summary>{"page", "data": [{to_user_id, action_money, start_money, end_money, action_time}]}</summary>
        [WebRoute("/unity/gift/record/")]
        static object GiftRecord(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            return WebServer.Ok(WebServer.Page(Records("gift", request.User), request.Int("pageindex", 1), request.Int("pagesize", 10), record => new Dictionary<string, object>
            {
                { "to_user_id", record.OtherUid }, { "action_money", record.Money }, { "start_money", record.StartMoney },
                { "end_money", record.EndMoney }, { "action_time", WebServer.Time(record.Time) },
            }));
        }

        /// <summary>A movement of the user's safe money (the safe's balance before and after).</summary>
        static void AddRecord(string kind, User user, int actionType, long money, int otherUid)
        {
            long end = user.BankMoney;
            long start = actionType == Deposit ? end - money : end + money;
            Store.Records.Add(new Record { Kind = kind, Uid = user.Uid, Time = DateTime.Now, ActionType = actionType, Money = money, StartMoney = start, EndMoney = end, OtherUid = otherUid });
        }

        static List<Record> Records(string kind, User user)
        {
            List<Record> records = new List<Record>();
            for (int i = Store.Records.Count - 1; i >= 0; i--)
            {
                if (Store.Records[i].Kind == kind && Store.Records[i].Uid == user.Uid) records.Add(Store.Records[i]);
            }
            return records;
        }
    }
}
