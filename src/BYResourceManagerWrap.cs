/// <summary>
/// Exposes BYResourceManager to Lua scripts through the uLua binding layer. Register builds a table
/// that maps Lua names to callbacks, adds read-only fields, and hands both to
/// LuaScriptMgr.RegisterLib. That call must run on a Lua state before any script can use the class.
/// Each callback reads its arguments from the Lua stack, forwards them to the member it names,
/// pushes any result and returns how many values it pushed. Callbacks for instance members expect
/// the object itself in stack slot 1, so their argument counts include it.
/// </summary>
public class BYResourceManagerWrap
{
	public BYResourceManagerWrap()
	{}
	
	/// <summary>
	/// Cached once so GetClassType can push the System.Type without evaluating typeof on every
	/// call.
	/// </summary>
	private static System.Type classType = typeof(BYResourceManager);
	
	public static void Register(System.IntPtr L)
	{
		// Lua names are case-sensitive, so loadAsset and LoadAsset are two separate entries bound
		// to different members with different argument lists.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("getProgress", new LuaInterface.LuaCSFunction(getProgress)),
			new LuaMethod("getAppPath", new LuaInterface.LuaCSFunction(getAppPath)),
			new LuaMethod("LoadNeedAsset", new LuaInterface.LuaCSFunction(LoadNeedAsset)),
			new LuaMethod("LoadAsset", new LuaInterface.LuaCSFunction(LoadAsset)),
			new LuaMethod("LoadCommonAsset", new LuaInterface.LuaCSFunction(LoadCommonAsset)),
			new LuaMethod("loadAsset", new LuaInterface.LuaCSFunction(loadAsset)),
			new LuaMethod("UnLoadAssetBundle", new LuaInterface.LuaCSFunction(UnLoadAssetBundle)),
			new LuaMethod("LoadNeedAssetAsync", new LuaInterface.LuaCSFunction(LoadNeedAssetAsync)),
			new LuaMethod("LoadBYAssetAsync", new LuaInterface.LuaCSFunction(LoadBYAssetAsync)),
			new LuaMethod("CreateLuaPanel", new LuaInterface.LuaCSFunction(CreateLuaPanel)),
			new LuaMethod("InitGui", new LuaInterface.LuaCSFunction(InitGui)),
			new LuaMethod("StartGame", new LuaInterface.LuaCSFunction(StartGame)),
			new LuaMethod("LoadLevel", new LuaInterface.LuaCSFunction(LoadLevel)),
			new LuaMethod("LoadPoolAsset", new LuaInterface.LuaCSFunction(LoadPoolAsset)),
			new LuaMethod("LoadGameAsset", new LuaInterface.LuaCSFunction(LoadGameAsset)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateBYResourceManager)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};
		
		// Both fields pass null as the setter, so scripts can read Instance and Parent but no
		// assignment callback is bound for either.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", new LuaInterface.LuaCSFunction(get_Instance), null),
			new LuaField("Parent", new LuaInterface.LuaCSFunction(get_Parent), null),
		};
		
		LuaScriptMgr.RegisterLib(L, "BYResourceManager", typeof(BYResourceManager), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateBYResourceManager(System.IntPtr L)
	{
		// Scripts cannot construct this class, because New always raises a Lua error; the existing
		// object is reached through the Instance field.
		LuaInterface.LuaDLL.luaL_error(L, "BYResourceManager class does not have a constructor function");
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// Every callback returns how many values it left on the Lua stack as results: 1 when it
		// pushed a value, 0 when the member returns nothing.
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Instance(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, BYResourceManager.Instance);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Parent(System.IntPtr L)
	{
		// Slot 1 holds the object being indexed. If no mapped object is found there, the error
		// message tells a Lua table apart from nil, so the script author can see which mistake was
		// made.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BYResourceManager obj = (BYResourceManager)o;
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Parent");
			else
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Parent on a nil value");
		}
		LuaScriptMgr.Push(L, obj.Parent);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getProgress(System.IntPtr L)
	{
		// CheckArgsCount raises a Lua error unless exactly this many values were passed. Static
		// members take no self, so zero here means a bare call.
		LuaScriptMgr.CheckArgsCount(L, 0);
		float o = BYResourceManager.getProgress();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getAppPath(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = BYResourceManager.getAppPath(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadNeedAsset(System.IntPtr L)
	{
		// Arguments map in order as two strings and then a boolean, and the loaded
		// UnityEngine.Object is pushed back as the single result.
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		UnityEngine.Object o = BYResourceManager.LoadNeedAsset(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadAsset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		UnityEngine.Object o = BYResourceManager.LoadAsset(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadCommonAsset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Object o = BYResourceManager.LoadCommonAsset(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int loadAsset(System.IntPtr L)
	{
		// Differs from LoadAsset by taking one string instead of two before the boolean. Both are
		// static and take no self.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		UnityEngine.Object o = BYResourceManager.loadAsset(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UnLoadAssetBundle(System.IntPtr L)
	{
		// UnLoadAssetBundle produces no value, so nothing is pushed. The two booleans are
		// forwarded in the order the script supplies them.
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		BYResourceManager.UnLoadAssetBundle(arg0, arg1, arg2);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadNeedAssetAsync(System.IntPtr L)
	{
		// A count of 1 is the self argument alone, so scripts call this with colon syntax.
		// GetUnityObjectSelf reads that object from slot 1 and names the expected type for its
		// error message.
		LuaScriptMgr.CheckArgsCount(L, 1);
		BYResourceManager obj = (BYResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BYResourceManager");
		obj.LoadNeedAssetAsync();
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadBYAssetAsync(System.IntPtr L)
	{
		// Four slots: self, two strings and a completion callback.
		LuaScriptMgr.CheckArgsCount(L, 4);
		BYResourceManager obj = (BYResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BYResourceManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		System.Action<UnityEngine.Object> arg2 = null;
		LuaInterface.LuaTypes funcType3 = LuaInterface.LuaDLL.lua_type(L, 4);
		
		// When slot 4 is not a Lua function, it is read as an existing .NET Action<Object>
		// delegate, so a C# delegate passes through unchanged.
		if (funcType3 != LuaInterface.LuaTypes.LUA_TFUNCTION)
		{
			arg2 = (System.Action<UnityEngine.Object>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<UnityEngine.Object>));
		}
		else
		{
			// A Lua function is wrapped in a delegate. When LoadBYAssetAsync invokes it, the
			// delegate pushes the received object as the single argument and calls the function in
			// protected mode.
			LuaInterface.LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4); ;
			arg2 = (param0) =>
			{
				// BeginPCall records the stack top and EndPCall restores it, so repeated callbacks
				// leave nothing behind on the stack. The delegate reuses the L captured when this
				// binding ran.
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}
		
		obj.LoadBYAssetAsync(arg0, arg1, arg2);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateLuaPanel(System.IntPtr L)
	{
		// The overload is chosen by stack size. A count of 4 is self plus two strings and a
		// boolean, and 5 adds a Lua function as the fourth parameter. For example,
		// panel:CreateLuaPanel(a, b, true) gives a count of 4.
		int count = LuaInterface.LuaDLL.lua_gettop(L);
		
		if (count == 4)
		{
			BYResourceManager obj = (BYResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BYResourceManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
			obj.CreateLuaPanel(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 5)
		{
			BYResourceManager obj = (BYResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BYResourceManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
			LuaInterface.LuaFunction arg3 = LuaScriptMgr.GetLuaFunction(L, 5);
			obj.CreateLuaPanel(arg0, arg1, arg2, arg3);
			return 0;
		}
		
		// Any other count, such as 3 or 6, reaches this error instead of calling either overload.
		LuaInterface.LuaDLL.luaL_error(L, "invalid arguments to method: BYResourceManager.CreateLuaPanel");
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int InitGui(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BYResourceManager obj = (BYResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BYResourceManager");
		obj.InitGui();
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int StartGame(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		BYResourceManager.StartGame();
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadLevel(System.IntPtr L)
	{
		// This member is static, so there is no self. A count of 1 passes only the string, and 3
		// adds a boolean and a Lua function. A count of 2 matches neither branch and raises the
		// error below.
		int count = LuaInterface.LuaDLL.lua_gettop(L);
		
		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			BYResourceManager.LoadLevel(arg0);
			return 0;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			LuaInterface.LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
			BYResourceManager.LoadLevel(arg0, arg1, arg2);
			return 0;
		}
		
		LuaInterface.LuaDLL.luaL_error(L, "invalid arguments to method: BYResourceManager.LoadLevel");
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadPoolAsset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// Unlike the generic loaders above, this one pushes a GameObject.
		UnityEngine.GameObject o = BYResourceManager.LoadPoolAsset(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadGameAsset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.GameObject o = BYResourceManager.LoadGameAsset(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Backs Lua's == for these objects. The as-casts turn any value that is not a
		// UnityEngine.Object into null, and the comparison uses Unity's overloaded Object equality
		// rather than plain reference equality.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
