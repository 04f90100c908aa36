// Web server stand-in: the player's mailbox (list by pages, read, delete, send to a nickname) and
// the history of played games (by pages). Seed() puts in the seeded players' mail and games.
using System;
using System.Collections.Generic;

namespace Servers
{
    public static class WebMail
    {
        /// <summary>Mail and played games for the seeded players (Store.Reset calls it).</summary>
        public static void Seed()
        {
            User one = Store.ByUsername("player1"), two = Store.ByUsername("player2");
            DateTime start = new DateTime(2026, 1, 1, 9, 0, 0);
            for (int i = 0; i < 9; i++)
            {
                bool fromSystem = i % 3 == 0;
                Send(fromSystem ? null : two, one, fromSystem ? "系统通知" + (i / 3 + 1) : "你好" + i, "邮件内容" + i, start.AddHours(i)).Read = i < 2;
            }
            int[] roomTypes = { 15, 16, 17, 18, 19, 13, 15 };
            long money = 40000;
            for (int i = 0; i < roomTypes.Length; i++)
            {
                long win = i % 2 == 0 ? 1500 * (i + 1) : -800 * i;
                Store.Records.Add(new Record { Kind = "game", Uid = one.Uid, Time = start.AddDays(i), ActionType = 1067, Money = win, StartMoney = money, EndMoney = money + win, OtherUid = roomTypes[i] });
                money += win;
            }
        }

        static Mail Send(User from, User to, string title, string content, DateTime time)
        {
            Mail mail = new Mail { Id = Store.NextMailId++, FromUid = from != null ? from.Uid : 0, ToUid = to.Uid, FromNickname = from != null ? from.Nickname : "系统", Title = title, Content = content, Time = time };
            Store.Mails.Add(mail);
            return mail;
        }

        /// <summary>The user's inbox, newest first.</summary>
        static List<Mail> Inbox(User user)
        {
            List<Mail> inbox = Store.Mails.FindAll(mail => mail.ToUid == user.Uid);
            inbox.Sort((a, b) => b.Time != a.Time ? b.Time.CompareTo(a.Time) : b.Id.CompareTo(a.Id));
            return inbox;
        }

        /// <summary>The user's mail named by the path's rest ("7/"), null when it is not theirs.</summary>
        static Mail Own(WebRequest request)
        {
            int id;
            if (!int.TryParse(request.Rest.Trim('/'), out id)) return null;
            return Store.Mails.Find(mail => mail.Id == id && mail.ToUid == request.User.Uid);
        }

        /// <summary>{"page", "data": [{id, from_nickname, mail_title, send_time, read ("1" once read)}]}</summary>
        [WebRoute("/unity/mail/list/")]
        static object List(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            return WebServer.Ok(WebServer.Page(Inbox(request.User), request.Int("pageindex", 1), request.Int("pagesize", 10), mail => new Dictionary<string, object>
            {
                { "id", mail.Id }, { "from_nickname", mail.FromNickname }, { "mail_title", mail.Title },
                { "send_time", WebServer.Time(mail.Time) }, { "read", mail.Read ? "1" : "0" },
            }));
        }

        /// <summary>The mail's content (a text); the mail is read from then on.</summary>
        [WebRoute("/unity/mail/detail/")]
        static object Detail(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            Mail mail = Own(request);
            if (mail == null) return WebServer.Fail("邮件不存在");
            mail.Read = true;
            return WebServer.Ok(mail.Content);
        }

        [WebRoute("/unity/mail/delete/")]
        static object Delete(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            Mail mail = Own(request);
            if (mail == null) return WebServer.Fail("邮件不存在");
            Store.Mails.Remove(mail);
            return WebServer.Ok();
        }

        [WebRoute("/unity/mail/send/")]
        static object SendMail(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            User to = Store.ByNickname(request["to_nickname"]);
            if (to == null) return WebServer.Fail("收件人不存在");
            if (to == request.User) return WebServer.Fail("不能给自己发邮件");
            if (!request.Has("mail_title") || !request.Has("mail_content")) return WebServer.Fail("邮件标题和内容不能为空");
            Send(request.User, to, request["mail_title"], request["mail_content"], DateTime.Now);
            return WebServer.Ok();
        }

        /// <summary>
        /// {"page", "data": [{end_time, game_type, room_type, win_money, start_money, end_money}]}
        /// (texts), newest first.
        /// </summary>
        [WebRoute("/unity/game_record/")]
        static object GameRecord(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            List<Record> games = Store.Records.FindAll(record => record.Kind == "game" && record.Uid == request.User.Uid);
            games.Sort((a, b) => b.Time.CompareTo(a.Time));
            return WebServer.Ok(WebServer.Page(games, request.Int("pageindex", 1), request.Int("pagesize", 10), record => new Dictionary<string, object>
            {
                { "end_time", WebServer.Time(record.Time) }, { "game_type", GameName(record.ActionType) },
                { "room_type", RoomName(record.ActionType.ToString(), record.OtherUid) },
                { "win_money", record.Money.ToString() }, { "start_money", record.StartMoney.ToString() }, { "end_money", record.EndMoney.ToString() },
            }));
        }

        static string GameName(int gameId)
        {
            return gameId == 1067 ? "捕鱼" : gameId.ToString();
        }

        static string RoomName(string gameId, int roomType)
        {
            Room room = Store.Rooms.Find(r => r.GameId == gameId && r.RoomType == roomType);
            return room != null ? room.RoomName : roomType.ToString();
        }
    }
}
