/*
 * The lobby socket's account messages (type "AccountService"): the login with the lobby account,
 * the account query and its reply, and the one-shot action BaseScene runs when a new lobby
 * connection stands (in place of the login).
 */
using System;

public class ProtocolHelper
{
    /// <summary>
    /// Run once, instead of Send_login, when the next lobby connection stands; cleared when taken.
    /// </summary>
    public static Action OnSocketConnectTriggerAction;

    /// <summary>The lobby login: the account SocketConnectInfo holds, else the logged-in user's.</summary>
    public static JSONObject LoginMessage()
    {
        SocketConnectInfo info = SocketConnectInfo.Instance;
        string username = info.lobbyUserName;
        string password = info.lobbyPassword;
        if (string.IsNullOrEmpty(username))
        {
            username = ZentezaUser.Instance.username;
            password = ZentezaUser.Instance.password;
        }
        JSONObject body = new JSONObject();
        body.AddField("username", username);
        body.AddField("password", password);
        return Message("login", body);
    }

    public static void Send_login()
    {
        BaseScene.SocketSendMessage(LoginMessage());
    }

    public static void Send_get_account()
    {
        BaseScene.SocketSendMessage(Message("get_account", new JSONObject()));
    }

    /// <summary>Takes the get_account reply's body into the user.</summary>
    public static void Receive_get_ccount(JSONObject result)
    {
        ZentezaUser.Instance.InitUserWithDict(result.ToDictionary(), ZentezaUser.LOGIN_ACCOUNT);
    }

    private static JSONObject Message(string tag, JSONObject body)
    {
        JSONObject message = new JSONObject();
        message.AddField("type", "AccountService");
        message.AddField("tag", tag);
        message.AddField("body", body);
        return message;
    }
}
