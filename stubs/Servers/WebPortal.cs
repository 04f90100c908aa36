// Web server stand-in: what the portal publishes — its configuration ("key=value" lines, read by
// PlatformEntity), the game and web host lists (one "host:port" a line), the notices, and the pages
// the app opens in the browser (news, forget password).
using System.Collections.Generic;
using System.Text;

namespace Servers
{
    public static class WebPortal
    {
        static string Host { get { return "http://127.0.0.1:" + WebServer.Port; } }

        [WebRoute("/config.txt")]
        static object Config(WebRequest request)
        {
            request.Reply("text/plain; charset=utf-8");
            StringBuilder text = new StringBuilder();
            text.Append("host=").Append(Host).Append('\n');
            text.Append("game_host=").Append(Host).Append("/api/game_hosts.conf\n");
            text.Append("web_host=").Append(Host).Append("/api/web_hosts.conf\n");
            foreach (KeyValuePair<string, string> setting in Store.Settings)
            {
                text.Append(setting.Key).Append('=').Append(setting.Value).Append('\n');
            }
            return text.ToString();
        }

        /// <summary>The game's socket servers.</summary>
        [WebRoute("/api/game_hosts.conf")]
        static object GameHosts(WebRequest request)
        {
            request.Reply("text/plain");
            return "127.0.0.1:" + Program.SocketPort + "\n";
        }

        /// <summary>The web API: this server.</summary>
        [WebRoute("/api/web_hosts.conf")]
        static object WebHosts(WebRequest request)
        {
            request.Reply("text/plain");
            return "127.0.0.1:" + WebServer.Port + "\n";
        }

        /// <summary>The notices of a game (/notice/&lt;game id&gt;/): [{title, time, url}], newest first.</summary>
        [WebRoute("/notice/")]
        static object Notices(WebRequest request)
        {
            List<object> notices = new List<object>();
            for (int i = Store.Notices.Count - 1; i >= 0; i--)
            {
                Notice notice = Store.Notices[i];
                notices.Add(new Dictionary<string, object> { { "title", notice.Title }, { "time", WebServer.Time(notice.Time).Substring(0, 10) }, { "url", Host + notice.Url } });
            }
            return WebServer.Ok(notices);
        }

        [WebRoute("/unity/news/")]
        static object News(WebRequest request)
        {
            request.Reply("text/html; charset=utf-8");
            StringBuilder page = new StringBuilder("<html><body>");
            foreach (Notice notice in Store.Notices)
            {
                if (request.Rest.Length == 0 || notice.Url == "/unity/news/" + request.Rest)
                {
                    page.Append("<h2>").Append(notice.Title).Append("</h2><p>").Append(WebServer.Time(notice.Time)).Append("</p>");
                }
            }
            return page.Append("</body></html>").ToString();
        }

        [WebRoute("/forget_password/")]
        static object ForgetPassword(WebRequest request)
        {
            request.Reply("text/html; charset=utf-8");
            return "<html><body><h2>Forgot your password?</h2><p>Ask customer service to reset it.</p></body></html>";
        }
    }
}
