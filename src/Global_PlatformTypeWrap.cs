/*
 * Exposes Global's PlatformType enum to Lua as Global.PlatformType. Each named entry pushes one
 * enum value as an enum object, and IntToEnum turns a script number into the same kind of value.
 */
using System;
using LuaInterface;
using UnityEngine;
public class Global_PlatformTypeWrap
{
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("PlatformPC", GetPlatformPC),
		new LuaMethod("PlatformMoble", GetPlatformMoble),
		new LuaMethod("PlatformOffline", GetPlatformOffline),
		new LuaMethod("PlatformIndependent", GetPlatformIndependent),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "Global.PlatformType", typeof(Global.PlatformType), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlatformPC(IntPtr L)
	{
		LuaScriptMgr.Push(L, (Enum)Global.PlatformType.PlatformPC);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlatformMoble(IntPtr L)
	{
		LuaScriptMgr.Push(L, (Enum)Global.PlatformType.PlatformMoble);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlatformOffline(IntPtr L)
	{
		LuaScriptMgr.Push(L, (Enum)Global.PlatformType.PlatformOffline);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlatformIndependent(IntPtr L)
	{
		LuaScriptMgr.Push(L, (Enum)Global.PlatformType.PlatformIndependent);
		return 1;
	}

	/// <summary>
	/// lua_tonumber gives 0 for a non-number, and the cast accepts any int, so IntToEnum(9) yields
	/// a PlatformType with no named member.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		Global.PlatformType o = (Global.PlatformType)arg0;
		LuaScriptMgr.Push(L, (Enum)o);
		return 1;
	}
}
