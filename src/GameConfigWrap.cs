/*
 * Exposes GameConfig's static load and get to Lua under the global name GameConfig, along with New
 * and GetClassType. Register must run on the Lua state before scripts use these names, and no
 * fields are exposed.
 */
using System;
using UnityEngine;
using LuaInterface;

public class GameConfigWrap
{
	public GameConfigWrap()
	{
	}
	static Type classType = typeof(GameConfig);
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("load", load),
			new LuaMethod("get", get),
			new LuaMethod("New", _CreateGameConfig),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]{
		};

		LuaScriptMgr.RegisterLib(L, "GameConfig", typeof(GameConfig), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateGameConfig(IntPtr L)
	{
		// Only a call with no arguments creates an object; any other count raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			GameConfig obj = new GameConfig();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: GameConfig.New");
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int load(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameConfig.load();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get(IntPtr L)
	{
		// Takes exactly one string key and pushes back the string that GameConfig.get returns for
		// it, so Lua always receives one value.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = GameConfig.get(arg0);
		LuaScriptMgr.Push(L, arg1);
		return 1;
	}

}
