// Stand-in for the game's web server (HTTP on 127.0.0.1): answers each request from what was sent
// and what it holds (Store).
// Routes: a static method `static object Name(WebRequest request)` marked [WebRoute("/path/")] in any
// file of this project is found when the server starts (add handlers in your own Web*.cs file);
// WebServer.Route(path, handler) adds one at run time. A request goes to the route whose path is the
// longest start of the request's path (so "/unity/mail/detail/" also takes "/unity/mail/detail/7/";
// request.Rest is then "7/"). A handler returns the reply: a string (sent as JSON text) or bytes.
// Replies of the hall's API are {"result": "ok" | <error text>, "body": ...}: WebServer.Ok(body),
// WebServer.Fail(text). request.User is the session's user (the "sessionid" cookie that
// request.Login(user) sets), null when not logged in.
// Handlers run one at a time (under Store.Lock).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace Servers
{
    public delegate object WebHandler(WebRequest request);

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class WebRouteAttribute : Attribute
    {
        public readonly string Path;
        public WebRouteAttribute(string path) { Path = path; }
    }

    public class WebRequest
    {
        public string Method;
        /// <summary>The path ("/unity/login/"), and what follows the route's path in it.</summary>
        public string Path;
        public string Rest = "";
        /// <summary>Query and form fields together (the form's win).</summary>
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public Dictionary<string, string> Cookies = new Dictionary<string, string>();
        public User User;
        /// <summary>The session's id (the cookie's value) when User is set.</summary>
        public string SessionId;
        internal string SetCookie;
        internal string ContentType;
        internal int Status = 200;

        /// <summary>A field's value, "" when absent.</summary>
        public string this[string name]
        {
            get
            {
                string value;
                return Fields.TryGetValue(name, out value) ? value : "";
            }
        }

        public bool Has(string name) { return Fields.ContainsKey(name) && Fields[name].Length > 0; }

        public int Int(string name, int otherwise = 0)
        {
            int value;
            return int.TryParse(this[name], out value) ? value : otherwise;
        }

        public long Long(string name, long otherwise = 0)
        {
            long value;
            return long.TryParse(this[name], out value) ? value : otherwise;
        }

        /// <summary>Starts a session for the user: the reply sets its cookie.</summary>
        public void Login(User user)
        {
            string id = Store.NewSession(user);
            SetCookie = "sessionid=" + id + "; Path=/";
            User = user;
            SessionId = id;
        }

        public void Reply(string contentType, int status = 200)
        {
            ContentType = contentType;
            Status = status;
        }
    }

    public static partial class WebServer
    {
        static readonly object s_StartLock = new object();
        static readonly Dictionary<string, WebHandler> s_Routes = new Dictionary<string, WebHandler>();
        static HttpListener s_Listener;

        public static int Port { get; private set; }

        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

        /// <summary>Listens on 127.0.0.1:port (once; later calls do nothing).</summary>
        public static void Start(int port)
        {
            lock (s_StartLock)
            {
                if (s_Listener != null) return;
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // The routes once the listener runs (a start that failed leaves none to find again).
                FindRoutes();
                s_Listener = listener;
                Port = port;
                Thread thread = new Thread(Listen) { IsBackground = true, Name = "WebServer" };
                thread.Start();
            }
        }

        public static void Route(string path, WebHandler handler)
        {
            lock (s_Routes) s_Routes[path] = handler;
        }

        static void FindRoutes()
        {
            foreach (Type type in typeof(WebServer).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (WebRouteAttribute route in method.GetCustomAttributes<WebRouteAttribute>())
                    {
                        if (s_Routes.ContainsKey(route.Path)) throw new InvalidOperationException("two handlers for " + route.Path);
                        Route(route.Path, (WebHandler)Delegate.CreateDelegate(typeof(WebHandler), method));
                    }
                }
            }
        }

        static void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = s_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            byte[] reply;
            WebRequest request = new WebRequest();
            try
            {
                request = Read(context.Request);
                WebHandler handler = Find(request);
                object result;
                if (handler == null)
                {
                    request.Reply("text/plain", 404);
                    result = "not found: " + request.Path;
                }
                else
                {
                    lock (Store.Lock)
                    {
                        string session;
                        request.Cookies.TryGetValue("sessionid", out session);
                        request.User = Store.BySession(session);
                        if (request.User != null) request.SessionId = session;
                        result = handler(request);
                    }
                }
                reply = result as byte[] ?? Encoding.UTF8.GetBytes(result as string ?? "");
            }
            catch (Exception e)
            {
                request.Reply("text/plain", 500);
                reply = Encoding.UTF8.GetBytes(e.ToString());
            }
            try
            {
                HttpListenerResponse response = context.Response;
                response.StatusCode = request.Status;
                response.ContentType = request.ContentType ?? "application/json; charset=utf-8";
                if (request.SetCookie != null) response.Headers.Add("Set-Cookie", request.SetCookie);
                response.ContentLength64 = reply.Length;
                response.OutputStream.Write(reply, 0, reply.Length);
                response.Close();
            }
            catch (Exception)
            {
            }
        }

        static WebRequest Read(HttpListenerRequest http)
        {
            WebRequest request = new WebRequest();
            request.Method = http.HttpMethod;
            request.Path = http.Url.AbsolutePath;
            AddFields(request.Fields, http.Url.Query.TrimStart('?'));
            if (http.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
                {
                    AddFields(request.Fields, reader.ReadToEnd());
                }
            }
            string cookies = http.Headers["Cookie"];
            if (cookies != null)
            {
                foreach (string cookie in cookies.Split(';'))
                {
                    int eq = cookie.IndexOf('=');
                    if (eq > 0) request.Cookies[cookie.Substring(0, eq).Trim()] = cookie.Substring(eq + 1).Trim();
                }
            }
            return request;
        }

        /// <summary>Adds "a=1&amp;b=2" (URL-encoded) fields.</summary>
        static void AddFields(Dictionary<string, string> fields, string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        static WebHandler Find(WebRequest request)
        {
            lock (s_Routes)
            {
                string best = null;
                foreach (string path in s_Routes.Keys)
                {
                    if (request.Path.StartsWith(path, StringComparison.Ordinal) && (best == null || path.Length > best.Length)
                        && (path.EndsWith("/") || path.Length == request.Path.Length))
                    {
                        best = path;
                    }
                }
                if (best == null) return null;
                request.Rest = request.Path.Substring(best.Length);
                return s_Routes[best];
            }
        }

        /// <summary>
        /// Any value (dictionaries, lists, anonymous objects, numbers, texts) as JSON text, ASCII only:
        /// other characters are written \uxxxx (the client undoes the escapes; the hall's install
        /// award check looks for an escaped text in the raw reply).
        /// </summary>
        public static string Json(object value)
        {
            string json = JsonSerializer.Serialize(value, s_Json);
            StringBuilder ascii = new StringBuilder(json.Length);
            foreach (char c in json)
            {
                if (c < 0x80) ascii.Append(c);
                else ascii.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return ascii.ToString();
        }

        /// <summary>{"result": "ok", "body": body}</summary>
        public static string Ok(object body = null)
        {
            return "{\"result\":\"ok\",\"body\":" + Json(body ?? new Dictionary<string, object>()) + "}";
        }

        /// <summary>{"result": error, "body": body or the error text}</summary>
        public static string Fail(string error, object body = null)
        {
            return "{\"result\":" + Json(error) + ",\"body\":" + Json(body ?? error) + "}";
        }

        public static string NotLoggedIn()
        {
            return Fail("Please log in first");
        }

        /// <summary>Times as the screens show them.</summary>
        public static string Time(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// The page of a list (pageindex from 1, pagesize): {"page": {"pageindex", "pagecount"},
        /// "data": [...]}.
        /// </summary>
        public static Dictionary<string, object> Page<T>(List<T> all, int pageIndex, int pageSize, Func<T, object> entry)
        {
            if (pageSize <= 0) pageSize = 10;
            int pageCount = Math.Max(1, (all.Count + pageSize - 1) / pageSize);
            pageIndex = Math.Min(Math.Max(pageIndex, 1), pageCount);
            List<object> data = new List<object>();
            for (int i = (pageIndex - 1) * pageSize; i < all.Count && i < pageIndex * pageSize; i++) data.Add(entry(all[i]));
            Dictionary<string, object> page = new Dictionary<string, object>();
            page["page"] = new Dictionary<string, object> { { "pageindex", pageIndex }, { "pagecount", pageCount } };
            page["data"] = data;
            return page;
        }
    }
}
