// Stand-in for ulua's LuaScriptMgr (global namespace, as are LuaMethod and LuaField): the static
// API the generated wraps use to register types and move values across the Lua stack, and the
// instance the framework keeps (one Lua state run by KeraLua, with the game's wraps registered by
// its LuaBinder when the state is made). Scripts are read from the framework's Lua folder
// (SimpleFramework.Util.LuaPath).
using System;
using System.Reflection;
using KeraLua;
using LuaInterface;
using SimpleFramework;
using LuaFunction = LuaInterface.LuaFunction;

/// <summary>A function of a wrapped type: its Lua name and the C# function behind it.</summary>
public struct LuaMethod
{
	public string name;
	public LuaCSFunction func;

	public LuaMethod(string str, LuaCSFunction f)
	{
		name = str;
		func = f;
	}
}

/// <summary>A field or property of a wrapped type: its Lua name, getter and setter (null: read-only).</summary>
public struct LuaField
{
	public string name;
	public LuaCSFunction getter;
	public LuaCSFunction setter;

	public LuaField(string str, LuaCSFunction g, LuaCSFunction s)
	{
		name = str;
		getter = g;
		setter = s;
	}
}

public class LuaScriptMgr
{
	public static LuaScriptMgr Instance { get; private set; }

	public LuaState lua;
	bool started;

	/// <summary>Makes the Lua state and registers the game's wraps on it (LuaBinder.Bind(IntPtr)).</summary>
	public LuaScriptMgr()
	{
		Instance = this;
		lua = new LuaState();
		MethodInfo bind = FindBinder();
		if (bind != null)
		{
			bind.Invoke(null, new object[] { lua.L });
		}
		else
		{
			UnityEngine.Debug.LogWarning("LuaScriptMgr: no LuaBinder.Bind(IntPtr) found, no wraps registered");
		}
	}

	static MethodInfo FindBinder()
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type binder = assembly.GetType("LuaBinder", false);
			MethodInfo bind = binder != null ? binder.GetMethod("Bind", new Type[] { typeof(IntPtr) }) : null;
			if (bind != null && bind.IsStatic)
			{
				return bind;
			}
		}
		return null;
	}

	/// <summary>Makes the scripts of the Lua folder reachable by require (once).</summary>
	public void Start()
	{
		if (started)
		{
			return;
		}
		started = true;
		Lua k = lua.lua;
		k.GetGlobal("package");
		k.GetField(-1, "path");
		string path = k.ToString(-1, false);
		k.Pop(1);
		k.PushString(Util.DataPath + "lua/?.lua;" + path);
		k.SetField(-2, "path");
		k.Pop(1);
	}

	/// <summary>Runs a script of the Lua folder ("GameFKBY/SocketMessage"); a missing one is only logged.</summary>
	public object[] DoFile(string fileName)
	{
		return lua.DoFile(Util.LuaPath(fileName));
	}

	public object[] DoString(string chunk)
	{
		return lua.DoString(chunk);
	}

	/// <summary>The global function at a dotted path ("Panel.Awake"), or null.</summary>
	public LuaFunction GetLuaFunction(string name)
	{
		return lua.GetFunction(name);
	}

	/// <summary>Calls the global function at a dotted path; null when there is none.</summary>
	public object[] CallLuaFunction(string name, params object[] args)
	{
		LuaFunction func = GetLuaFunction(name);
		if (func == null)
		{
			return null;
		}
		try
		{
			return func.Call(args);
		}
		finally
		{
			func.Release();
		}
	}

	public void Destroy()
	{
		lua.Close();
		if (Instance == this)
		{
			Instance = null;
		}
	}

	// ---- registration ----

	/// <summary>A global table of functions (a static class).</summary>
	public static void RegisterLib(IntPtr L, string libName, LuaMethod[] regs)
	{
		LuaState state = LuaState.Get(L);
		Lua k = Lua.FromIntPtr(L);
		int top = k.GetTop();
		state.PushLibTable(k, libName);
		foreach (LuaMethod reg in regs)
		{
			LuaMethod r = reg;
			LuaState.SetRaw(k, r.name, () => state.PushFunction(k, r.func, libName + "." + r.name));
		}
		k.SetTop(top);
	}

	/// <summary>An enum type: its values are read as fields (IntToEnum stays a function).</summary>
	public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs)
	{
		LuaField[] values = new LuaField[regs.Length];
		LuaMethod[] functions = new LuaMethod[regs.Length];
		int valueCount = 0;
		int functionCount = 0;
		foreach (LuaMethod reg in regs)
		{
			if (t.IsEnum && reg.name != "IntToEnum")
			{
				values[valueCount++] = new LuaField(reg.name, reg.func, null);
			}
			else
			{
				functions[functionCount++] = reg;
			}
		}
		Array.Resize(ref values, valueCount);
		Array.Resize(ref functions, functionCount);
		RegisterLib(L, libName, t, functions, values, null);
	}

	/// <summary>
	/// A wrapped type: a global table libName with its functions, and the metatable of type t (shared
	/// by that table and every object of t pushed to Lua) with its fields, metamethods ("__eq"...) and
	/// base type.
	/// </summary>
	public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
	{
		LuaState state = LuaState.Get(L);
		Lua k = Lua.FromIntPtr(L);
		int top = k.GetTop();
		state.PushLibTable(k, libName);
		state.PushMeta(k, t.AssemblyQualifiedName);
		LuaState.SetRaw(k, "__lib", () => k.PushCopy(-3));
		if (baseType != null)
		{
			LuaState.SetRaw(k, "__base", () => state.PushMeta(k, baseType.AssemblyQualifiedName));
		}
		foreach (LuaMethod reg in regs)
		{
			LuaMethod r = reg;
			string name = libName + "." + r.name;
			if (r.name.StartsWith("__"))
			{
				LuaState.SetRaw(k, r.name, () => state.PushFunction(k, r.func, name));
			}
			else
			{
				k.PushCopy(-2);
				LuaState.SetRaw(k, r.name, () => state.PushFunction(k, r.func, name));
				k.Pop(1);
			}
		}
		LuaState.PushSubTable(k, "__fields");
		foreach (LuaField field in fields)
		{
			LuaField f = field;
			LuaState.SetRaw(k, f.name, () =>
			{
				k.CreateTable(2, 0);
				if (f.getter != null)
				{
					state.PushFunction(k, f.getter, libName + "." + f.name);
					k.RawSetInteger(-2, 1);
				}
				if (f.setter != null)
				{
					state.PushFunction(k, f.setter, libName + "." + f.name);
					k.RawSetInteger(-2, 2);
				}
			});
		}
		k.Pop(1);
		k.SetMetaTable(-2);
		state.MarkRegistered(t);
		k.SetTop(top);
	}

	// ---- C# to Lua ----

	/// <summary>
	/// Pushes a C# value: null (or a destroyed Unity object) as nil, bool, numbers (integers stay
	/// integers), string, a LuaFunction as the function itself, anything else as an object.
	/// </summary>
	public static void Push(IntPtr L, object o)
	{
		Lua k = Lua.FromIntPtr(L);
		UnityEngine.Object unityObject = o as UnityEngine.Object;
		if (o == null || (unityObject is not null && unityObject == null))
		{
			k.PushNil();
			return;
		}
		switch (o)
		{
			case bool b:
				k.PushBoolean(b);
				return;
			case string s:
				k.PushString(s);
				return;
			case int or long or short or sbyte or byte or ushort or uint:
				k.PushInteger(Convert.ToInt64(o));
				return;
			case float or double or decimal or ulong:
				k.PushNumber(Convert.ToDouble(o));
				return;
			case LuaFunction func:
				func.PushTo(k);
				return;
		}
		LuaState.Get(L).PushObject(k, o);
	}

	/// <summary>Pushes o as an object (userdata), whatever its type; null as nil.</summary>
	public static void PushObject(IntPtr L, object o)
	{
		LuaState.Get(L).PushObject(Lua.FromIntPtr(L), o);
	}

	/// <summary>Pushes an array as an object: Lua indexes it from 0 and reads its Length.</summary>
	public static void PushArray(IntPtr L, Array array)
	{
		PushObject(L, array);
	}

	// ---- Lua to C# ----

	/// <summary>Raises the Lua error of a wrap called with the wrong number of arguments.</summary>
	public static void CheckArgsCount(IntPtr L, int count)
	{
		int c = LuaDLL.lua_gettop(L);
		if (c != count)
		{
			LuaDLL.luaL_error(L, string.Format("no overload for method '{0}' takes '{1}' arguments", LuaState.CurrentFunction, c));
		}
	}

	static void ArgError(IntPtr L, int stackPos, string expected)
	{
		LuaDLL.luaL_error(L, string.Format("bad argument #{0} to '{1}' ({2} expected, got {3})", stackPos, LuaState.CurrentFunction, expected, Lua.FromIntPtr(L).TypeName(stackPos)));
	}

	/// <summary>Whether the values from stackPos on can be the given types (for picking an overload).</summary>
	public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
	{
		for (int i = 0; i < types.Length; i++)
		{
			object value;
			if (!LuaState.ToType(L, begin + i, types[i], out value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>The C# object behind the value at stackPos, or null when it is not one.</summary>
	public static object GetLuaObject(IntPtr L, int stackPos)
	{
		return LuaState.Get(L).ToObject(Lua.FromIntPtr(L), stackPos);
	}

	/// <summary>Any Lua value as C# (number as double, string, bool, object, LuaFunction), null for nil or a table.</summary>
	public static object GetVarObject(IntPtr L, int stackPos)
	{
		return LuaState.Get(L).ToVar(Lua.FromIntPtr(L), stackPos);
	}

	/// <summary>The object at stackPos as type (nil gives null; a number gives an enum value); anything else is a Lua error.</summary>
	public static object GetNetObject(IntPtr L, int stackPos, Type type)
	{
		object value;
		if (!LuaState.ToType(L, stackPos, type, out value))
		{
			ArgError(L, stackPos, type.Name);
		}
		return value;
	}

	/// <summary>The Unity object at stackPos as type (nil or destroyed gives null).</summary>
	public static UnityEngine.Object GetUnityObject(IntPtr L, int stackPos, Type type)
	{
		UnityEngine.Object o = (UnityEngine.Object)GetNetObject(L, stackPos, type);
		return o == null ? null : o;
	}

	/// <summary>The receiver of an instance method (slot 1 of obj:Method()); a Lua error when there is none.</summary>
	public static object GetNetObjectSelf(IntPtr L, int stackPos, string type)
	{
		object o = GetLuaObject(L, stackPos);
		if (o == null)
		{
			LuaDLL.luaL_error(L, string.Format("attempt to call {0} on a nil value ({1} expected)", LuaState.CurrentFunction, type));
		}
		return o;
	}

	/// <summary>The Unity receiver of an instance method; a Lua error when it is missing or destroyed.</summary>
	public static object GetUnityObjectSelf(IntPtr L, int stackPos, string type)
	{
		UnityEngine.Object o = GetNetObjectSelf(L, stackPos, type) as UnityEngine.Object;
		if (o == null)
		{
			LuaDLL.luaL_error(L, string.Format("attempt to call {0} on a destroyed or nil {1}", LuaState.CurrentFunction, type));
		}
		return o;
	}

	/// <summary>A string argument: a string or number as text, an object's ToString(), nil as null.</summary>
	public static string GetLuaString(IntPtr L, int stackPos)
	{
		Lua k = Lua.FromIntPtr(L);
		switch (k.Type(stackPos))
		{
			case LuaType.Nil:
			case LuaType.None:
				return null;
			case LuaType.String:
			case LuaType.Number:
				k.PushCopy(stackPos);
				string s = k.ToString(-1, false);
				k.Pop(1);
				return s;
			case LuaType.Boolean:
				return k.ToBoolean(stackPos).ToString();
			case LuaType.UserData:
				object o = GetLuaObject(L, stackPos);
				if (o != null)
				{
					return o.ToString();
				}
				break;
		}
		ArgError(L, stackPos, "string");
		return null;
	}

	public static string GetString(IntPtr L, int stackPos)
	{
		return GetLuaString(L, stackPos);
	}

	public static double GetNumber(IntPtr L, int stackPos)
	{
		Lua k = Lua.FromIntPtr(L);
		if (!k.IsNumber(stackPos))
		{
			ArgError(L, stackPos, "number");
		}
		return k.ToNumber(stackPos);
	}

	public static bool GetBoolean(IntPtr L, int stackPos)
	{
		Lua k = Lua.FromIntPtr(L);
		if (!k.IsBoolean(stackPos))
		{
			ArgError(L, stackPos, "boolean");
		}
		return k.ToBoolean(stackPos);
	}

	/// <summary>The function at stackPos (nil gives null); anything else is a Lua error.</summary>
	public static LuaFunction GetLuaFunction(IntPtr L, int stackPos)
	{
		LuaTypes type = LuaDLL.lua_type(L, stackPos);
		if (type == LuaTypes.LUA_TNIL)
		{
			return null;
		}
		if (type != LuaTypes.LUA_TFUNCTION)
		{
			ArgError(L, stackPos, "function");
		}
		return ToLuaFunction(L, stackPos);
	}

	/// <summary>The function at stackPos, kept for later calls (the caller checked the type).</summary>
	public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
	{
		return LuaState.Get(L).ToFunction(Lua.FromIntPtr(L), stackPos);
	}

	/// <summary>A Vector3: a Vector3 object, or a table {x=, y=, z=} (or {x, y, z}).</summary>
	public static UnityEngine.Vector3 GetVector3(IntPtr L, int stackPos)
	{
		Lua k = Lua.FromIntPtr(L);
		if (k.Type(stackPos) == LuaType.Table)
		{
			int t = k.AbsIndex(stackPos);
			float[] xyz = new float[3];
			string[] names = { "x", "y", "z" };
			for (int i = 0; i < 3; i++)
			{
				k.PushString(names[i]);
				if (k.RawGet(t) != LuaType.Number)
				{
					k.Pop(1);
					k.RawGetInteger(t, i + 1);
				}
				xyz[i] = (float)k.ToNumber(-1);
				k.Pop(1);
			}
			return new UnityEngine.Vector3(xyz[0], xyz[1], xyz[2]);
		}
		object o = GetLuaObject(L, stackPos);
		if (o is UnityEngine.Vector3)
		{
			return (UnityEngine.Vector3)o;
		}
		ArgError(L, stackPos, "Vector3");
		return UnityEngine.Vector3.zero;
	}
}
