/*
 * Registers a Lua library named PoolDefine that exposes "load", "getPrefab", "New" and
 * "GetClassType". Each callback reads its arguments from the Lua stack at L, calls PoolDefine and
 * returns how many values it pushed back. Register must run on a Lua state before scripts there
 * can call these functions.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PoolDefineWrap
{
	public PoolDefineWrap()
	{
	}

	private static Type classType = typeof(PoolDefine);

	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("load", new LuaInterface.LuaCSFunction(PoolDefineWrap.load)),
			new LuaMethod("getPrefab", new LuaInterface.LuaCSFunction(PoolDefineWrap.getPrefab)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(PoolDefineWrap._CreatePoolDefine)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(PoolDefineWrap.GetClassType))
		};
		// The empty array means no fields or properties are exposed, so scripts see only the four
		// methods.
		LuaField[] fields = new LuaField[0];
		LuaScriptMgr.RegisterLib(L, "PoolDefine", typeof(PoolDefine), methods, fields, typeof(object));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreatePoolDefine(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		int result;
		// New takes no arguments; any argument raises a Lua error instead of creating an object.
		if (count == 0)
		{
			PoolDefine obj = new PoolDefine();
			LuaScriptMgr.PushObject(L, obj);
			result = 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PoolDefine.New");
			result = 0;
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int load(IntPtr L)
	{
		// A call with any argument is rejected.
		LuaScriptMgr.CheckArgsCount(L, 0);
		PoolDefine.load();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getPrefab(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The prefab name is the only argument, at stack index 1.
		string name = LuaScriptMgr.GetLuaString(L, 1);
		GameObject obj = PoolDefine.getPrefab(name);
		// The cast to UnityEngine.Object picks the Push overload for Unity objects; one value is
		// always reported as returned.
		LuaScriptMgr.Push(L, (UnityEngine.Object)obj);
		return 1;
	}
}
