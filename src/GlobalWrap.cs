/*
 * Exposes the Global component to Lua under the name Global. Register builds a table of callable
 * methods and a table of property accessors, then hands both to LuaScriptMgr.RegisterLib with
 * MonoBehaviour as the base type. When a script reads or assigns a field, the matching get_ or
 * set_ function runs and moves the value between the Lua stack and Global's static or instance
 * members. Method wrappers check the argument count, read the receiver and arguments from fixed
 * stack slots, call into Global and return how many values they pushed. All these functions act
 * only on Global's own state; the wrapper itself keeps nothing but the cached type.
 */
using System;
using LuaInterface;
using UnityEngine;
public class GlobalWrap
{
	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(Global);

	public static void Register(IntPtr L)
	{
		// These names are what scripts call. DoSomeThings, StartMuisc, the boss entries,
		// CrazyMusic and EffectOnOff expect a Global instance at slot 1. SetSpecialGunId,
		// BYDontDestroyObj and DestroyDontDesObj are static and take their arguments from slot 1
		// onward.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("DoSomeThings", DoSomeThings),
			new LuaMethod("StartMuisc", StartMuisc),
			new LuaMethod("SetSpecialGunId", SetSpecialGunId),
			new LuaMethod("BossCome", BossCome),
			new LuaMethod("BossMusic", BossMusic),
			new LuaMethod("BossLeave", BossLeave),
			new LuaMethod("CrazyMusic", CrazyMusic),
			new LuaMethod("BYDontDestroyObj", BYDontDestroyObj),
			new LuaMethod("DestroyDontDesObj", DestroyDontDesObj),
			new LuaMethod("EffectOnOff", EffectOnOff),
			new LuaMethod("New", _CreateGlobal),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// A null setter makes the field read-only from Lua, so EFFECT_STATE, VIBRATE_STATE,
		// IsClient and isMobile can be read but not assigned. fishFarmRoom and isMobile are
		// instance members of Global; every other entry maps to a static member.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("instance", get_instance, set_instance),
			new LuaField("go", get_go, set_go),
			new LuaField("EFFECT_STATE", get_EFFECT_STATE, null),
			new LuaField("VIBRATE_STATE", get_VIBRATE_STATE, null),
			new LuaField("mScene", get_mScene, set_mScene),
			new LuaField("backLogin", get_backLogin, set_backLogin),
			new LuaField("isShowDebugCollider", get_isShowDebugCollider, set_isShowDebugCollider),
			new LuaField("platform", get_platform, set_platform),
			new LuaField("gameMode", get_gameMode, set_gameMode),
			new LuaField("gunSpriteNmae", get_gunSpriteNmae, set_gunSpriteNmae),
			new LuaField("specialGunId", get_specialGunId, set_specialGunId),
			new LuaField("themeIndex", get_themeIndex, set_themeIndex),
			new LuaField("sceneIndex", get_sceneIndex, set_sceneIndex),
			new LuaField("gunArray", get_gunArray, set_gunArray),
			new LuaField("bossCount", get_bossCount, set_bossCount),
			new LuaField("Test", get_Test, set_Test),
			new LuaField("useLua", get_useLua, set_useLua),
			new LuaField("gameTest", get_gameTest, set_gameTest),
			new LuaField("uiFollow", get_uiFollow, set_uiFollow),
			new LuaField("waterObj", get_waterObj, set_waterObj),
			new LuaField("RegisterPrompt", get_RegisterPrompt, set_RegisterPrompt),
			new LuaField("fishFarmRoom", get_fishFarmRoom, set_fishFarmRoom),
			new LuaField("Effect", get_Effect, set_Effect),
			new LuaField("Vibrate", get_Vibrate, set_Vibrate),
			new LuaField("NewGuide", get_NewGuide, set_NewGuide),
			new LuaField("CompleteGuide", get_CompleteGuide, set_CompleteGuide),
			new LuaField("IsClient", get_IsClient, null),
			new LuaField("isMobile", get_isMobile, null),
		};

		LuaScriptMgr.RegisterLib(L, "Global", typeof(Global), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Bound to Global.New and always raises a Lua error, so scripts cannot create a Global and
	/// must reach one through the instance field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGlobal(IntPtr L)
	{
		LuaDLL.luaL_error(L, "Global class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Returns one value, the cached System.Type of Global, for scripts that need the .NET type
	/// itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Static-field getters like this one ignore whatever is on the stack, push the current value
	/// and return 1 because exactly one result was pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_go(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.go);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EFFECT_STATE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.EFFECT_STATE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VIBRATE_STATE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.VIBRATE_STATE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mScene(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.mScene);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_backLogin(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.backLogin);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isShowDebugCollider(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.isShowDebugCollider);
		return 1;
	}

	/// <summary>
	/// The cast to Enum picks the Push overload for enum values, so scripts receive the enum itself
	/// rather than a bare number; set_platform reads that value back with GetNetObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_platform(IntPtr L)
	{
		LuaScriptMgr.Push(L, (Enum)Global.platform);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gameMode(IntPtr L)
	{
		LuaScriptMgr.Push(L, (Enum)Global.gameMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gunSpriteNmae(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.gunSpriteNmae);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_specialGunId(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.specialGunId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_themeIndex(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.themeIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sceneIndex(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.sceneIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gunArray(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.gunArray);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bossCount(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.bossCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Test(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.Test);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_useLua(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.useLua);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gameTest(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.gameTest);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiFollow(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.uiFollow);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_waterObj(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.waterObj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RegisterPrompt(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.RegisterPrompt);
		return 1;
	}

	/// <summary>
	/// fishFarmRoom belongs to a Global instance, so slot 1 must hold that instance. A table at
	/// slot 1 means the member was looked up on the class table Global rather than on an instance,
	/// and it is reported as unknown. Any other non-Global value is reported as indexing nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fishFarmRoom(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Global obj = (Global)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishFarmRoom");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishFarmRoom on a nil value");
			}
		}

		// Pushed with PushObject, matching set_fishFarmRoom, which reads the room with
		// GetNetObject rather than GetUnityObject.
		LuaScriptMgr.PushObject(L, obj.fishFarmRoom);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Effect(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.Effect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Vibrate(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.Vibrate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NewGuide(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.NewGuide);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CompleteGuide(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.CompleteGuide);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsClient(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.IsClient);
		return 1;
	}

	/// <summary>
	/// Uses the same receiver check as get_fishFarmRoom, because isMobile is read from the instance
	/// at slot 1 and has no setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isMobile(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Global obj = (Global)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isMobile");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isMobile on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isMobile);
		return 1;
	}

	/// <summary>
	/// Setters follow the assignment layout of object, key, value on the stack, so the new value is
	/// always read from slot 3 and slot 1 is ignored for static members.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_instance(IntPtr L)
	{
		Global.instance = (Global)LuaScriptMgr.GetUnityObject(L, 3, typeof(Global));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_go(IntPtr L)
	{
		Global.go = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	/// <summary>
	/// GetNumber yields a Lua double and the int cast truncates toward zero, so assigning 2.9
	/// stores 2 and -1.5 stores -1; the same holds for the other int setters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mScene(IntPtr L)
	{
		Global.mScene = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_backLogin(IntPtr L)
	{
		Global.backLogin = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isShowDebugCollider(IntPtr L)
	{
		Global.isShowDebugCollider = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Expects the enum value object that get_platform or the Global.PlatformType entries push, and
	/// unboxes it to PlatformType.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_platform(IntPtr L)
	{
		Global.platform = (Global.PlatformType)LuaScriptMgr.GetNetObject(L, 3, typeof(Global.PlatformType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gameMode(IntPtr L)
	{
		Global.gameMode = (Global.GameMode)LuaScriptMgr.GetNetObject(L, 3, typeof(Global.GameMode));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gunSpriteNmae(IntPtr L)
	{
		Global.gunSpriteNmae = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_specialGunId(IntPtr L)
	{
		Global.specialGunId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_themeIndex(IntPtr L)
	{
		Global.themeIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sceneIndex(IntPtr L)
	{
		Global.sceneIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gunArray(IntPtr L)
	{
		Global.gunArray = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bossCount(IntPtr L)
	{
		Global.bossCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Test(IntPtr L)
	{
		Global.Test = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_useLua(IntPtr L)
	{
		Global.useLua = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gameTest(IntPtr L)
	{
		Global.gameTest = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uiFollow(IntPtr L)
	{
		Global.uiFollow = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_waterObj(IntPtr L)
	{
		Global.waterObj = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_RegisterPrompt(IntPtr L)
	{
		Global.RegisterPrompt = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Uses the same receiver check as the getter: the room is stored on the Global instance at
	/// slot 1, and the new value comes from slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fishFarmRoom(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Global obj = (Global)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishFarmRoom");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishFarmRoom on a nil value");
			}
		}

		obj.fishFarmRoom = (GameRoom)LuaScriptMgr.GetNetObject(L, 3, typeof(GameRoom));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Effect(IntPtr L)
	{
		Global.Effect = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Vibrate(IntPtr L)
	{
		Global.Vibrate = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_NewGuide(IntPtr L)
	{
		Global.NewGuide = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CompleteGuide(IntPtr L)
	{
		Global.CompleteGuide = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Instance methods are called with a colon from Lua, so the receiver counts as the first
	/// argument. A count of one here therefore means the Global alone, with no further arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoSomeThings(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		obj.DoSomeThings();
		return 0;
	}

	/// <summary>
	/// Expects three slots: the Global receiver, a string at slot 2 and a number at slot 3. The
	/// number is narrowed from double to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartMuisc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.StartMuisc(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Static, so it is called with a dot and the id sits at slot 1. The int cast truncates a
	/// fractional id, so 3.7 becomes 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpecialGunId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Global.SetSpecialGunId(arg0);
		return 0;
	}

	/// <summary>
	/// Takes the receiver plus the Game_Fish at slot 2; BossMusic and BossLeave below use the same
	/// two-slot layout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BossCome(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		Game_Fish arg0 = (Game_Fish)LuaScriptMgr.GetUnityObject(L, 2, typeof(Game_Fish));
		obj.BossCome(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BossMusic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		Game_Fish arg0 = (Game_Fish)LuaScriptMgr.GetUnityObject(L, 2, typeof(Game_Fish));
		obj.BossMusic(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BossLeave(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		Game_Fish arg0 = (Game_Fish)LuaScriptMgr.GetUnityObject(L, 2, typeof(Game_Fish));
		obj.BossLeave(arg0);
		return 0;
	}

	/// <summary>
	/// Reads the flag at slot 2 as a boolean. CheckArgsCount rejects a call that omits it, because
	/// the receiver alone counts as only one argument.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CrazyMusic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.CrazyMusic(arg0);
		return 0;
	}

	/// <summary>
	/// Static: the single GameObject argument is at slot 1, with no receiver before it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BYDontDestroyObj(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		Global.BYDontDestroyObj(arg0);
		return 0;
	}

	/// <summary>
	/// Takes no arguments, so it must be called with a dot. A colon call would pass the Global as
	/// an argument and fail the zero-count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyDontDesObj(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		Global.DestroyDontDesObj();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EffectOnOff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Global obj = (Global)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Global");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.EffectOnOff(arg0);
		return 0;
	}

	/// <summary>
	/// Backs the == operator for Global values in Lua. Anything that is not a UnityEngine.Object
	/// becomes null through the as cast. Unity's overloaded == treats a destroyed object as equal
	/// to null, so a destroyed Global compares equal to any non-Unity value, while two distinct
	/// live objects compare false.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
