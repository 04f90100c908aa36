/*
 * What a socket manager calls back on: each received message, and the ways a connection can end.
 * Implemented by the game tables (Game), the desk hall, the match screens, the lobby scenes
 * (BaseScene) and the in-client servers' listeners.
 */
public interface SocketListener
{
    /// <summary>One whole message (a JSON text) from the server, delivered on the player's frame.</summary>
    void SocketReceiveMessage(string message);

    /// <summary>The connection was closed from this side (Disconnect) while this listener was set.</summary>
    void SocketDisconnect(string disconnectInfo);

    /// <summary>The connection could not be made or broke with a network error.</summary>
    void OnSocketDisconnect(string disconnectInfo);

    /// <summary>The server closed the connection.</summary>
    void OnSocketManagerDisconnect(string errMsg);

    /// <summary>The connection attempt did not finish in time.</summary>
    void OnSocketManagerTimeOut(string errMsg);
}
