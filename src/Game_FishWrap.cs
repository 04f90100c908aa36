/*
 * Exposes Game_Fish instances to Lua scripts through uLua. Register installs a method table and a
 * property table under the name Game_Fish, and each entry points at one of the static callbacks
 * below. Each callback reads its arguments off the Lua stack, with the fish itself at index 1, and
 * converts them to .NET types. It then calls the matching Game_Fish member, pushes any result
 * back, and returns how many values it pushed. Property getters and setters share one guard that
 * turns a missing fish into a Lua error. Overloaded methods are chosen by argument count and,
 * where counts are equal, by runtime type checks.
 */
using System;
using LuaInterface;

/// <summary>
/// All members are static and no per-fish data is kept here, so every callback goes straight
/// through to the Game_Fish object found on the Lua stack. Callbacks can run in any order once
/// Register has run.
/// </summary>
public class Game_FishWrap
{
	/// <summary>
	/// Cached once and handed to scripts unchanged by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(Game_Fish);

	/// <summary>
	/// Must run before any script reaches Game_Fish members. It builds both tables and passes them,
	/// along with typeof(UnityEngine.MonoBehaviour) as the base type, to a single RegisterLib call.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// The string in each entry is the name scripts call, and it need not match the callback.
		// New maps to _CreateGame_Fish, and the __eq metamethod maps to Lua_Eq, so a script-side
		// == between two fish is answered by Lua_Eq rather than by reference identity.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnEnable", OnEnable),
			new LuaMethod("init", init),
			new LuaMethod("initCircleColliders", initCircleColliders),
			new LuaMethod("setFishId", setFishId),
			new LuaMethod("AniControl", AniControl),
			new LuaMethod("changeEdgeColor", changeEdgeColor),
			new LuaMethod("FishDead", FishDead),
			new LuaMethod("Delete", Delete),
			new LuaMethod("TriggerDead", TriggerDead),
			new LuaMethod("GetClipLength", GetClipLength),
			new LuaMethod("AniSetTrigger", AniSetTrigger),
			new LuaMethod("TriggerSkill", TriggerSkill),
			new LuaMethod("AniSetBool", AniSetBool),
			new LuaMethod("isVisible", isVisible),
			new LuaMethod("isViewInCam", isViewInCam),
			new LuaMethod("DestroyObject", DestroyObject),
			new LuaMethod("RecycleColliders", RecycleColliders),
			new LuaMethod("SetVisiable", SetVisiable),
			new LuaMethod("PlayForm", PlayForm),
			new LuaMethod("getAniActive", getAniActive),
			new LuaMethod("getCutsceneActive", getCutsceneActive),
			new LuaMethod("getAni", getAni),
			new LuaMethod("circleColliderPos", circleColliderPos),
			new LuaMethod("circleColliderRadius", circleColliderRadius),
			new LuaMethod("hitSound", hitSound),
			new LuaMethod("specialSound", specialSound),
			new LuaMethod("GetFishPos", GetFishPos),
			new LuaMethod("Activate", Activate),
			new LuaMethod("SetFishMature", SetFishMature),
			new LuaMethod("HealthLeftTime", HealthLeftTime),
			new LuaMethod("UpdateHungryTime", UpdateHungryTime),
			new LuaMethod("Hungry", Hungry),
			new LuaMethod("DeepHungry", DeepHungry),
			new LuaMethod("IsDead", IsDead),
			new LuaMethod("Consume", Consume),
			new LuaMethod("CanCatch", CanCatch),
			new LuaMethod("Feed", Feed),
			new LuaMethod("MakeProduce", MakeProduce),
			new LuaMethod("ChangeNormalState", ChangeNormalState),
			new LuaMethod("UpdateCondition", UpdateCondition),
			new LuaMethod("StartHungryTime", StartHungryTime),
			new LuaMethod("New", _CreateGame_Fish),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter, and a null setter makes the property read-only
		// from Lua: ForceField, isTriggerSkill, GrowCycle, MaxPower, GrowPowerTotal, Price,
		// FishSpace, Foodlevel, ProduceTimesPerDay, FishNetId, ElapsedHungryTime, MatureRatio and
		// FSM. The pairs state/State and currentPower/CurrentPower are separate entries because
		// Lua keys are case-sensitive.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("OnDead", get_OnDead, set_OnDead),
			new LuaField("fishKind", get_fishKind, set_fishKind),
			new LuaField("fishType", get_fishType, set_fishType),
			new LuaField("fishId", get_fishId, set_fishId),
			new LuaField("renderer", get_renderer, set_renderer),
			new LuaField("MainCamera", get_MainCamera, set_MainCamera),
			new LuaField("cc", get_cc, set_cc),
			new LuaField("TypeID", get_TypeID, set_TypeID),
			new LuaField("PathID", get_PathID, set_PathID),
			new LuaField("IsClient", get_IsClient, set_IsClient),
			new LuaField("IsKilled", get_IsKilled, set_IsKilled),
			new LuaField("isLoop", get_isLoop, set_isLoop),
			new LuaField("currentPower", get_currentPower, set_currentPower),
			new LuaField("state", get_state, set_state),
			new LuaField("ID", get_ID, set_ID),
			new LuaField("ScreenPos", get_ScreenPos, set_ScreenPos),
			new LuaField("ForceField", get_ForceField, null),
			new LuaField("isTriggerSkill", get_isTriggerSkill, null),
			new LuaField("GrowCycle", get_GrowCycle, null),
			new LuaField("MaxPower", get_MaxPower, null),
			new LuaField("GrowPowerTotal", get_GrowPowerTotal, null),
			new LuaField("Price", get_Price, null),
			new LuaField("FishSpace", get_FishSpace, null),
			new LuaField("Foodlevel", get_Foodlevel, null),
			new LuaField("ProduceTimesPerDay", get_ProduceTimesPerDay, null),
			new LuaField("State", get_State, set_State),
			new LuaField("ProducedCoinNumber", get_ProducedCoinNumber, set_ProducedCoinNumber),
			new LuaField("FishNetId", get_FishNetId, null),
			new LuaField("CurrentPower", get_CurrentPower, set_CurrentPower),
			new LuaField("ElapsedHungryTime", get_ElapsedHungryTime, null),
			new LuaField("MatureRatio", get_MatureRatio, null),
			new LuaField("BarItem", get_BarItem, set_BarItem),
			new LuaField("FSM", get_FSM, null),
		};

		// Game_Fish is the library name the tables are registered under. Changing it changes the
		// name scripts must use.
		LuaScriptMgr.RegisterLib(L, "Game_Fish", typeof(Game_Fish), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// The attribute marks the method as a callback entered from native Lua code, which Mono needs
	/// when compiling ahead of time. Every callback below carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGame_Fish(System.IntPtr L)
	{
		// Game_Fish.New always raises this error, so scripts cannot construct a fish. They only
		// ever handle instances that C# code has pushed to Lua.
		LuaDLL.luaL_error(L, "Game_Fish class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the Type of Game_Fish itself, not an instance, as the single return value.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OnDead(System.IntPtr L)
	{
		// Index 1 holds the value being indexed. GetLuaObject yields the .NET object behind it, or
		// null when none is found.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A direct cast: a non-null object of some other type throws InvalidCastException here
		// instead of reaching the Lua error below.
		Game_Fish obj = (Game_Fish)o;

		// A null fish is turned into a Lua error. The wording depends on what kind of value the
		// script actually indexed.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A plain Lua table means the member name was looked up on a table rather than on a
			// fish instance, so it is reported as unknown. Any other value, typically nil, gets
			// the nil-index message.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnDead");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnDead on a nil value");
			}
		}

		// Pushes whatever delegate is currently stored as the single result. Every getter below
		// follows this same guard-then-push shape.
		LuaScriptMgr.Push(L, obj.OnDead);
		return 1;
	}

	/// <summary>
	/// Same guard as get_OnDead. The Push overload is picked at compile time from the declared type
	/// of fishKind.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fishKind(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishKind");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishKind on a nil value");
			}
		}

		// One value is returned. Scripts can write it back through set_fishKind.
		LuaScriptMgr.Push(L, obj.fishKind);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fishType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishType on a nil value");
			}
		}

		// Pushes fishType. Its setter below requires a Game_Fish.FishType object.
		LuaScriptMgr.Push(L, obj.fishType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fishId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishId on a nil value");
			}
		}

		// Reads the field directly. The setFishId method, a separate entry in the method table, is
		// not involved.
		LuaScriptMgr.Push(L, obj.fishId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_renderer(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name renderer");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index renderer on a nil value");
			}
		}

		// Pushes the stored Renderer reference as a Unity object.
		LuaScriptMgr.Push(L, obj.renderer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MainCamera(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name MainCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index MainCamera on a nil value");
			}
		}

		// Pushes the Camera held by this fish. It is writable from Lua through set_MainCamera.
		LuaScriptMgr.Push(L, obj.MainCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cc on a nil value");
			}
		}

		// Pushes the value stored in cc. Its setter only accepts a CutsceneController.
		LuaScriptMgr.Push(L, obj.cc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TypeID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name TypeID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index TypeID on a nil value");
			}
		}

		// TypeID is pushed as a number. Writes through set_TypeID are truncated to int.
		LuaScriptMgr.Push(L, obj.TypeID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PathID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name PathID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index PathID on a nil value");
			}
		}

		// PathID is pushed as a number. Writes through set_PathID are truncated to int.
		LuaScriptMgr.Push(L, obj.PathID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsClient(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsClient");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsClient on a nil value");
			}
		}

		// Pushes the boolean IsClient flag.
		LuaScriptMgr.Push(L, obj.IsClient);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsKilled(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsKilled");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsKilled on a nil value");
			}
		}

		// Pushes the boolean IsKilled flag. Scripts can also write it directly through
		// set_IsKilled.
		LuaScriptMgr.Push(L, obj.IsKilled);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLoop(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isLoop");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isLoop on a nil value");
			}
		}

		// Pushes the boolean isLoop flag.
		LuaScriptMgr.Push(L, obj.isLoop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentPower(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentPower");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentPower on a nil value");
			}
		}

		// Lower-case currentPower is a separate key from CurrentPower, each with its own getter
		// and setter.
		LuaScriptMgr.Push(L, obj.currentPower);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_state(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name state");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index state on a nil value");
			}
		}

		// Lower-case state is a separate key from State. Both setters take an EnumFishState.
		LuaScriptMgr.Push(L, obj.state);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ID on a nil value");
			}
		}

		// ID is pushed as a number and can be overwritten through set_ID.
		LuaScriptMgr.Push(L, obj.ID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ScreenPos(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ScreenPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ScreenPos on a nil value");
			}
		}

		// Pushes ScreenPos. set_ScreenPos accepts a Vector3 for it.
		LuaScriptMgr.Push(L, obj.ScreenPos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ForceField(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ForceField");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ForceField on a nil value");
			}
		}

		// Read-only from Lua: the field table gives ForceField no setter.
		LuaScriptMgr.Push(L, obj.ForceField);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isTriggerSkill(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isTriggerSkill");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isTriggerSkill on a nil value");
			}
		}

		// Read-only from Lua. Calling the TriggerSkill method is the only script-side entry point
		// here related to it.
		LuaScriptMgr.Push(L, obj.isTriggerSkill);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GrowCycle(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GrowCycle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GrowCycle on a nil value");
			}
		}

		// Read-only: GrowCycle has no setter entry, so scripts can only observe it.
		LuaScriptMgr.Push(L, obj.GrowCycle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MaxPower(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name MaxPower");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index MaxPower on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.MaxPower);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GrowPowerTotal(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name GrowPowerTotal");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index GrowPowerTotal on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.GrowPowerTotal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Price(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Price");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Price on a nil value");
			}
		}

		// Read-only: Price can be read by scripts but has no setter.
		LuaScriptMgr.Push(L, obj.Price);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FishSpace(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name FishSpace");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index FishSpace on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.FishSpace);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Foodlevel(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Foodlevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Foodlevel on a nil value");
			}
		}

		// Read-only. Note the lower-case l in Foodlevel, distinct from the FoodLevel type that
		// Feed takes.
		LuaScriptMgr.Push(L, obj.Foodlevel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ProduceTimesPerDay(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ProduceTimesPerDay");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ProduceTimesPerDay on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.ProduceTimesPerDay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_State(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name State");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index State on a nil value");
			}
		}

		// Upper-case State, which is writable through set_State.
		LuaScriptMgr.Push(L, obj.State);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ProducedCoinNumber(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ProducedCoinNumber");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ProducedCoinNumber on a nil value");
			}
		}

		// Pushes ProducedCoinNumber. Writes through set_ProducedCoinNumber are truncated to int.
		LuaScriptMgr.Push(L, obj.ProducedCoinNumber);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FishNetId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name FishNetId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index FishNetId on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.FishNetId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurrentPower(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CurrentPower");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CurrentPower on a nil value");
			}
		}

		// Upper-case CurrentPower, writable through set_CurrentPower as a float.
		LuaScriptMgr.Push(L, obj.CurrentPower);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ElapsedHungryTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ElapsedHungryTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ElapsedHungryTime on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.ElapsedHungryTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MatureRatio(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name MatureRatio");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index MatureRatio on a nil value");
			}
		}

		// Read-only from Lua, with no setter registered.
		LuaScriptMgr.Push(L, obj.MatureRatio);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BarItem(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BarItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BarItem on a nil value");
			}
		}

		// Pushes the BarItem GameObject. It is writable through set_BarItem.
		LuaScriptMgr.Push(L, obj.BarItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FSM(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name FSM");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index FSM on a nil value");
			}
		}

		// Unlike every other getter this uses PushObject, the untyped push, so FSM reaches Lua as
		// a generic object reference rather than through a type-specific Push overload. It is also
		// read-only.
		LuaScriptMgr.PushObject(L, obj.FSM);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OnDead(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnDead");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnDead on a nil value");
			}
		}

		// The assigned value sits at index 3, because Lua hands an assignment over as object, key,
		// value and the member name occupies index 2. Every setter below reads index 3 for the
		// same reason.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		// A non-function value, such as a .NET Action pushed earlier, is fetched as a .NET object
		// and cast to System.Action.
		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			obj.OnDead = (System.Action)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action));
		}
		else
		{
			// A Lua function is wrapped in a closure. OnDead then holds the LuaFunction reference
			// until the property is assigned again.
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			// Each invocation calls the script function with no arguments and ignores its results.
			// Assigning replaces the previous handler rather than adding to it, so only the most
			// recently set function runs.
			obj.OnDead = () => func.Call();
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fishKind(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishKind");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishKind on a nil value");
			}
		}

		// The value is fetched as a .NET object and unboxed by the cast, so it must actually be a
		// boxed Game_Fish.FishKind. Any other boxed type throws InvalidCastException.
		obj.fishKind = (Game_Fish.FishKind)LuaScriptMgr.GetNetObject(L, 3, typeof(Game_Fish.FishKind));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fishType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishType on a nil value");
			}
		}

		// Same unboxing rule as fishKind, with Game_Fish.FishType as the required type.
		obj.fishType = (Game_Fish.FishType)LuaScriptMgr.GetNetObject(L, 3, typeof(Game_Fish.FishType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fishId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fishId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fishId on a nil value");
			}
		}

		// Lua numbers arrive as double, and the int cast truncates toward zero: 7.9 stores 7 and
		// -2.5 stores -2. Values outside the int range give an unspecified result in an unchecked
		// cast.
		obj.fishId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_renderer(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name renderer");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index renderer on a nil value");
			}
		}

		// Unity objects are fetched through GetUnityObject with the expected type rather than
		// through GetNetObject.
		obj.renderer = (UnityEngine.Renderer)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Renderer));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MainCamera(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name MainCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index MainCamera on a nil value");
			}
		}

		// Replaces the Camera used by this fish with the Unity object given at index 3.
		obj.MainCamera = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cc on a nil value");
			}
		}

		// Index 3 must hold a CutsceneController object.
		obj.cc = (CutsceneController)LuaScriptMgr.GetUnityObject(L, 3, typeof(CutsceneController));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TypeID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name TypeID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index TypeID on a nil value");
			}
		}

		// Truncated to int in the same way as fishId, so 12.6 stores 12.
		obj.TypeID = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PathID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name PathID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index PathID on a nil value");
			}
		}

		// Truncated to int in the same way as fishId.
		obj.PathID = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsClient(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsClient");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsClient on a nil value");
			}
		}

		// GetBoolean reads the Lua boolean at index 3.
		obj.IsClient = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsKilled(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsKilled");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsKilled on a nil value");
			}
		}

		// Sets the flag directly without calling any Game_Fish method, so nothing beyond the
		// stored value changes here.
		obj.IsKilled = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isLoop(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isLoop");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isLoop on a nil value");
			}
		}

		// Boolean read from index 3, like IsClient.
		obj.isLoop = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentPower(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentPower");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentPower on a nil value");
			}
		}

		// Double is narrowed to float, so a script value of 0.1 is stored as the nearest float,
		// not exactly 0.1.
		obj.currentPower = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_state(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name state");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index state on a nil value");
			}
		}

		// Same unboxing rule as fishKind: the object at index 3 must be a boxed EnumFishState.
		obj.state = (EnumFishState)LuaScriptMgr.GetNetObject(L, 3, typeof(EnumFishState));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ID on a nil value");
			}
		}

		// Truncated to int in the same way as fishId.
		obj.ID = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ScreenPos(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ScreenPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ScreenPos on a nil value");
			}
		}

		// GetVector3 converts the value at index 3 into a UnityEngine.Vector3. Because Vector3 is
		// a struct, the fish keeps its own copy.
		obj.ScreenPos = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_State(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name State");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index State on a nil value");
			}
		}

		// Writes the upper-case State property. The lower-case state key has its own setter.
		obj.State = (EnumFishState)LuaScriptMgr.GetNetObject(L, 3, typeof(EnumFishState));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ProducedCoinNumber(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ProducedCoinNumber");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ProducedCoinNumber on a nil value");
			}
		}

		// A fractional count is truncated, so 4.99 stores 4.
		obj.ProducedCoinNumber = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CurrentPower(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CurrentPower");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CurrentPower on a nil value");
			}
		}

		// Narrowed to float, like the lower-case currentPower setter.
		obj.CurrentPower = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BarItem(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Game_Fish obj = (Game_Fish)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BarItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BarItem on a nil value");
			}
		}

		// Index 3 must hold a GameObject, fetched as a Unity object.
		obj.BarItem = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEnable(IntPtr L)
	{
		// The count includes the fish itself, so 1 means the method takes no further arguments.
		// Other counts are rejected before the fish is resolved.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Index 1 is the receiver, the value before the colon in a call such as fish:OnEnable().
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Calls the Unity message method directly as an ordinary method, outside Unity's own
		// enable sequence.
		obj.OnEnable();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int initCircleColliders(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.initCircleColliders();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setFishId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The id arrives as a Lua number and is truncated to int before the method is called.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.setFishId(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AniControl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// One boolean argument at index 2.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.AniControl(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int changeEdgeColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.changeEdgeColor();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FishDead(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.FishDead();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Delete(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.Delete();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TriggerDead(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.TriggerDead();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClipLength(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The Animator comes from the script at index 2 rather than from the fish, so any animator
		// can be queried. The clip name at index 3 is read as a Lua string.
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		float o = obj.GetClipLength(arg0,arg1);
		// The clip length is pushed as one float result.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AniSetTrigger(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Animator));
		// Same Animator-then-name argument order as GetClipLength, but nothing is returned.
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.AniSetTrigger(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TriggerSkill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The skill number is truncated to int, so 2.5 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.TriggerSkill(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AniSetBool(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		// Four values in all: the fish, an Animator, a parameter name and the boolean to set.
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		obj.AniSetBool(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isVisible(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean.
		bool o = obj.isVisible();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isViewInCam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		// Two numbers at indexes 2 and 3 are narrowed to float and passed in that order, and one
		// boolean is pushed back.
		bool o = obj.isViewInCam(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Index 2 must hold a GameObject. It is whatever the script passes and need not be the
		// fish's own object.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		obj.DestroyObject(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RecycleColliders(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.RecycleColliders();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVisiable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		// One boolean argument at index 2.
		obj.SetVisiable(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayForm(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		// The single numeric argument is narrowed to float.
		obj.PlayForm(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAniActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean.
		bool o = obj.getAniActive();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getCutsceneActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean.
		bool o = obj.getCutsceneActive();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAni(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The Animator returned by the fish is pushed as one Unity object.
		UnityEngine.Animator o = obj.getAni();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int circleColliderPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// Takes a Vector3 at index 2 and returns a Vector3. Both cross the boundary as struct
		// values.
		UnityEngine.Vector3 o = obj.circleColliderPos(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int circleColliderRadius(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		// Float in, float out, with the argument narrowed from double.
		float o = obj.circleColliderRadius(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int hitSound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The sound name at index 2 is read as a Lua string.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.hitSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int specialSound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Same shape as hitSound: one string argument and no result.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.specialSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFishPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The fish position is pushed as a Vector3 value.
		UnityEngine.Vector3 o = obj.GetFishPos();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Activate(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, the fish included, so both Activate
		// overloads expect 5.
		int count = LuaDLL.lua_gettop(L);

		// Both overloads take five values and differ only at index 2, so CheckTypes decides
		// between them. Because this int test runs first, a number at index 2 always selects the
		// int overload.
		if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(Game_Fish), typeof(int), typeof(int), typeof(float), typeof(bool)))
		{
			Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
			// Types are already checked, so raw lua_tonumber reads are used. A value of 3.7 at
			// index 2 becomes 3.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
			int arg1 = (int)LuaDLL.lua_tonumber(L, 3);
			float arg2 = (float)LuaDLL.lua_tonumber(L, 4);
			// lua_toboolean follows Lua truthiness, so only nil and false give false.
			bool arg3 = LuaDLL.lua_toboolean(L, 5);
			obj.Activate(arg0,arg1,arg2,arg3);
			return 0;
		}
		else if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(Game_Fish), typeof(FishData), typeof(int), typeof(float), typeof(bool)))
		{
			Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
			// GetLuaObject returns the .NET object behind index 2, which CheckTypes has already
			// confirmed to be a FishData.
			FishData arg0 = (FishData)LuaScriptMgr.GetLuaObject(L, 2);
			int arg1 = (int)LuaDLL.lua_tonumber(L, 3);
			float arg2 = (float)LuaDLL.lua_tonumber(L, 4);
			bool arg3 = LuaDLL.lua_toboolean(L, 5);
			obj.Activate(arg0,arg1,arg2,arg3);
			return 0;
		}
		else
		{
			// Any other count or type mix raises an error naming the method, for example four
			// values or a string at index 2.
			LuaDLL.luaL_error(L, "invalid arguments to method: Game_Fish.Activate");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFishMature(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		obj.SetFishMature();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HealthLeftTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The string result is pushed as a Lua string.
		string o = obj.HealthLeftTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateHungryTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.UpdateHungryTime();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Hungry(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean.
		bool o = obj.Hungry();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DeepHungry(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean, separate from Hungry.
		bool o = obj.DeepHungry();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsDead(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean.
		bool o = obj.IsDead();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Consume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.Consume();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanCatch(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// Returns one boolean.
		bool o = obj.CanCatch();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Feed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// The food level must be a boxed FoodLevel object, and the count at index 3 is truncated
		// to int, so 2.9 passes 2.
		FoodLevel arg0 = (FoodLevel)LuaScriptMgr.GetNetObject(L, 2, typeof(FoodLevel));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.Feed(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MakeProduce(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// The MakeProduce overloads are told apart by argument count alone, with no CheckTypes
		// call. A wrong type is therefore caught by the individual fetches below rather than by
		// the invalid-arguments error.
		if (count == 3)
		{
			Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
			// The fish at index 2 is fetched as a Unity object and may be a different Game_Fish
			// from the receiver at index 1.
			Game_Fish arg0 = (Game_Fish)LuaScriptMgr.GetUnityObject(L, 2, typeof(Game_Fish));
			// Index 3 must hold a .NET List<int> object. It is fetched with GetNetObject and cast,
			// not built from a Lua table.
			System.Collections.Generic.List<System.Int32> arg1 = (System.Collections.Generic.List<System.Int32>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<int>));
			obj.MakeProduce(arg0,arg1);
			return 0;
		}
		else if (count == 6)
		{
			Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
			Game_Fish arg0 = (Game_Fish)LuaScriptMgr.GetUnityObject(L, 2, typeof(Game_Fish));
			// The four booleans at indexes 3 to 6 are passed in stack order.
			bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
			bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
			bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
			obj.MakeProduce(arg0,arg1,arg2,arg3,arg4);
			return 0;
		}
		else
		{
			// Any count other than 3 or 6 reaches this error.
			LuaDLL.luaL_error(L, "invalid arguments to method: Game_Fish.MakeProduce");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeNormalState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.ChangeNormalState();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateCondition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		EnumFishState arg0 = (EnumFishState)LuaScriptMgr.GetNetObject(L, 2, typeof(EnumFishState));
		// The state must be a boxed EnumFishState object, the same type the state and State
		// setters take.
		obj.UpdateCondition(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartHungryTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Game_Fish obj = (Game_Fish)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Game_Fish");
		// No arguments beyond the fish, and nothing is returned to Lua.
		obj.StartHungryTime();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast gives null for anything that is not a UnityEngine.Object, so two such values
		// compare equal here.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This is Unity's overloaded == for UnityEngine.Object, which treats a destroyed object as
		// equal to null. A fish that has been destroyed therefore compares equal to a missing
		// object.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
