// Socket server stand-in: the socket lobby ("AccountService", when the portal runs its lobby over the
// socket): login (the account's password or the web login's key), get_account, account_register,
// avatar_modify, the mailbox (mail_list, mail_read, mail_delete, mail_write) and game_record. Each reply
// is {"type": "AccountService", "tag", "result": "ok" | the error's text, "body"}.
using System;
using System.Collections.Generic;

namespace Servers
{
    public static class SocketLobby
    {
        const string Service = "AccountService";

        static void Ok(SocketMessage m, object body = null)
        {
            m.Session.Reply(Service, m.Tag, "ok", body);
        }

        static void Fail(SocketMessage m, string error)
        {
            m.Session.Reply(Service, m.Tag, error, error);
        }

        /// <summary>The logged-in user, or null after answering "please log in first".</summary>
        static User LoggedIn(SocketMessage m)
        {
            if (m.User == null) Fail(m, "请先登录");
            return m.User;
        }

        /// <summary>login {username, password}: the user's info.</summary>
        [SocketRoute(Service, "login")]
        static void Login(SocketMessage m)
        {
            User user = Store.ByUsername(m.Text("username"));
            string password = m.Text("password");
            if (user == null || user.IsGuest || password.Length == 0 || (password != user.Password && password != user.Token))
            {
                Fail(m, "用户名或密码错误");
                return;
            }
            m.Session.User = user;
            Ok(m, WebAccount.UserBody(user));
        }

        [SocketRoute(Service, "get_account")]
        static void GetAccount(SocketMessage m)
        {
            if (LoggedIn(m) != null) Ok(m, WebAccount.UserBody(m.User));
        }

        /// <summary>account_register {username, password, nickname, agent_id}: a new account (it logs in next).</summary>
        [SocketRoute(Service, "account_register")]
        static void Register(SocketMessage m)
        {
            string username = m.Text("username"), nickname = m.Text("nickname"), agent = m.Text("agent_id");
            string error = null;
            if (username.Length < 4 || username.Length > 16) error = "用户名须为4-16位字母或数字";
            else if (Store.ByUsername(username) != null) error = "用户名已存在";
            else if (nickname.Trim().Length == 0) error = "昵称不能为空";
            else if (Store.ByNickname(nickname) != null) error = "昵称已存在";
            else if (m.Text("password").Length < 6) error = "密码至少6位";
            else if (agent.Length > 0 && Store.ByUid(agent) == null) error = "推荐人不存在";
            if (error != null)
            {
                Fail(m, error);
                return;
            }
            User user = Store.Add(new User { Username = username, Password = m.Text("password"), Nickname = nickname, AgentId = agent, BagMoney = 10000 });
            Ok(m, new Dictionary<string, object> { { "id", user.Uid } });
        }

        /// <summary>avatar_modify {aid}: the avatar number 1 to 20.</summary>
        [SocketRoute(Service, "avatar_modify")]
        static void AvatarModify(SocketMessage m)
        {
            if (LoggedIn(m) == null) return;
            int aid = (int)m.Number("aid");
            if (aid < 1 || aid > WebUser.AvatarCount)
            {
                Fail(m, "头像不存在");
                return;
            }
            m.User.AvatarNo = aid;
            Ok(m);
        }

        /// <summary>mail_list {box, pageindex, pagesize}: {"page", "data": [{id, from_nickname, mail_title, send_time, read}]}, newest first.</summary>
        [SocketRoute(Service, "mail_list")]
        static void MailList(SocketMessage m)
        {
            if (LoggedIn(m) == null) return;
            List<Mail> inbox = Store.Mails.FindAll(mail => mail.ToUid == m.User.Uid);
            inbox.Sort((a, b) => b.Time != a.Time ? b.Time.CompareTo(a.Time) : b.Id.CompareTo(a.Id));
            Ok(m, WebServer.Page(inbox, (int)m.Number("pageindex"), (int)m.Number("pagesize"), mail => new Dictionary<string, object>
            {
                { "id", mail.Id }, { "from_nickname", mail.FromNickname }, { "mail_title", mail.Title },
                { "send_time", WebServer.Time(mail.Time) }, { "read", mail.Read ? 1 : 0 },
            }));
        }

        static Mail OwnMail(SocketMessage m)
        {
            int id;
            int.TryParse(m.Text("mid"), out id);
            Mail mail = Store.Mails.Find(x => x.Id == id && x.ToUid == m.User.Uid);
            if (mail == null) Fail(m, "邮件不存在");
            return mail;
        }

        /// <summary>mail_read {mid}: the mail's content (a text); it is read from then on.</summary>
        [SocketRoute(Service, "mail_read")]
        static void MailRead(SocketMessage m)
        {
            if (LoggedIn(m) == null) return;
            Mail mail = OwnMail(m);
            if (mail == null) return;
            mail.Read = true;
            Ok(m, mail.Content);
        }

        [SocketRoute(Service, "mail_delete")]
        static void MailDelete(SocketMessage m)
        {
            if (LoggedIn(m) == null) return;
            Mail mail = OwnMail(m);
            if (mail == null) return;
            Store.Mails.Remove(mail);
            Ok(m);
        }

        /// <summary>mail_write {to_nickname, mail_title, mail_content}; the receiver's message server hears of it.</summary>
        [SocketRoute(Service, "mail_write")]
        static void MailWrite(SocketMessage m)
        {
            if (LoggedIn(m) == null) return;
            User to = Store.ByNickname(m.Text("to_nickname"));
            if (to == null) Fail(m, "收件人不存在");
            else if (to == m.User) Fail(m, "不能给自己发邮件");
            else if (m.Text("mail_title").Length == 0 || m.Text("mail_content").Length == 0) Fail(m, "邮件标题和内容不能为空");
            else
            {
                Mail mail = new Mail { Id = Store.NextMailId++, FromUid = m.User.Uid, ToUid = to.Uid, FromNickname = m.User.Nickname, Title = m.Text("mail_title"), Content = m.Text("mail_content"), Time = DateTime.Now };
                Store.Mails.Add(mail);
                Ok(m);
                SocketMessages.Push(to.Uid, "mail", new Dictionary<string, object> { { "id", mail.Id }, { "from_nickname", mail.FromNickname }, { "mail_title", mail.Title } });
            }
        }

        /// <summary>
        /// game_record {start_date, end_date, pageindex, pagesize, game_type}: the played games of those
        /// days, newest first: {"page", "data": [{end_time, game_type, room_type (names), win_money,
        /// start_money, end_money (numbers)}]}.
        /// </summary>
        [SocketRoute(Service, "game_record")]
        static void GameRecord(SocketMessage m)
        {
            if (LoggedIn(m) == null) return;
            DateTime start, end;
            if (!DateTime.TryParse(m.Text("start_date"), out start)) start = DateTime.MinValue;
            if (!DateTime.TryParse(m.Text("end_date"), out end)) end = DateTime.MaxValue.AddDays(-1);
            int gameType = (int)m.Number("game_type");
            List<Record> games = Store.Records.FindAll(r => r.Kind == "game" && r.Uid == m.User.Uid && r.Time >= start && r.Time < end.AddDays(1)
                && (gameType == 0 || r.ActionType == gameType));
            games.Sort((a, b) => b.Time.CompareTo(a.Time));
            Ok(m, WebServer.Page(games, (int)m.Number("pageindex"), (int)m.Number("pagesize"), r =>
            {
                Room room = Store.Rooms.Find(x => x.GameId == r.ActionType.ToString() && x.RoomType == r.OtherUid);
                return new Dictionary<string, object>
                {
                    { "end_time", WebServer.Time(r.Time) }, { "game_type", r.ActionType == 1067 ? "捕鱼" : r.ActionType.ToString() },
                    { "room_type", room != null ? room.RoomName : r.OtherUid.ToString() },
                    { "win_money", r.Money }, { "start_money", r.StartMoney }, { "end_money", r.EndMoney },
                };
            }));
        }
    }
}
