/*
 * Exposes FishPathManager's static methods and its two static fields to Lua under the global name
 * FishPathManager, along with a New constructor and a GetClassType accessor. Register must run
 * once on a Lua state before any script calls these names. It hands both tables to
 * LuaScriptMgr.RegisterLib. Each callback reads its arguments from Lua stack slots starting at 1,
 * converts them to C# types and calls the matching static method. It then returns how many values
 * it pushed back. Overloads are told apart by argument count, and Lua functions passed as
 * callbacks are wrapped in C# delegates that call back into the same Lua state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class FishPathManagerWrap
{
	public FishPathManagerWrap()
	{
	}
	/// <summary>
	/// Cached so GetClassType can push the type without looking it up again on each call.
	/// </summary>
	static Type classType = typeof(FishPathManager);
	public static void Register(System.IntPtr L)
	{
		// The string on each entry is the name Lua scripts call, so renaming a string changes the
		// script API even when the C# method stays the same.
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("loadScenePath", loadScenePath),
			new LuaMethod("getRandomPath", getRandomPath),
			new LuaMethod("getArrayID", getArrayID),
			new LuaMethod("getRandomFishArray", getRandomFishArray),
			new LuaMethod("getFishArrayWithID", getFishArrayWithID),
			new LuaMethod("getFishArray", getFishArray),
			new LuaMethod("getPathWithID", getPathWithID),
			new LuaMethod("AddFishToPathForEnter", AddFishToPathForEnter),
			new LuaMethod("addFishToPath", addFishToPath),
			new LuaMethod("AddSingleFishToPath", AddSingleFishToPath),
			new LuaMethod("addFishToArrayPath", addFishToArrayPath),
			new LuaMethod("addSkinnedMesh", addSkinnedMesh),
			new LuaMethod("New", _CreateFishPathManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Both fields are static on FishPathManager, so their getters and setters never touch an
		// instance.
		LuaField[] fields = new LuaField[]{
			new LuaField("FishIds", get_FishIds, set_FishIds),
			new LuaField("byMaster", get_byMaster, set_byMaster),
		};

		LuaScriptMgr.RegisterLib(L, "FishPathManager", typeof(FishPathManager), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateFishPathManager(IntPtr L)
	{
		// New accepts only a call with no arguments; any other count raises a Lua error through
		// luaL_error instead of building an object.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			FishPathManager obj = new FishPathManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FishPathManager.New");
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
	static int get_FishIds(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FishPathManager.FishIds);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_byMaster(IntPtr L)
	{
		LuaScriptMgr.Push(L, FishPathManager.byMaster);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_FishIds(IntPtr L)
	{
		// The assigned value is read from slot 3; slots 1 and 2 are not read.
		FishPathManager.FishIds = (List<int>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<int>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_byMaster(IntPtr L)
	{
		// The new value must be a Unity object of type BYMaster.
		FishPathManager.byMaster = (BYMaster)LuaScriptMgr.GetUnityObject(L, 3, typeof(BYMaster));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int loadScenePath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		FishPathManager.loadScenePath(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getRandomPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Lua numbers reach C# as doubles, and the cast truncates toward zero, so 2.9 becomes 2
		// and -1.5 becomes -1.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		string arg3 = LuaScriptMgr.GetLuaString(L, 4);
		// The selected path GameObject is pushed back, so Lua always receives exactly one value.
		UnityEngine.GameObject o = FishPathManager.getRandomPath(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getArrayID(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int[] o = FishPathManager.getArrayID();
		// The whole int array is pushed as a single Lua value.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getRandomFishArray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.GameObject o = FishPathManager.getRandomFishArray(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getFishArrayWithID(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Slot 3 is read as a C# List<JSONObject> object.
		List<JSONObject> arg2 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<JSONObject>));
		UnityEngine.GameObject o = FishPathManager.getFishArrayWithID(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getFishArray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.GameObject arg2 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		List<JSONObject> arg3 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(List<JSONObject>));
		UnityEngine.GameObject o = FishPathManager.getFishArray(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getPathWithID(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		List<JSONObject> arg2 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<JSONObject>));
		// Slot 4 may hold a Lua function or a C# Action<GameObject>; anything that is not a Lua
		// function goes through GetNetObject.
		Action<UnityEngine.GameObject> arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			arg3 = (Action<UnityEngine.GameObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(Action<UnityEngine.GameObject>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			// The wrapper captures L and func, pushes the GameObject as the only argument and
			// calls the Lua function with that one argument. The value from BeginPCall is passed
			// to PCall and EndPCall, which wrap the call in the Lua state.
			arg3 = (param0) =>
			{
				int error = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(error, 1);
				func.EndPCall(error);
			};
		}

		// The path reaches Lua only through the callback; this call pushes nothing, so it returns
		// 0.
		FishPathManager.getPathWithID(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddFishToPathForEnter(IntPtr L)
	{
		// A four-argument call takes the first branch: fish, int, float, list. A five-argument
		// call adds a second GameObject in slot 2, which shifts the rest of the arguments one slot
		// later. Any other count is a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 4)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			List<JSONObject> arg3 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(List<JSONObject>));
			FishPathManager.AddFishToPathForEnter(arg0, arg1, arg2, arg3);
			return 0;
		}
		else if (count == 5)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
			List<JSONObject> arg4 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 5, typeof(List<JSONObject>));
			FishPathManager.AddFishToPathForEnter(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FishPathManager.AddFishToPathForEnter");
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addFishToPath(IntPtr L)
	{
		// The overload is picked the same way. Three arguments are a GameObject, int and list.
		// Four arguments put a second GameObject before the int.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			List<JSONObject> arg2 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<JSONObject>));
			FishPathManager.addFishToPath(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 4)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			List<JSONObject> arg3 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(List<JSONObject>));
			FishPathManager.addFishToPath(arg0, arg1, arg2, arg3);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FishPathManager.addFishToPath");
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddSingleFishToPath(IntPtr L)
	{
		// With two arguments, the created Game_Fish is pushed back directly. With three arguments,
		// the first is a string and any result arrives through the AddFishBack callback, so that
		// branch pushes nothing.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			Game_Fish o = FishPathManager.AddSingleFishToPath(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			FishPathManager.AddFishBack arg2 = null;
			LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

			if (funcType3 != LuaTypes.LUA_TFUNCTION)
			{
				arg2 = (FishPathManager.AddFishBack)LuaScriptMgr.GetNetObject(L, 3, typeof(FishPathManager.AddFishBack));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
				// The wrapper pushes both callback parameters in order and then calls the Lua
				// function with 2 arguments.
				arg2 = (param0, param1) =>
				{
					int error = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					LuaScriptMgr.Push(L, param1);
					func.PCall(error, 2);
					func.EndPCall(error);
				};
			}

			FishPathManager.AddSingleFishToPath(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FishPathManager.AddSingleFishToPath");
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addFishToArrayPath(IntPtr L)
	{
		// Exactly two arguments are required: the GameObject in slot 1 and the list in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		List<JSONObject> arg1 = (List<JSONObject>)LuaScriptMgr.GetNetObject(L, 2, typeof(List<JSONObject>));
		FishPathManager.addFishToArrayPath(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addSkinnedMesh(IntPtr L)
	{
		// Takes exactly one GameObject and returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		FishPathManager.addSkinnedMesh(arg0);
		return 0;
	}

}
