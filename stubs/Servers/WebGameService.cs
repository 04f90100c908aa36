// Stand-in for the game server's own web service (the captcha asked before the desks): it listens
// on the game host at GameServicePort besides the web server's port, and its replies are plain JSON
// objects, not {"result", "body"}. The captcha's image is the web server's (/captcha/image/).
using System.Collections.Generic;

namespace Servers
{
    public static partial class WebServer
    {
        /// <summary>The port the client asks the game host's web service on.</summary>
        public const int GameServicePort = 8000;

        /// <summary>Serves this port too (once the server listens; later calls for it do nothing).</summary>
        public static void ListenAlso(int port)
        {
            lock (s_StartLock)
            {
                string prefix = "http://127.0.0.1:" + port + "/";
                if (s_Listener != null && !s_Listener.Prefixes.Contains(prefix)) s_Listener.Prefixes.Add(prefix);
            }
        }
    }

    public static class WebGameService
    {
        /// <summary>{"imageurl": the image's path on this host, "hiddentext": the key to send back}</summary>
        [WebRoute("/get_captcha/")]
        static object GetCaptcha(WebRequest request)
        {
            string key = System.Guid.NewGuid().ToString("N");
            Store.Captchas[key] = Store.NewCode(4);
            return WebServer.Json(new Dictionary<string, object> { { "imageurl", "/captcha/image/" + key + ".png" }, { "hiddentext", key } });
        }

        /// <summary>{"result": true} when the answer ("captcha_text") is the key's text; a key serves once.</summary>
        [WebRoute("/check_captcha/")]
        static object CheckCaptcha(WebRequest request)
        {
            string answer;
            bool passed = Store.ByUid(request["user_id"]) != null
                && Store.Captchas.TryGetValue(request["captcha_hiddentext"], out answer)
                && answer == request["captcha_text"].Trim();
            Store.Captchas.Remove(request["captcha_hiddentext"]);
            return WebServer.Json(passed ? new Dictionary<string, object> { { "result", true } }
                : new Dictionary<string, object> { { "result", false }, { "error", "验证码错误" } });
        }
    }
}
