/*
 * Registers this component as the message-server socket manager's listener at start, logs received
 * messages and clears the listener on disconnect; the other callbacks do nothing.
 */
using UnityEngine;
using System.Collections;


using Altelix.Debuger;


public class MsgServer : MonoBehaviour, SocketListener {
	void Start () {
		StartCoroutine(ConnectMessageServer());
		
	}
	
	public virtual void OnSocketDisconnect (string message)
	{
	}
	
	private IEnumerator ConnectMessageServer() 
	{
		SocketManager socketManager = MsgSocketManager.MsgInstance;
		// Yielding a plain object waits one frame before the listener is set.
		yield return socketManager;
		
		SocketConnectInfo connectInfo = SocketConnectInfo.Instance;
		
		socketManager.socketListener = this;
	}
	
	public virtual void SocketReceiveMessage(string message)
	{	
		Debuger.Log (message);
	}
	
	public virtual void SocketDisconnect(string disconnectInfo)
	{
		MsgSocketManager.MsgInstance.socketListener = null;
		Debuger.Log(disconnectInfo);
		
	}
	
	#region SocketListener implementation
	
	public virtual void OnSocketManagerDisconnect (string errMsg)
	{
		
	}
	
	public virtual void OnSocketManagerTimeOut (string errMsg)
	{
		
	}
	
	#endregion

}
