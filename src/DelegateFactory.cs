/*
 * Makes, for Lua scripts, C# delegates that call a Lua function: DelegateFactoryWrap hands each
 * factory the LuaFunction a script passed (DelegateFactory.UIEventListener_VoidDelegate(fn)) and
 * pushes the delegate back, so the script can put it where C# expects that delegate type. Calling
 * the delegate calls the Lua function with the delegate's arguments; a delegate that returns a
 * value returns the function's first result (a Lua number becomes the numeric type asked for).
 * Every function handed to a delegate is held here until Clear, which releases them all: the
 * delegates made before then no longer call into Lua.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Every factory below follows the same steps: it holds the function, wraps a call to it in a
/// lambda of the target delegate type, and returns that lambda typed only as Delegate, so the
/// caller sees no C# signature and must put it where the named type is expected.
/// </summary>
public static class DelegateFactory
{
	/// <summary>
	/// Grows by one entry for every delegate made, with no check for repeats: a function passed to
	/// two factories is held twice and released twice by Clear.
	/// </summary>
	static List<LuaFunction> heldFunctions = new List<LuaFunction>();

	/// <summary>
	/// Returns its argument, so each factory can hold the function and capture it for its lambda in
	/// one statement.
	/// </summary>
	static LuaFunction Hold(LuaFunction func)
	{
		heldFunctions.Add(func);
		return func;
	}

	/// <summary>
	/// The first result of a call as T: nothing (or nil) gives default(T), a Lua number is
	/// converted to a numeric T, a Lua string gives its first character for a char.
	/// </summary>
	static T Result<T>(object[] results)
	{
		// A null result array and an empty one both count as no result.
		object o = results != null && results.Length > 0 ? results[0] : null;

		// Lua nil gives default(T): false for a bool filter or check, 0 for a Comparison, null for
		// a string or RectOffset, and all-zero values for the struct getters such as Vector3,
		// Quaternion, Color and Rect.
		if (o == null)
		{
			return default(T);
		}

		// Only UIInput.OnValidate asks for a char, and a Lua script hands back a string: "ab"
		// gives 'a', and an empty string gives '\0'.
		if (typeof(T) == typeof(char) && o is string)
		{
			string s = (string)o;
			return (T)(object)(s.Length > 0 ? s[0] : '\0');
		}

		// A Lua number is checked for here as a double; for bool, float, int, uint, long, ulong or
		// string it goes through Convert.ChangeType, which makes any nonzero number true for bool,
		// rounds to the nearest whole number for the integer types (2.7 gives 3), throws
		// OverflowException when out of range (such as -1 for uint), and gives the number's text
		// for string. Object and double are left out because the plain cast below already fits
		// them.
		if (o is double && typeof(T) != typeof(object) && typeof(T) != typeof(double))
		{
			return (T)Convert.ChangeType(o, typeof(T));
		}

		// Any other value is cast as it stands: a value already of type T passes, and a value of
		// another type, such as a Lua string returned where a bool is asked for, throws
		// InvalidCastException.
		return (T)o;
	}

	/// <summary>
	/// Releases every Lua function held by the delegates made so far.
	/// </summary>
	public static void Clear()
	{
		foreach (LuaFunction func in heldFunctions)
		{
			func.Release();
		}

		// Emptied so the next Clear does not release the same functions again; functions held
		// after this are tracked afresh.
		heldFunctions.Clear();
	}

	public static Delegate Action_GameObject(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// The delegate's arguments are passed on in order and whatever the Lua function returns is
		// dropped, as for every delegate here that returns void.
		Action<GameObject> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate Action(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		System.Action d = () => f.Call();
		return d;
	}

	public static Delegate UnityEngine_Events_UnityAction(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UnityEngine.Events.UnityAction d = () => f.Call();
		return d;
	}

	public static Delegate System_Reflection_MemberFilter(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A filter's answer goes through Result<bool>: nil counts as false, so a Lua function that
		// returns nothing filters every member out.
		System.Reflection.MemberFilter d = (param0, param1) => Result<bool>(f.Call(param0, param1));
		return d;
	}

	public static Delegate System_Reflection_TypeFilter(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		System.Reflection.TypeFilter d = (param0, param1) => Result<bool>(f.Call(param0, param1));
		return d;
	}

	public static Delegate System_Text_RegularExpressions_MatchEvaluator(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// Through Result, nil gives a null string and a Lua number gives its text.
		System.Text.RegularExpressions.MatchEvaluator d = (param0) => Result<string>(f.Call(param0));
		return d;
	}

	public static Delegate UIEventListener_VoidDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIEventListener.VoidDelegate d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate UIEventListener_BoolDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIEventListener.BoolDelegate d = (param0, param1) => f.Call(param0, param1);
		return d;
	}

	public static Delegate UIEventListener_FloatDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIEventListener.FloatDelegate d = (param0, param1) => f.Call(param0, param1);
		return d;
	}

	public static Delegate UIEventListener_VectorDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIEventListener.VectorDelegate d = (param0, param1) => f.Call(param0, param1);
		return d;
	}

	public static Delegate UIEventListener_ObjectDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIEventListener.ObjectDelegate d = (param0, param1) => f.Call(param0, param1);
		return d;
	}

	public static Delegate UIEventListener_KeyCodeDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIEventListener.KeyCodeDelegate d = (param0, param1) => f.Call(param0, param1);
		return d;
	}

	public static Delegate UIPanel_OnGeometryUpdated(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIPanel.OnGeometryUpdated d = () => f.Call();
		return d;
	}

	public static Delegate UIPanel_OnClippingMoved(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIPanel.OnClippingMoved d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate UIWidget_OnDimensionsChanged(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIWidget.OnDimensionsChanged d = () => f.Call();
		return d;
	}

	public static Delegate UIWidget_OnPostFillCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// All five callback arguments reach the Lua function in their C# order.
		UIWidget.OnPostFillCallback d = (param0, param1, param2, param3, param4) => f.Call(param0, param1, param2, param3, param4);
		return d;
	}

	public static Delegate UIDrawCall_OnRenderCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIDrawCall.OnRenderCallback d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate UIWidget_HitCheck(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A hit check that returns nil counts as false.
		UIWidget.HitCheck d = (param0) => Result<bool>(f.Call(param0));
		return d;
	}

	public static Delegate UIGrid_OnReposition(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIGrid.OnReposition d = () => f.Call();
		return d;
	}

	public static Delegate Comparison_Transform(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// The comparison must come back as a number; e.g. a Lua -1 arrives as -1.0 and becomes int
		// -1, and nil becomes 0, treating the two transforms as equal.
		Comparison<Transform> d = (param0, param1) => Result<int>(f.Call(param0, param1));
		return d;
	}

	public static Delegate TestLuaDelegate_VoidDelegate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		TestLuaDelegate.VoidDelegate d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate EventDelegate_Callback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		EventDelegate.Callback d = () => f.Call();
		return d;
	}

	public static Delegate Camera_CameraCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		Camera.CameraCallback d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate AudioClip_PCMReaderCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		AudioClip.PCMReaderCallback d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate AudioClip_PCMSetPositionCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		AudioClip.PCMSetPositionCallback d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate Application_LogCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		Application.LogCallback d = (param0, param1, param2) => f.Call(param0, param1, param2);
		return d;
	}

	public static Delegate Application_AdvertisingIdentifierCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		Application.AdvertisingIdentifierCallback d = (param0, param1, param2) => f.Call(param0, param1, param2);
		return d;
	}

	public static Delegate Action_string(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		Action<string> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate Action_string_bool(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		Action<string, bool> d = (param0, param1) => f.Call(param0, param1);
		return d;
	}

	public static Delegate DOGetter_float(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// Lua numbers come back as doubles, so Result narrows them to float here.
		DG.Tweening.Core.DOGetter<float> d = () => Result<float>(f.Call());
		return d;
	}

	public static Delegate DOSetter_float(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A setter passes the tweened value to Lua and ignores what the function returns.
		DG.Tweening.Core.DOSetter<float> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_double(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// No conversion: a double result is cast as it is.
		DG.Tweening.Core.DOGetter<double> d = () => Result<double>(f.Call());
		return d;
	}

	public static Delegate DOSetter_double(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<double> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_int(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<int> d = () => Result<int>(f.Call());
		return d;
	}

	public static Delegate DOSetter_int(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<int> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_uint(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A negative or too large Lua number throws OverflowException in Result rather than
		// wrapping.
		DG.Tweening.Core.DOGetter<uint> d = () => Result<uint>(f.Call());
		return d;
	}

	public static Delegate DOSetter_uint(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<uint> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_long(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<long> d = () => Result<long>(f.Call());
		return d;
	}

	public static Delegate DOSetter_long(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<long> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_ulong(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<ulong> d = () => Result<ulong>(f.Call());
		return d;
	}

	public static Delegate DOSetter_ulong(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<ulong> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_string(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A Lua number returned here is turned into its text by Convert.ChangeType, since string
		// is not left out of that step; nil gives null.
		DG.Tweening.Core.DOGetter<string> d = () => Result<string>(f.Call());
		return d;
	}

	public static Delegate DOSetter_string(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<string> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_Vector2(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// The struct getters get no conversion: the result must already be a Vector2, and nil
		// gives Vector2.zero.
		DG.Tweening.Core.DOGetter<Vector2> d = () => Result<Vector2>(f.Call());
		return d;
	}

	public static Delegate DOSetter_Vector2(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<Vector2> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_Vector3(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<Vector3> d = () => Result<Vector3>(f.Call());
		return d;
	}

	public static Delegate DOSetter_Vector3(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<Vector3> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_Vector4(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<Vector4> d = () => Result<Vector4>(f.Call());
		return d;
	}

	public static Delegate DOSetter_Vector4(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<Vector4> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_Quaternion(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// Nil gives the all-zero quaternion, not Quaternion.identity.
		DG.Tweening.Core.DOGetter<Quaternion> d = () => Result<Quaternion>(f.Call());
		return d;
	}

	public static Delegate DOSetter_Quaternion(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<Quaternion> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_Color(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<Color> d = () => Result<Color>(f.Call());
		return d;
	}

	public static Delegate DOSetter_Color(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<Color> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_Rect(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOGetter<Rect> d = () => Result<Rect>(f.Call());
		return d;
	}

	public static Delegate DOSetter_Rect(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<Rect> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DOGetter_RectOffset(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// RectOffset is a class, so nil gives null here.
		DG.Tweening.Core.DOGetter<RectOffset> d = () => Result<RectOffset>(f.Call());
		return d;
	}

	public static Delegate DOSetter_RectOffset(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		DG.Tweening.Core.DOSetter<RectOffset> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate DG_Tweening_TweenCallback(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A tween callback takes no arguments, so the Lua function is called with none.
		DG.Tweening.TweenCallback d = () => f.Call();
		return d;
	}

	public static Delegate UIScrollView_OnDragNotification(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIScrollView.OnDragNotification d = () => f.Call();
		return d;
	}

	public static Delegate UIInput_OnValidate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// The validator's char is the first character of the string the Lua function returns; a
		// returned number goes through Convert.ChangeType to char instead, which throws
		// InvalidCastException.
		UIInput.OnValidate d = (param0, param1, param2) => Result<char>(f.Call(param0, param1, param2));
		return d;
	}

	public static Delegate UIPopupList_LegacyEvent(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		UIPopupList.LegacyEvent d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate UIToggle_Validate(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// A toggle check that returns nil counts as false; a number counts as true unless it is 0.
		UIToggle.Validate d = (param0) => Result<bool>(f.Call(param0));
		return d;
	}

	public static Delegate Action_Object(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		Action<UnityEngine.Object> d = (param0) => f.Call(param0);
		return d;
	}

	public static Delegate FishPathManager_AddFishBack(LuaFunction func)
	{
		LuaFunction f = Hold(func);
		// Both arguments are passed on and the Lua result is dropped.
		FishPathManager.AddFishBack d = (param0, param1) => f.Call(param0, param1);
		return d;
	}
}
