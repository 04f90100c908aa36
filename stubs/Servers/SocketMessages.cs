// Socket server stand-in: the message server (the address the web login names as mserver/mport). A
// connection logs in with account/login {uid, password} (no room: the web login's key as the
// password), gets account/login_success, then hears what concerns its user: {"type": "msg", "tag":
// "mail", "body": {id, from_nickname, mail_title}} when mail comes (Push), and the unread mail count
// ("unread") at login.
using System.Collections.Generic;

namespace Servers
{
    public static class SocketMessages
    {
        [SocketRoute("account", "login")]
        static void Login(SocketMessage m)
        {
            if (m.Text("room_id").Length > 0) return;
            User user = Store.ByUid(m.Text("uid"));
            if (user == null || m.Text("password").Length == 0 || (m.Text("password") != user.Token && m.Text("password") != user.Password))
            {
                m.Session.Send("account", "login_failed_auth", "");
                m.Session.Close();
                return;
            }
            m.Session.User = user;
            m.Session.Data["messages"] = true;
            m.Session.Send("account", "login_success", new Dictionary<string, object> { { "re_enter", false } });
            int unread = Store.Mails.FindAll(mail => mail.ToUid == user.Uid && !mail.Read).Count;
            m.Session.Send("msg", "unread", unread);
        }

        /// <summary>Sends {"type": "msg", tag, body} to the user's message server connections.</summary>
        public static void Push(int uid, string tag, object body)
        {
            foreach (SocketSession session in SocketServer.Sessions)
            {
                if (session.User != null && session.User.Uid == uid && session.Data.ContainsKey("messages")) session.Send("msg", tag, body);
            }
        }
    }
}
