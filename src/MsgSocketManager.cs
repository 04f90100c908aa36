/*
 * The message server's socket (SocketManager.MsgInstance): it connects to the address the user's
 * login reply gave (mserver/mport) and logs in with the user's id, then hands pushed messages to
 * its listener (MsgServer).
 */

public class MsgSocketManager : SocketManager
{
    public MsgSocketManager() : base(false)
    {
    }

    /// <summary>
    /// Connects once the user has a message server address (online only: the offline platform has
    /// no servers).
    /// </summary>
    public void ConnectIfReady()
    {
        ZentezaUser user = ZentezaUser.Instance;
        if (!Global.IsClient && !IsConnected && !IsConnecting
            && !string.IsNullOrEmpty(user.uid) && !string.IsNullOrEmpty(user.msgServerHost) && user.msgServerPort > 0)
        {
            Connect(SocketConnectInfo.Instance, null, true);
        }
    }

    protected override void GetAddress(SocketConnectInfo connectInfo, out string host, out int port)
    {
        host = ZentezaUser.Instance.msgServerHost;
        port = ZentezaUser.Instance.msgServerPort;
    }

    protected override string LoginMessage(SocketConnectInfo connectInfo)
    {
        JSONObject body = new JSONObject();
        body.AddField("uid", ZentezaUser.Instance.uid);
        body.AddField("password", ZentezaUser.Instance.password);
        JSONObject message = new JSONObject();
        message.AddField("type", "account");
        message.AddField("tag", "login");
        message.AddField("body", body);
        return message.ToString();
    }
}
