/*
 * Lets Lua code build CLR delegates from Lua functions through a library table named
 * DelegateFactory. Register pairs each Lua-visible name with a static callback and hands the list
 * to LuaScriptMgr.RegisterLib; Lua can reach none of these functions until that has run for its
 * state. Each delegate entry validates its argument count and reads stack slot 1 as a LuaFunction.
 * It passes that function to the DelegateFactory method of the same name and pushes the returned
 * System.Delegate as its single result. Clear forwards to DelegateFactory.Clear with no arguments
 * or results, New raises a Lua error, and GetClassType pushes the Type of DelegateFactory.
 */
using LuaInterface;

public class DelegateFactoryWrap
{
	/// <summary>
	/// Holds the Type of DelegateFactory and is set once at class initialization. GetClassType is
	/// its only reader in this class.
	/// </summary>
	private static System.Type classType = typeof(DelegateFactory);

	/// <summary>
	/// L is the native Lua state pointer. Every registered callback is static and receives only
	/// this pointer, so its inputs come from the Lua stack and from static members. Call this once
	/// for each Lua state that needs the library.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Each LuaMethod pairs the string Lua will use with a C# callback, and that string is
		// independent of the method name. Editing a string renames the Lua-side function and
		// leaves the C# method as it is. "New" is the one entry whose string differs from its
		// method name; it maps to _CreateDelegateFactory.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Action_GameObject", Action_GameObject),
			new LuaMethod("Action", Action),
			new LuaMethod("UnityEngine_Events_UnityAction", UnityEngine_Events_UnityAction),
			new LuaMethod("System_Reflection_MemberFilter", System_Reflection_MemberFilter),
			new LuaMethod("System_Reflection_TypeFilter", System_Reflection_TypeFilter),
			new LuaMethod("System_Text_RegularExpressions_MatchEvaluator", System_Text_RegularExpressions_MatchEvaluator),
			new LuaMethod("UIEventListener_VoidDelegate", UIEventListener_VoidDelegate),
			new LuaMethod("UIEventListener_BoolDelegate", UIEventListener_BoolDelegate),
			new LuaMethod("UIEventListener_FloatDelegate", UIEventListener_FloatDelegate),
			new LuaMethod("UIEventListener_VectorDelegate", UIEventListener_VectorDelegate),
			new LuaMethod("UIEventListener_ObjectDelegate", UIEventListener_ObjectDelegate),
			new LuaMethod("UIEventListener_KeyCodeDelegate", UIEventListener_KeyCodeDelegate),
			new LuaMethod("UIPanel_OnGeometryUpdated", UIPanel_OnGeometryUpdated),
			new LuaMethod("UIPanel_OnClippingMoved", UIPanel_OnClippingMoved),
			new LuaMethod("UIWidget_OnDimensionsChanged", UIWidget_OnDimensionsChanged),
			new LuaMethod("UIWidget_OnPostFillCallback", UIWidget_OnPostFillCallback),
			new LuaMethod("UIDrawCall_OnRenderCallback", UIDrawCall_OnRenderCallback),
			new LuaMethod("UIWidget_HitCheck", UIWidget_HitCheck),
			new LuaMethod("UIGrid_OnReposition", UIGrid_OnReposition),
			new LuaMethod("Comparison_Transform", Comparison_Transform),
			new LuaMethod("TestLuaDelegate_VoidDelegate", TestLuaDelegate_VoidDelegate),
			new LuaMethod("EventDelegate_Callback", EventDelegate_Callback),
			new LuaMethod("Camera_CameraCallback", Camera_CameraCallback),
			new LuaMethod("AudioClip_PCMReaderCallback", AudioClip_PCMReaderCallback),
			new LuaMethod("AudioClip_PCMSetPositionCallback", AudioClip_PCMSetPositionCallback),
			new LuaMethod("Application_LogCallback", Application_LogCallback),
			new LuaMethod("Application_AdvertisingIdentifierCallback", Application_AdvertisingIdentifierCallback),
			new LuaMethod("Action_string", Action_string),
			new LuaMethod("Action_string_bool", Action_string_bool),
			new LuaMethod("DOGetter_float", DOGetter_float),
			new LuaMethod("DOSetter_float", DOSetter_float),
			new LuaMethod("DOGetter_double", DOGetter_double),
			new LuaMethod("DOSetter_double", DOSetter_double),
			new LuaMethod("DOGetter_int", DOGetter_int),
			new LuaMethod("DOSetter_int", DOSetter_int),
			new LuaMethod("DOGetter_uint", DOGetter_uint),
			new LuaMethod("DOSetter_uint", DOSetter_uint),
			new LuaMethod("DOGetter_long", DOGetter_long),
			new LuaMethod("DOSetter_long", DOSetter_long),
			new LuaMethod("DOGetter_ulong", DOGetter_ulong),
			new LuaMethod("DOSetter_ulong", DOSetter_ulong),
			new LuaMethod("DOGetter_string", DOGetter_string),
			new LuaMethod("DOSetter_string", DOSetter_string),
			new LuaMethod("DOGetter_Vector2", DOGetter_Vector2),
			new LuaMethod("DOSetter_Vector2", DOSetter_Vector2),
			new LuaMethod("DOGetter_Vector3", DOGetter_Vector3),
			new LuaMethod("DOSetter_Vector3", DOSetter_Vector3),
			new LuaMethod("DOGetter_Vector4", DOGetter_Vector4),
			new LuaMethod("DOSetter_Vector4", DOSetter_Vector4),
			new LuaMethod("DOGetter_Quaternion", DOGetter_Quaternion),
			new LuaMethod("DOSetter_Quaternion", DOSetter_Quaternion),
			new LuaMethod("DOGetter_Color", DOGetter_Color),
			new LuaMethod("DOSetter_Color", DOSetter_Color),
			new LuaMethod("DOGetter_Rect", DOGetter_Rect),
			new LuaMethod("DOSetter_Rect", DOSetter_Rect),
			new LuaMethod("DOGetter_RectOffset", DOGetter_RectOffset),
			new LuaMethod("DOSetter_RectOffset", DOSetter_RectOffset),
			new LuaMethod("DG_Tweening_TweenCallback", DG_Tweening_TweenCallback),
			new LuaMethod("UIScrollView_OnDragNotification", UIScrollView_OnDragNotification),
			new LuaMethod("UIInput_OnValidate", UIInput_OnValidate),
			new LuaMethod("UIPopupList_LegacyEvent", UIPopupList_LegacyEvent),
			new LuaMethod("UIToggle_Validate", UIToggle_Validate),
			new LuaMethod("Action_Object", Action_Object),
			new LuaMethod("FishPathManager_AddFishBack", FishPathManager_AddFishBack),
			new LuaMethod("Clear", Clear),
			new LuaMethod("New", _CreateDelegateFactory),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Hands the array to LuaScriptMgr under the name DelegateFactory. That name also appears
		// in the message raised by _CreateDelegateFactory, so keep the two in step if either
		// changes.
		LuaScriptMgr.RegisterLib(L, "DelegateFactory", regs);
	}

	/// <summary>
	/// MonoPInvokeCallback with the LuaCSFunction type marks the method as callable from native
	/// code under ahead-of-time compiled Mono builds. Every callback in the table carries this
	/// attribute.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDelegateFactory(System.IntPtr L)
	{
		// A Lua call to DelegateFactory.New ends here. The wrapper registers no constructor, so
		// construction from Lua is refused by raising a Lua error with this message.
		LuaDLL.luaL_error(L, "DelegateFactory class does not have a constructor function");
		// luaL_error raises the error by unwinding out of the function, so this line is not
		// reached on that path. The return satisfies the C# signature and would report zero
		// results.
		return 0;
    }

	/// <summary>
	/// Never checks the argument count, so any arguments Lua passes are ignored. The function
	/// always yields classType as its only value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// The return value is the number of results Lua takes from the top of the stack. It must
		// equal the number of values pushed, or Lua receives values from below the result as well.
		return 1;
	}
	
	/// <summary>
	/// This template is shared by every delegate entry below: check the count, read slot 1 as a Lua
	/// function, build the delegate through DelegateFactory, push it and report one result. For
	/// example, Lua calling DelegateFactory.Action_GameObject(f) with a single function f gets back
	/// exactly one value, the delegate built from f.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Action_GameObject(System.IntPtr L)
	{
		// Passes the expected count 1. How a call with zero arguments or an extra one is reported
		// is decided inside LuaScriptMgr.CheckArgsCount.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua stack indices start at 1, so this reads the first argument the Lua caller passed.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		// The Lua function goes to DelegateFactory unchanged. The delegate's concrete type and its
		// behaviour on invocation are set there; this method handles the result only as
		// System.Delegate.
		System.Delegate o = DelegateFactory.Action_GameObject(arg0);
		// The delegate is pushed on top of the stack, above the argument. Because the function
		// returns 1, Lua keeps only this top value as the call's result.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Same template, registered as Action. Only the DelegateFactory method called differs, so a
	/// change to the pattern above must be carried into every delegate entry.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Action(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Action(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Lua calls this as UnityEngine_Events_UnityAction(f) on the registered table. The Lua string
	/// and this method name are kept identical, as for all entries except New.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UnityEngine_Events_UnityAction(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UnityEngine_Events_UnityAction(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Follows the template: one Lua function in, one delegate out, with the argument passed
	/// through without inspection.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int System_Reflection_MemberFilter(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.System_Reflection_MemberFilter(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int System_Reflection_TypeFilter(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.System_Reflection_TypeFilter(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Same stack protocol. The wrapper never looks at the Lua function's parameters or results, so
	/// a function of the wrong shape reaches DelegateFactory unchecked here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int System_Text_RegularExpressions_MatchEvaluator(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.System_Text_RegularExpressions_MatchEvaluator(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Begins the run of UIEventListener_ entries, from VoidDelegate through KeyCodeDelegate. Each
	/// entry is a separate call into DelegateFactory with whatever Lua function it receives.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIEventListener_VoidDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIEventListener_VoidDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIEventListener_BoolDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIEventListener_BoolDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIEventListener_FloatDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIEventListener_FloatDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIEventListener_VectorDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIEventListener_VectorDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIEventListener_ObjectDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIEventListener_ObjectDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIEventListener_KeyCodeDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIEventListener_KeyCodeDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The UIPanel, UIWidget and UIDrawCall callback entries keep the same count check and push.
	/// The only difference between them is which DelegateFactory method receives the Lua function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIPanel_OnGeometryUpdated(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIPanel_OnGeometryUpdated(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIPanel_OnClippingMoved(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIPanel_OnClippingMoved(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIWidget_OnDimensionsChanged(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIWidget_OnDimensionsChanged(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIWidget_OnPostFillCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIWidget_OnPostFillCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIDrawCall_OnRenderCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIDrawCall_OnRenderCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Any value the resulting delegate returns when invoked is decided by DelegateFactory and the
	/// Lua function, not by this wrapper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIWidget_HitCheck(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIWidget_HitCheck(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIGrid_OnReposition(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIGrid_OnReposition(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Registered as Comparison_Transform. The result is still pushed as a plain delegate, and its
	/// argument types are fixed inside DelegateFactory.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Comparison_Transform(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Comparison_Transform(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Registered like the rest, so Lua scripts can reach it whenever Register has run on their
	/// state.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int TestLuaDelegate_VoidDelegate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.TestLuaDelegate_VoidDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int EventDelegate_Callback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.EventDelegate_Callback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Camera_CameraCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Camera_CameraCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The audio clip callback entries follow the same one-in, one-out stack protocol.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AudioClip_PCMReaderCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.AudioClip_PCMReaderCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AudioClip_PCMSetPositionCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.AudioClip_PCMSetPositionCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Application callback entries use the same protocol. Slot 1 is the only slot read,
	/// whatever the argument count passed by Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Application_LogCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Application_LogCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Application_AdvertisingIdentifierCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Application_AdvertisingIdentifierCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Action_string and Action_string_bool differ only in the DelegateFactory method they call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Action_string(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Action_string(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Action_string_bool(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Action_string_bool(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// First of the DOGetter_/DOSetter_ pairs, one pair per value type from float through
	/// RectOffset. The getter and setter are built by separate calls, so Lua supplies one function
	/// to each.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_float(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_float(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Setter half of the float pair. It follows the same template as its getter and shares no
	/// state with it here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_float(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_float(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_double(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_double(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_double(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_double(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_int(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_int(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_int(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_int(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_uint(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_uint(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_uint(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_uint(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_long(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_long(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_long(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_long(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_ulong(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_ulong(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_ulong(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_ulong(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// In both the method list and the Register array, the string pair sits between the numeric
	/// pairs and the vector pairs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_string(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_string(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_string(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_string(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Vector2, Vector3 and Vector4 pairs follow. Each entry still reads only stack slot 1 and
	/// reports one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_Vector2(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_Vector2(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_Vector2(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_Vector2(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_Vector3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_Vector3(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_Vector3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_Vector3(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_Vector4(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_Vector4(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_Vector4(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_Vector4(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Quaternion and Color pairs use the identical template, so only the DelegateFactory
	/// method named changes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_Quaternion(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_Quaternion(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_Quaternion(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_Quaternion(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_Color(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_Color(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_Color(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_Color(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Rect and RectOffset pairs close the getter/setter series. DG_Tweening_TweenCallback
	/// below is a single entry with no paired counterpart.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_Rect(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_Rect(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_Rect(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_Rect(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOGetter_RectOffset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOGetter_RectOffset(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DOSetter_RectOffset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DOSetter_RectOffset(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DG_Tweening_TweenCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.DG_Tweening_TweenCallback(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIScrollView_OnDragNotification(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIScrollView_OnDragNotification(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// UIInput_OnValidate and UIToggle_Validate use the same template, and Lua sees them under
	/// these exact names.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIInput_OnValidate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIInput_OnValidate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIPopupList_LegacyEvent(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIPopupList_LegacyEvent(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UIToggle_Validate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.UIToggle_Validate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Registered as Action_Object, with the same single-argument check and single pushed delegate.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Action_Object(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.Action_Object(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The last delegate entry in the Register array; Clear, New and GetClassType come after it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int FishPathManager_AddFishBack(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Delegate o = DelegateFactory.FishPathManager_AddFishBack(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Unlike the delegate entries, it takes nothing from Lua and gives nothing back, forwarding
	/// straight to DelegateFactory.Clear.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(System.IntPtr L)
	{
		// The expected count is 0, so Lua calls it with no arguments, as in
		// DelegateFactory.Clear().
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Whatever is cleared lives in DelegateFactory. This wrapper keeps no delegate state of
		// its own, only classType.
		DelegateFactory.Clear();
		// Reports zero results, so the Lua call evaluates to no values.
		return 0;
	}
}
