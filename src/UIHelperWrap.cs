/*
 * Exposes static methods of UIHelper to Lua scripts through LuaInterface under the global table
 * name "UIHelper". Register pairs each Lua-visible name with a wrapper and hands the list to
 * LuaScriptMgr.RegisterLib, so it must run on a Lua state before scripts can call any of these
 * names. Each wrapper reads its arguments from the Lua stack by 1-based position, converts them to
 * .NET types, calls the matching UIHelper method and returns how many values it pushed back for
 * Lua. Most wrappers demand an exact argument count, while New and On_UI_Hiden branch on the stack
 * size instead.
 */
using System;
using LuaInterface;

public class UIHelperWrap
{
	public static void Register(IntPtr L)
	{
		// The string in each entry is the name scripts call, so spellings such as SalceTween,
		// On_UI_Hiden and hexToColor must match the Lua side exactly; "New" is the constructor
		// entry and maps to _CreateUIHelper.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ShowMessage", ShowMessage),
			new LuaMethod("ShowConfirmFrame", ShowConfirmFrame),
			new LuaMethod("ShowProgressHUD", ShowProgressHUD),
			new LuaMethod("HideProgressHUD", HideProgressHUD),
			new LuaMethod("On_UI_Show", On_UI_Show),
			new LuaMethod("On_UI_Hiden", On_UI_Hiden),
			new LuaMethod("SetCoinStandard", SetCoinStandard),
			new LuaMethod("VibrateEffect", VibrateEffect),
			new LuaMethod("WorldToUI", WorldToUI),
			new LuaMethod("GetLoadedName", GetLoadedName),
			new LuaMethod("MoveTween", MoveTween),
			new LuaMethod("SalceTween", SalceTween),
			new LuaMethod("SetRenderQueue", SetRenderQueue),
			new LuaMethod("hexToColor", hexToColor),
			new LuaMethod("bossTip", bossTip),
			new LuaMethod("New", _CreateUIHelper),
			new LuaMethod("GetClassType", GetClassType),
		};

		// No fields or properties are exposed, so Lua sees only the methods listed above; the last
		// RegisterLib argument gives object as the base type.
		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UIHelper", typeof(UIHelper), regs, fields, typeof(object));
	}

	/// <summary>
	/// Marks the static method as a callback invoked from native Lua code; every wrapper here
	/// carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIHelper(IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed, so New accepts only a call with
		// none.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UIHelper obj = new UIHelper();
			LuaScriptMgr.PushObject(L, obj);
			// Returning 1 tells Lua that one value, the new object, was left on the stack.
			return 1;
		}
		else
		{
			// Any argument at all raises a Lua error naming UIHelper.New instead of building an
			// object.
			LuaDLL.luaL_error(L, "invalid arguments to method: UIHelper.New");
		}

		return 0;
	}

	/// <summary>
	/// Cached so GetClassType pushes the same Type on every call.
	/// </summary>
	static Type classType = typeof(UIHelper);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowMessage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Lua numbers arrive as doubles and are narrowed to float here.
		System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.ShowMessage(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowConfirmFrame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The enum is fetched as a boxed value, unboxed to int and then cast to ConfirmFrameType,
		// so the Lua side must pass a value this call can read as that enum.
		UIConfirmFrame.ConfirmFrameType arg1 = (UIConfirmFrame.ConfirmFrameType)(int)LuaScriptMgr.GetNetObject(L, 2, typeof(UIConfirmFrame.ConfirmFrameType));
		// Any Lua value is accepted here and passed on untyped as object.
		System.Object arg2 = LuaScriptMgr.GetVarObject(L, 3);
		UIHelper.ShowConfirmFrame(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowProgressHUD(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UIHelper.ShowProgressHUD(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideProgressHUD(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIHelper.HideProgressHUD();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int On_UI_Show(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UIHelper.On_UI_Show(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int On_UI_Hiden(IntPtr L)
	{
		// Overload choice rests only on the argument count: one picks the GameObject-only
		// overload, two adds TweenParams, and any other count raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UIHelper.On_UI_Hiden(arg0);
			return 0;
		}
		else if (count == 2)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			DG.Tweening.TweenParams arg1 = (DG.Tweening.TweenParams)LuaScriptMgr.GetNetObject(L, 2, typeof(DG.Tweening.TweenParams));
			UIHelper.On_UI_Hiden(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIHelper.On_UI_Hiden");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCoinStandard(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = UIHelper.SetCoinStandard(arg0);
		// The string result is pushed back, hence the return of 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int VibrateEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIHelper.VibrateEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WorldToUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads a Vector3 from the first argument, and the converted Vector3 result is pushed
		// back.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 o = UIHelper.WorldToUI(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLoadedName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = UIHelper.GetLoadedName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveTween(IntPtr L)
	{
		// Exactly six arguments in this order: object, target vector, number, boolean, number,
		// Ease.
		LuaScriptMgr.CheckArgsCount(L, 6);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		System.Single arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		System.Boolean arg3 = LuaScriptMgr.GetBoolean(L, 4);
		System.Single arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
		// Same unbox-to-int-then-cast pattern as the confirm-frame type, applied to the Ease enum.
		DG.Tweening.Ease arg5 = (DG.Tweening.Ease)(int)LuaScriptMgr.GetNetObject(L, 6, typeof(DG.Tweening.Ease));
		UIHelper.MoveTween(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SalceTween(IntPtr L)
	{
		// Five arguments, following the MoveTween layout without its boolean.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		System.Single arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		System.Single arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		DG.Tweening.Ease arg4 = (DG.Tweening.Ease)(int)LuaScriptMgr.GetNetObject(L, 5, typeof(DG.Tweening.Ease));
		UIHelper.SalceTween(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRenderQueue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The (int) cast truncates toward zero, so 3000.7 from Lua becomes 3000.
		System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetRenderQueue(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int hexToColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Color o = UIHelper.hexToColor(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int bossTip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The number is truncated to int the same way, so 2.9 becomes 2.
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIHelper.bossTip(arg0);
		return 0;
	}
}
