/*
 * Starts a native iOS recharge with the user's id and host URL on start; the two public methods
 * forward its outcome by name through CallMethod.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class RechargeiOS : BaseSceneLua 
{
    [DllImport("__Internal")]
    private static extern float iOSStartRecharge(string uid,string host);
	
    void Start()
    {
        iOSStartRecharge (ZentezaUser.Instance.uid, ConnectDefine.HostURL);
    }
	
    public void DoRechargeSucess()
    {
        CallMethod ("DoRechargeSucess", new object[0]);
    }
	
    public void DoRechargeCancel()
    {
        CallMethod ("DoRechargeCancel", new object[0]);
    }
}
