/// <summary>
/// Exposes BYWebServer's two static queries to Lua using the same registration pattern. Register
/// publishes the callbacks, and each one checks its argument count, calls the static member and
/// pushes the returned JSONObject. No fields are registered and New always raises an error, so
/// scripts use only the class-level functions.
/// </summary>
public class BYWebServerWrap
{
	public BYWebServerWrap()
	{}
	
	private static System.Type classType = typeof(BYWebServer);
	
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("getUserInfo", new LuaInterface.LuaCSFunction(getUserInfo)),
			new LuaMethod("getRoomInfo", new LuaInterface.LuaCSFunction(getRoomInfo)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateBYWebServer)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};
		
		// Left empty but still passed, because RegisterLib takes a field array.
		LuaField[] fields = new LuaField[]
		{
		};
		
		LuaScriptMgr.RegisterLib(L, "BYWebServer", typeof(BYWebServer), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateBYWebServer(System.IntPtr L)
	{
		LuaInterface.LuaDLL.luaL_error(L, "BYWebServer class does not have a constructor function");
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getUserInfo(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		JSONObject o = BYWebServer.getUserInfo();
		// PushObject hands the JSONObject to Lua as a wrapped .NET object, so scripts read it
		// through its C# members rather than as a Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getRoomInfo(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as doubles, and the int cast truncates toward zero, so 12.9 becomes
		// room 12 and -1.5 becomes -1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		JSONObject o = BYWebServer.getRoomInfo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Follows the same equality rule as the resource manager binding: values that are not
		// Unity objects become null before the comparison.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
