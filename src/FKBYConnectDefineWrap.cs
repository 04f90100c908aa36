/*
 * Binds the static server-address strings of FKBYConnectDefine to Lua as a library named
 * FKBYConnectDefine. Register must run once per Lua state before scripts use that name. It hands
 * LuaScriptMgr.RegisterLib a constructor, a type lookup and getter/setter pairs for five fields.
 * Each accessor reads or writes the static member directly, so a script's write is seen by every
 * C# and Lua reader.
 */
using System;
using LuaInterface;

public class FKBYConnectDefineWrap
{
	public FKBYConnectDefineWrap() {}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(FKBYConnectDefine);

	/// <summary>
	/// Each field entry pairs a Lua-visible name with its getter and setter, and the library is
	/// registered with object as its base type.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateFKBYConnectDefine),
			new LuaMethod("GetClassType", GetClassType)
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("BAG_URL", get_BAG_URL, set_BAG_URL),
			new LuaField("BAG_ITEM_ACTION_URL", get_BAG_ITEM_ACTION_URL, set_BAG_ITEM_ACTION_URL),
			new LuaField("USERINFO_NICKNAME_URL", get_USERINFO_NICKNAME_URL, set_USERINFO_NICKNAME_URL),
			new LuaField("HANDSEL_RANK_URL", get_HANDSEL_RANK_URL, set_HANDSEL_RANK_URL),
			new LuaField("SHOP_LIST_URL", get_SHOP_LIST_URL, set_SHOP_LIST_URL),
		};

		LuaScriptMgr.RegisterLib(L, "FKBYConnectDefine", typeof(FKBYConnectDefine), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFKBYConnectDefine(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			FKBYConnectDefine obj = new FKBYConnectDefine();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		
		LuaDLL.luaL_error(L, "invalid arguments to method: FKBYConnectDefine.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

    /// <summary>
    /// Each getter pushes the current static value and returns 1, the number of results it leaves
    /// on the Lua stack.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BAG_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, FKBYConnectDefine.BAG_URL);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BAG_ITEM_ACTION_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, FKBYConnectDefine.BAG_ITEM_ACTION_URL);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_USERINFO_NICKNAME_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, FKBYConnectDefine.USERINFO_NICKNAME_URL);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HANDSEL_RANK_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, FKBYConnectDefine.HANDSEL_RANK_URL);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SHOP_LIST_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, FKBYConnectDefine.SHOP_LIST_URL);
		return 1;
	}

    /// <summary>
    /// Setters take the new value from stack index 3, push nothing and so return 0, and replace the
    /// shared value with what GetString yields.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BAG_URL(IntPtr L)
	{
		FKBYConnectDefine.BAG_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BAG_ITEM_ACTION_URL(IntPtr L)
	{
		FKBYConnectDefine.BAG_ITEM_ACTION_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_USERINFO_NICKNAME_URL(IntPtr L)
	{
		FKBYConnectDefine.USERINFO_NICKNAME_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HANDSEL_RANK_URL(IntPtr L)
	{
		FKBYConnectDefine.HANDSEL_RANK_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SHOP_LIST_URL(IntPtr L)
	{
		FKBYConnectDefine.SHOP_LIST_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
}
