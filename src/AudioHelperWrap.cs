/*
 * Binds the AudioHelper class into Lua through uLua. Register builds a table of static callbacks
 * and one field accessor, then hands them to LuaScriptMgr.RegisterLib under the global name
 * "AudioHelper". Each callback reads its arguments from the Lua stack, calls the matching
 * AudioHelper member, and returns how many values it pushed back. Instance methods expect the
 * AudioHelper in stack slot 1, which Lua's colon call syntax supplies, so every argument count
 * includes that object.
 */
using UnityEngine;
using LuaInterface;
using System;

public class AudioHelperWrap
{
	public AudioHelperWrap()
	{
	}

	/// <summary>
	/// Cached Type that GetClassType pushes, so scripts can get the reflected AudioHelper type.
	/// </summary>
	private static Type classType = typeof(AudioHelper);

	public static void Register(IntPtr L)
	{
		// Scripts call these methods by the Lua-side name strings, so those names, including the
		// spelling "PlayMuisc", must stay as written.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("getInstance", getInstance),
			new LuaMethod("getMusicState", getMusicState),
			new LuaMethod("getEffectState", getEffectState),
			new LuaMethod("setMusicState", setMusicState),
			new LuaMethod("setAudioState", setAudioState),
			new LuaMethod("SetAudioVolume", SetAudioVolume),
			new LuaMethod("StopPlayAudio", StopPlayAudio),
			new LuaMethod("PlayMuisc", PlayMuisc),
			new LuaMethod("SetCurrentMusic", SetCurrentMusic),
			new LuaMethod("PlayAudio", PlayAudio),
			new LuaMethod("PlayOnClickAudio", PlayOnClickAudio),
			new LuaMethod("PlayEffectSound", PlayEffectSound),
			new LuaMethod("PlayGameSound", PlayGameSound),
			new LuaMethod("New", _CreateAudioHelper),
			new LuaMethod("GetClassType", GetClassType),
	
		};

		// Exposes effectSound as a property that scripts read and assign, not as a method.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("effectSound", get_effectSound, set_effectSound),
		};

		LuaScriptMgr.RegisterLib(L, "AudioHelper", typeof(AudioHelper), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets native Lua call this static method back under ahead-of-time compiled Mono
	/// builds. The same holds for every callback below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAudioHelper(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which here is the argument count.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			AudioHelper obj = new AudioHelper();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: AudioHelper.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectSound(IntPtr L)
	{
		// For property access, slot 1 holds the value being indexed.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AudioHelper obj = (AudioHelper)o;

		// A null result is reported two ways: a plain Lua table lacks this member, while anything
		// else is treated as indexing nil.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name effectSound");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index effectSound on a nil value");
			}
		}

		// Execution reaches this point with a non-null obj because luaL_error raises a Lua error
		// and does not return.
		LuaScriptMgr.Push(L, obj.effectSound);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectSound(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AudioHelper obj = (AudioHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name effectSound");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index effectSound on a nil value");
			}
		}

		// Lua's assignment passes the object, the key and the value, so slot 2 holds the name
		// "effectSound" and the new GameObject sits in slot 3.
		obj.effectSound = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getInstance(IntPtr L)
	{
		// Call this with dot syntax and no arguments. A colon call would push one argument and
		// fail the count check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		AudioHelper obj = AudioHelper.getInstance();
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getMusicState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Fetches the AudioHelper instance that the colon call placed in slot 1.
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		bool o = obj.getMusicState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getEffectState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		bool o = obj.getEffectState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setMusicState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.setMusicState(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setAudioState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.setAudioState(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAudioVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		// GetNumber returns a double, which is narrowed to float for SetAudioVolume.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetAudioVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopPlayAudio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		obj.StopPlayAudio();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayMuisc(IntPtr L)
	{
		// Expects exactly eight stack values: the instance, then a GameObject, a string, three
		// booleans, a number and a string. PlayAudio takes the same shape, except that its last
		// value is a boolean.
		LuaScriptMgr.CheckArgsCount(L, 8);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		float arg5 = (float)LuaScriptMgr.GetNumber(L, 7);
		string arg6 = LuaScriptMgr.GetLuaString(L, 8);
		obj.PlayMuisc(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCurrentMusic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		// The Lua value must be an AudioSource component, not the GameObject that holds it.
		AudioSource arg0 = (AudioSource)LuaScriptMgr.GetUnityObject(L, 2, typeof(AudioSource));
		obj.SetCurrentMusic(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAudio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 8);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		float arg5 = (float)LuaScriptMgr.GetNumber(L, 7);
		bool arg6 = LuaScriptMgr.GetBoolean(L, 8);
		obj.PlayAudio(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayOnClickAudio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.PlayOnClickAudio(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayEffectSound(IntPtr L)
	{
		// Scripts pass only a name and a flag, so helper:PlayEffectSound("x", true) gives a count
		// of 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		// The third argument is always 1f, so scripts cannot change it.
		obj.PlayEffectSound(arg0, arg1, 1f);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayGameSound(IntPtr L)
	{
		// Counts the instance plus a single string name.
		LuaScriptMgr.CheckArgsCount(L, 2);
		AudioHelper obj = (AudioHelper)LuaScriptMgr.GetNetObjectSelf(L, 1, "AudioHelper");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// As with PlayEffectSound, the second argument is always 1f.
		obj.PlayGameSound(arg0, 1f);
		return 0;
	}
}
