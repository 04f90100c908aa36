// Stand-in for ulua's LuaDLL (the Lua C API seen from C#), its LuaTypes, the LuaCSFunction delegate
// and the MonoPInvokeCallback attribute. The calls go to the NuGet package KeraLua (Lua 5.4).
// luaL_error does not unwind the native stack from C#: it throws LuaScriptException, which the
// dispatcher in LuaState turns into a Lua error once the C# frames are left.
using System;
using KeraLua;

namespace LuaInterface
{
	public enum LuaTypes
	{
		LUA_TNONE = -1,
		LUA_TNIL = 0,
		LUA_TBOOLEAN = 1,
		LUA_TLIGHTUSERDATA = 2,
		LUA_TNUMBER = 3,
		LUA_TSTRING = 4,
		LUA_TTABLE = 5,
		LUA_TFUNCTION = 6,
		LUA_TUSERDATA = 7,
		LUA_TTHREAD = 8,
	}

	/// <summary>A C# function Lua can call: it reads its arguments from the stack of L and returns how many results it pushed.</summary>
	public delegate int LuaCSFunction(IntPtr luaState);

	/// <summary>Marks a method called from native Lua (needed by ahead-of-time builds; nothing to do here).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	/// <summary>A Lua error: raised by luaL_error inside a C# function, or coming back from a script run from C#.</summary>
	public class LuaScriptException : Exception
	{
		public LuaScriptException(string message) : base(message)
		{
		}
	}

	public static class LuaDLL
	{
		public static int lua_gettop(IntPtr luaState)
		{
			return Lua.FromIntPtr(luaState).GetTop();
		}

		public static LuaTypes lua_type(IntPtr luaState, int index)
		{
			return (LuaTypes)(int)Lua.FromIntPtr(luaState).Type(index);
		}

		public static double lua_tonumber(IntPtr luaState, int index)
		{
			return Lua.FromIntPtr(luaState).ToNumber(index);
		}

		public static bool lua_toboolean(IntPtr luaState, int index)
		{
			return Lua.FromIntPtr(luaState).ToBoolean(index);
		}

		/// <summary>Raises a Lua error with the message (the C# function is left first, see LuaState.Dispatch).</summary>
		public static int luaL_error(IntPtr luaState, string message)
		{
			throw new LuaScriptException(message);
		}
	}
}
