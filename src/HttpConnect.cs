/*
 * The hall's web requests over the engine's WWW/WWWForm, and the parsers of their replies. A reply
 * is a JSON object {"result": "ok" | <error>, "body": ...}; texts may carry \u escapes. The
 * session cookie a reply sets (Set-Cookie) is kept and sent back by HttpRequestWithSession.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class HttpConnect
{
    private static HttpConnect _instance;
    public static HttpConnect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HttpConnect();
            }
            return _instance;
        }
    }

    /// <summary>The session cookie ("name=value; ...") from the last reply that set one.</summary>
    private static string sessionCookie = string.Empty;

    /// <summary>GET without a form, POST with one.</summary>
    public WWW HttpRequest(string url, WWWForm form = null)
    {
        if (form == null)
        {
            return new WWW(url);
        }
        return new WWW(url, form);
    }

    /// <summary>As HttpRequest, sending the kept session cookie.</summary>
    public WWW HttpRequestWithSession(string url, WWWForm form = null)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] data = null;
        if (form != null)
        {
            foreach (KeyValuePair<string, string> header in form.headers)
            {
                headers[header.Key] = header.Value;
            }
            data = form.data;
        }
        if (sessionCookie.Length > 0)
        {
            headers["Cookie"] = sessionCookie;
        }
        return new WWW(url, data, headers);
    }

    /// <summary>A GET of a published file (notices, version): no session, and never a cached copy.</summary>
    public WWW HttpRequestAli(string url)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Cache-Control"] = "no-cache";
        return new WWW(url, null, headers);
    }

    /// <summary>Success gives the reply's body (a JSONObject); failure its error text.</summary>
    public HttpResult BaseResult(WWW www)
    {
        JSONObject body;
        return Parse(www, out body);
    }

    /// <summary>Success gives the rooms of the reply's body (an array of room entries).</summary>
    public HttpResult RoomListResult(WWW www)
    {
        JSONObject body;
        HttpResult result = Parse(www, out body);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            List<GameRoom> rooms = new List<GameRoom>();
            if (body.list != null)
            {
                foreach (JSONObject roomInfo in body.list)
                {
                    if (roomInfo.type == JSONObject.Type.OBJECT)
                    {
                        rooms.Add(new GameRoom(roomInfo.ToDictionary()));
                    }
                }
            }
            result.resultObject = rooms;
        }
        return result;
    }

    /// <summary>
    /// As BaseResult; a refused form's body may name its fields' errors ({"field": "text" or
    /// ["text", ...]}), which are joined into the error text.
    /// </summary>
    public HttpResult RegisterResult(WWW www)
    {
        JSONObject body;
        HttpResult result = Parse(www, out body);
        if (result.resultType == HttpResult.ResultType.Failed && body != null && body.type == JSONObject.Type.OBJECT)
        {
            StringBuilder text = new StringBuilder();
            foreach (JSONObject fieldErrors in body.list)
            {
                List<JSONObject> errors = fieldErrors.type == JSONObject.Type.ARRAY ? fieldErrors.list : new List<JSONObject> { fieldErrors };
                foreach (JSONObject error in errors)
                {
                    if (text.Length > 0)
                    {
                        text.Append('\n');
                    }
                    text.Append(Text(error));
                }
            }
            if (text.Length > 0)
            {
                result.resultObject = text.ToString();
            }
        }
        return result;
    }

    /// <summary>Success gives the receiver's nickname (body {"nickname": ...}).</summary>
    public HttpResult GiftNicknameResult(WWW www)
    {
        JSONObject body;
        HttpResult result = Parse(www, out body);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            result.resultObject = Text(body.type == JSONObject.Type.OBJECT ? body["nickname"] : body);
        }
        return result;
    }

    /// <summary>A successful account login's body is the user: it becomes ZentezaUser.</summary>
    public HttpResult UserLoginResult(WWW www)
    {
        JSONObject body;
        HttpResult result = Parse(www, out body);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaUser.Instance.InitUserWithDict(body.ToDictionary(), ZentezaUser.LOGIN_ACCOUNT);
        }
        return result;
    }

    /// <summary>A successful guest login's body is the guest user: it becomes ZentezaUser.</summary>
    public HttpResult GuestLoginResult(WWW www)
    {
        JSONObject body;
        HttpResult result = Parse(www, out body);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            ZentezaUser.Instance.InitUserWithDict(body.ToDictionary(), ZentezaUser.LOGIN_GUEST);
        }
        return result;
    }

    /// <summary>
    /// A reply of the game server's own web service (the captcha image): the reply is the JSON
    /// object itself; success gives its text.
    /// </summary>
    public HttpResult BaseResultSocket(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            return new HttpResult(HttpResult.ResultType.ConnectError, www.error);
        }
        JSONObject reply = ParseJson(www.text);
        if (reply.type != JSONObject.Type.OBJECT || reply.HasField("error"))
        {
            return new HttpResult(HttpResult.ResultType.Failed, reply.HasField("error") ? Text(reply["error"]) : www.text);
        }
        return new HttpResult(HttpResult.ResultType.Sucess, www.text);
    }

    /// <summary>A check of the game server's web service: {"result": true | "ok"} passes.</summary>
    public HttpResult BaseResultSocket2(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            return new HttpResult(HttpResult.ResultType.ConnectError, www.error);
        }
        JSONObject reply = ParseJson(www.text);
        JSONObject passed = reply.type == JSONObject.Type.OBJECT ? reply["result"] : null;
        if (passed != null && (passed.type == JSONObject.Type.BOOL ? passed.b : "ok".Equals(passed.str)))
        {
            return new HttpResult(HttpResult.ResultType.Sucess, reply);
        }
        return new HttpResult(HttpResult.ResultType.Failed, www.text);
    }

    /// <summary>Reads {"result", "body"}; body is the reply's body (null when there is none).</summary>
    protected HttpResult Parse(WWW www, out JSONObject body)
    {
        body = null;
        if (!string.IsNullOrEmpty(www.error))
        {
            return new HttpResult(HttpResult.ResultType.ConnectError, ZPLocalization.Instance.Get("HttpConnectError"));
        }
        KeepSession(www);

        JSONObject reply = ParseJson(www.text);
        if (reply.type != JSONObject.Type.OBJECT || reply["result"] == null)
        {
            return new HttpResult(HttpResult.ResultType.ConnectError, ZPLocalization.Instance.Get("HttpConnectError"));
        }
        body = reply["body"];
        if (body == null)
        {
            body = new JSONObject();
        }
        if ("ok".Equals(reply["result"].str))
        {
            return new HttpResult(HttpResult.ResultType.Sucess, body);
        }
        string error = body.type == JSONObject.Type.STRING && body.str.Length > 0 ? Text(body) : Text(reply["result"]);
        return new HttpResult(HttpResult.ResultType.Failed, error);
    }

    protected static JSONObject ParseJson(string text)
    {
        try
        {
            return new JSONObject(text);
        }
        catch (System.Exception)
        {
            return new JSONObject();
        }
    }

    private void KeepSession(WWW www)
    {
        Dictionary<string, string> headers = www.responseHeaders;
        if (headers == null)
        {
            return;
        }
        foreach (KeyValuePair<string, string> header in headers)
        {
            if (header.Key.ToUpperInvariant() == "SET-COOKIE")
            {
                List<string> cookies = new List<string>();
                foreach (string line in header.Value.Split('\n'))
                {
                    string cookie = line.Split(';')[0].Trim();
                    if (cookie.Length > 0)
                    {
                        cookies.Add(cookie);
                    }
                }
                if (cookies.Count > 0)
                {
                    sessionCookie = string.Join("; ", cookies.ToArray());
                }
            }
        }
    }

    /// <summary>A reply value as display text (escapes undone).</summary>
    private static string Text(JSONObject value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        if (value.type == JSONObject.Type.STRING)
        {
            return Regex.Unescape(value.str);
        }
        return value.ToString();
    }
}
