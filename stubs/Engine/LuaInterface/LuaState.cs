// Stand-in for ulua's LuaState and its object translator: one Lua 5.4 state run by the NuGet
// package KeraLua, plus what joins it to C#:
// - C# functions: every LuaCSFunction is called through one dispatcher (a C closure holding the
//   function's id) wrapped in a small Lua closure. The dispatcher catches C# exceptions (luaL_error
//   throws one) and returns them as values; the Lua closure then raises the Lua error, so no Lua error
//   ever unwinds through C# frames.
// - C# objects: a pushed object is a userdata holding an int id; the object stays alive in the
//   objects table under that id until Lua collects the userdata (__gc).
// - Types: RegisterLib gives each wrapped type a library table (its methods) and a metatable (its
//   fields, base type, metamethods) shared by the library table and the objects of that type. An
//   object of a type without a wrap is reached by reflection (fields, properties, methods, indexers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using KLuaFunction = KeraLua.LuaFunction;

namespace LuaInterface
{
	public class LuaState : IDisposable
	{
		// Lua side of the bridge. The chunk gets the raw C closures of the reflection fallbacks and
		// returns: wrap (makes a raw C closure raise its errors), index, newindex and getpath.
		const string Bootstrap = @"
local raw_index, raw_newindex = ...
local rawget, rawset, getmetatable, type, error, tostring, gmatch = rawget, rawset, getmetatable, type, error, tostring, string.gmatch
local function finish(ok, ...)
	if ok then return ... end
	error((...), 0)
end
local function wrap(cf)
	return function(...) return finish(cf(...)) end
end
local cs_index, cs_newindex = wrap(raw_index), wrap(raw_newindex)
local function index(self, key)
	local meta = getmetatable(self)
	while meta do
		local lib = rawget(meta, '__lib')
		local v = lib and rawget(lib, key)
		if v ~= nil then return v end
		local fields = rawget(meta, '__fields')
		local f = fields and fields[key]
		if f then
			if f[1] then return f[1](self) end
			error('field ' .. tostring(key) .. ' has no getter', 2)
		end
		meta = rawget(meta, '__base')
	end
	if type(self) == 'userdata' then return cs_index(self, key) end
	return nil
end
local function newindex(self, key, value)
	local meta = getmetatable(self)
	while meta do
		local fields = rawget(meta, '__fields')
		local f = fields and fields[key]
		if f then
			if f[2] then return f[2](self, key, value) end
			error('field ' .. tostring(key) .. ' is read-only', 2)
		end
		meta = rawget(meta, '__base')
	end
	if type(self) == 'table' then rawset(self, key, value) return end
	return cs_newindex(self, key, value)
end
local function getpath(path)
	local v = _G
	for part in gmatch(path, '[^%.]+') do
		local t = type(v)
		if t ~= 'table' and t ~= 'userdata' then return nil end
		v = v[part]
		if v == nil then return nil end
	end
	return v
end
return wrap, index, newindex, getpath
";

		const string MetaMark = "__netmeta";

		// Every C# function Lua can call, by id (the upvalue of its C closure). Static, so the
		// delegates can't be collected while a state may still call them.
		static readonly List<LuaCSFunction> functions = new List<LuaCSFunction>();
		static readonly List<string> functionNames = new List<string>();
		static readonly Dictionary<LuaCSFunction, int> functionIds = new Dictionary<LuaCSFunction, int>();
		static readonly KLuaFunction dispatch = Dispatch;
		static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
		[ThreadStatic] static List<string> calling;

		public IntPtr L;
		internal Lua lua;
		bool closed;

		readonly Dictionary<int, object> objects = new Dictionary<int, object>();
		readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		int nextId = 1;
		readonly HashSet<Type> registered = new HashSet<Type>();
		readonly Dictionary<Type, string> metaKeys = new Dictionary<Type, string>();
		int wrapRef, indexRef, newindexRef, getpathRef, tracebackRef, cacheRef;

		public LuaState()
		{
			lua = new Lua(true);
			lua.Encoding = Encoding.UTF8;
			L = lua.Handle;
			states[L] = this;

			if (lua.LoadString(Bootstrap, "=LuaState") != LuaStatus.OK)
			{
				throw new LuaScriptException(lua.ToString(-1, false));
			}
			PushRawFunction(lua, ReflectIndex, "index");
			PushRawFunction(lua, ReflectNewIndex, "newindex");
			lua.Call(2, 4);
			getpathRef = lua.Ref(LuaRegistry.Index);
			newindexRef = lua.Ref(LuaRegistry.Index);
			indexRef = lua.Ref(LuaRegistry.Index);
			wrapRef = lua.Ref(LuaRegistry.Index);

			lua.GetGlobal("debug");
			lua.GetField(-1, "traceback");
			tracebackRef = lua.Ref(LuaRegistry.Index);
			lua.Pop(1);

			// userdata of the objects already handed to Lua, by id; weak, so Lua can collect them
			lua.NewTable();
			lua.NewTable();
			lua.PushString("v");
			lua.SetField(-2, "__mode");
			lua.SetMetaTable(-2);
			cacheRef = lua.Ref(LuaRegistry.Index);
		}

		public bool IsClosed
		{
			get { return closed; }
		}

		/// <summary>The LuaState owning L (L may be the main state or one of its coroutines).</summary>
		internal static LuaState Get(IntPtr L)
		{
			LuaState state;
			IntPtr main = Lua.FromIntPtr(L).MainThread.Handle;
			if (states.TryGetValue(main, out state))
			{
				return state;
			}
			throw new InvalidOperationException("no LuaState for this lua_State");
		}

		/// <summary>Runs a chunk of Lua and returns what it returns.</summary>
		public object[] DoString(string chunk, string chunkName = "chunk")
		{
			return Run(lua.LoadString(chunk, chunkName), chunkName);
		}

		/// <summary>Runs a Lua file and returns what it returns; a missing file is only logged.</summary>
		public object[] DoFile(string path)
		{
			if (!File.Exists(path))
			{
				UnityEngine.Debug.LogWarning("Loader lua file failed: " + path);
				return null;
			}
			return Run(lua.LoadBuffer(File.ReadAllBytes(path), "@" + path), path);
		}

		object[] Run(LuaStatus loaded, string name)
		{
			if (loaded != LuaStatus.OK)
			{
				string error = lua.ToString(-1, false);
				lua.Pop(1);
				throw new LuaScriptException(error);
			}
			int top = lua.GetTop();
			lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
			lua.Insert(top);
			LuaStatus status = lua.PCall(0, -1, top);
			if (status != LuaStatus.OK)
			{
				string error = lua.ToString(-1, false);
				lua.SetTop(top - 1);
				throw new LuaScriptException(error);
			}
			object[] results = PopValues(lua, top);
			lua.SetTop(top - 1);
			return results;
		}

		/// <summary>The value at a dotted path from the globals ("Panel.Awake"), or null.</summary>
		public object this[string path]
		{
			get
			{
				if (closed)
				{
					return null;
				}
				int top = lua.GetTop();
				lua.RawGetInteger(LuaRegistry.Index, getpathRef);
				lua.PushString(path);
				if (lua.PCall(1, 1, 0) != LuaStatus.OK)
				{
					lua.SetTop(top);
					return null;
				}
				object value = ToVar(lua, -1);
				lua.SetTop(top);
				return value;
			}
		}

		/// <summary>The function at a dotted path from the globals, or null when there is none.</summary>
		public LuaFunction GetFunction(string path)
		{
			LuaFunction func = this[path] as LuaFunction;
			return func;
		}

		public void Close()
		{
			if (closed)
			{
				return;
			}
			closed = true;
			lua.Close();
			states.Remove(L);
			objects.Clear();
			ids.Clear();
		}

		public void Dispose()
		{
			Close();
		}

		// ---- C# functions ----

		/// <summary>Name of the C# function Lua is running now (for error messages).</summary>
		internal static string CurrentFunction
		{
			get { return calling != null && calling.Count > 0 ? calling[calling.Count - 1] : "?"; }
		}

		static int FunctionId(LuaCSFunction func, string name)
		{
			int id;
			if (!functionIds.TryGetValue(func, out id))
			{
				id = functions.Count;
				functions.Add(func);
				functionNames.Add(name);
				functionIds[func] = id;
			}
			return id;
		}

		static void PushRawFunction(Lua k, LuaCSFunction func, string name)
		{
			k.PushInteger(FunctionId(func, name));
			k.PushCClosure(dispatch, 1);
		}

		/// <summary>Pushes a Lua function that calls func; its C# exceptions become Lua errors.</summary>
		internal void PushFunction(Lua k, LuaCSFunction func, string name)
		{
			k.RawGetInteger(LuaRegistry.Index, wrapRef);
			PushRawFunction(k, func, name);
			k.Call(1, 1);
		}

		// Results go back as (true, results...) or (false, message); the Lua wrap raises the error.
		static int Dispatch(IntPtr L)
		{
			Lua k = Lua.FromIntPtr(L);
			int id = (int)k.ToInteger(Lua.UpValueIndex(1));
			if (calling == null)
			{
				calling = new List<string>();
			}
			calling.Add(functionNames[id]);
			int count;
			try
			{
				count = functions[id](L);
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
				{
					e = e.InnerException;
				}
				k.PushBoolean(false);
				k.PushString(e is LuaScriptException ? e.Message : e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return 2;
			}
			finally
			{
				calling.RemoveAt(calling.Count - 1);
			}
			k.PushBoolean(true);
			k.Insert(-(count + 1));
			return count + 1;
		}

		// ---- libraries and metatables ----

		/// <summary>Pushes the global table at a dotted path, making the missing ones.</summary>
		internal void PushLibTable(Lua k, string libName)
		{
			k.PushGlobalTable();
			foreach (string part in libName.Split('.'))
			{
				k.PushString(part);
				if (k.RawGet(-2) != LuaType.Table)
				{
					k.Pop(1);
					k.NewTable();
					k.PushString(part);
					k.PushCopy(-2);
					k.RawSet(-4);
				}
				k.Remove(-2);
			}
		}

		/// <summary>Pushes the metatable registered under key, making it (with the shared metamethods) if missing.</summary>
		internal void PushMeta(Lua k, string key)
		{
			if (k.GetMetaTable(key) == LuaType.Table)
			{
				return;
			}
			k.Pop(1);
			k.NewMetaTable(key);
			SetRaw(k, MetaMark, () => k.PushBoolean(true));
			SetRaw(k, "__index", () => k.RawGetInteger(LuaRegistry.Index, indexRef));
			SetRaw(k, "__newindex", () => k.RawGetInteger(LuaRegistry.Index, newindexRef));
			SetRaw(k, "__eq", () => PushFunction(k, ObjectEquals, "__eq"));
			SetRaw(k, "__tostring", () => PushFunction(k, ObjectToString, "__tostring"));
			SetRaw(k, "__call", () => PushFunction(k, ReflectCall, "__call"));
			SetRaw(k, "__gc", () => PushFunction(k, CollectObject, "__gc"));
		}

		/// <summary>Sets t[name] = (what push pushes) with t on the top of the stack.</summary>
		internal static void SetRaw(Lua k, string name, Action push)
		{
			k.PushString(name);
			push();
			k.RawSet(-3);
		}

		/// <summary>Pushes the subtable t[name] of the table on the top, making it if missing.</summary>
		internal static void PushSubTable(Lua k, string name)
		{
			k.PushString(name);
			if (k.RawGet(-2) != LuaType.Table)
			{
				k.Pop(1);
				k.NewTable();
				k.PushString(name);
				k.PushCopy(-2);
				k.RawSet(-4);
			}
		}

		internal void MarkRegistered(Type t)
		{
			registered.Add(t);
			metaKeys.Clear();
		}

		string MetaKey(Type t)
		{
			string key;
			if (!metaKeys.TryGetValue(t, out key))
			{
				Type b = t;
				while (b != null && !registered.Contains(b))
				{
					b = b.BaseType;
				}
				key = (b ?? typeof(object)).AssemblyQualifiedName;
				metaKeys[t] = key;
			}
			return key;
		}

		// ---- objects ----

		/// <summary>Pushes o as a userdata (the same userdata while Lua still holds it).</summary>
		internal void PushObject(Lua k, object o)
		{
			if (o == null)
			{
				k.PushNil();
				return;
			}
			bool byReference = !o.GetType().IsValueType;
			int id;
			if (byReference && ids.TryGetValue(o, out id))
			{
				k.RawGetInteger(LuaRegistry.Index, cacheRef);
				if (k.RawGetInteger(-1, id) == LuaType.UserData)
				{
					k.Remove(-2);
					return;
				}
				k.Pop(2);
			}
			// a fresh id each time a userdata is made, so a late __gc of an old one can't drop this one
			id = nextId++;
			objects[id] = o;
			if (byReference)
			{
				ids[o] = id;
			}
			IntPtr block = k.NewUserData(sizeof(int));
			Marshal.WriteInt32(block, id);
			PushMeta(k, MetaKey(o.GetType()));
			k.SetMetaTable(-2);
			if (byReference)
			{
				k.RawGetInteger(LuaRegistry.Index, cacheRef);
				k.PushCopy(-2);
				k.RawSetInteger(-2, id);
				k.Pop(1);
			}
		}

		/// <summary>The C# object behind the userdata at index, or null for any other value.</summary>
		internal object ToObject(Lua k, int index)
		{
			int id = ObjectId(k, index);
			object o;
			return id != 0 && objects.TryGetValue(id, out o) ? o : null;
		}

		static int ObjectId(Lua k, int index)
		{
			if (k.Type(index) != LuaType.UserData || !k.GetMetaTable(index))
			{
				return 0;
			}
			k.PushString(MetaMark);
			bool ours = k.RawGet(-2) == LuaType.Boolean;
			k.Pop(2);
			return ours ? Marshal.ReadInt32(k.ToUserData(index)) : 0;
		}

		/// <summary>The Lua value at index as a C# value: double, string, bool, object, LuaFunction or null.</summary>
		internal object ToVar(Lua k, int index)
		{
			switch (k.Type(index))
			{
				case LuaType.Number:
					return k.ToNumber(index);
				case LuaType.String:
					return k.ToString(index, false);
				case LuaType.Boolean:
					return k.ToBoolean(index);
				case LuaType.UserData:
					return ToObject(k, index);
				case LuaType.Function:
					return ToFunction(k, index);
				default:
					return null;
			}
		}

		internal LuaFunction ToFunction(Lua k, int index)
		{
			k.PushCopy(index);
			return new LuaFunction(lua.Ref(LuaRegistry.Index), this);
		}

		internal object[] PopValues(Lua k, int oldTop)
		{
			int top = k.GetTop();
			object[] values = new object[top - oldTop];
			for (int i = oldTop + 1; i <= top; i++)
			{
				values[i - oldTop - 1] = ToVar(k, i);
			}
			return values;
		}

		internal int TracebackRef
		{
			get { return tracebackRef; }
		}

		static int CollectObject(IntPtr L)
		{
			Lua k = Lua.FromIntPtr(L);
			LuaState state = Get(L);
			int id = ObjectId(k, 1);
			object o;
			if (id != 0 && state.objects.TryGetValue(id, out o))
			{
				state.objects.Remove(id);
				int current;
				if (!o.GetType().IsValueType && state.ids.TryGetValue(o, out current) && current == id)
				{
					state.ids.Remove(o);
				}
			}
			return 0;
		}

		static int ObjectEquals(IntPtr L)
		{
			object a = LuaScriptMgr.GetLuaObject(L, 1);
			object b = LuaScriptMgr.GetLuaObject(L, 2);
			Lua.FromIntPtr(L).PushBoolean(Equals(a, b));
			return 1;
		}

		static int ObjectToString(IntPtr L)
		{
			object o = LuaScriptMgr.GetLuaObject(L, 1);
			Lua.FromIntPtr(L).PushString(o != null ? o.ToString() : "null");
			return 1;
		}

		// ---- reflection, for objects whose type has no wrap ----

		const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		static int ReflectIndex(IntPtr L)
		{
			Lua k = Lua.FromIntPtr(L);
			object o = LuaScriptMgr.GetLuaObject(L, 1);
			if (o == null)
			{
				k.PushNil();
				return 1;
			}
			Type t = o.GetType();
			object value;
			if (k.Type(2) == LuaType.Number)
			{
				int i = (int)k.ToNumber(2);
				IList list = o as IList;
				PropertyInfo item = t.GetProperty("Item", new Type[] { typeof(int) });
				if (list != null)
				{
					value = i >= 0 && i < list.Count ? list[i] : null;
				}
				else
				{
					value = item != null ? item.GetValue(o, new object[] { i }) : null;
				}
				LuaScriptMgr.Push(L, value);
				return 1;
			}
			string name = k.ToString(2, false);
			FieldInfo field = name != null ? t.GetField(name, Members) : null;
			PropertyInfo property = name != null && field == null ? t.GetProperty(name, Members) : null;
			if (field != null)
			{
				LuaScriptMgr.Push(L, field.GetValue(o));
			}
			else if (property != null && property.GetIndexParameters().Length == 0)
			{
				LuaScriptMgr.Push(L, property.GetValue(o));
			}
			else if (name != null && t.GetMember(name, MemberTypes.Method, Members).Length > 0)
			{
				Get(L).PushMethod(k, name);
			}
			else
			{
				PropertyInfo item = name != null ? t.GetProperty("Item", new Type[] { typeof(string) }) : null;
				LuaScriptMgr.Push(L, item != null ? item.GetValue(o, new object[] { name }) : null);
			}
			return 1;
		}

		// the method is called through a closure that keeps its name as a second upvalue
		void PushMethod(Lua k, string name)
		{
			k.RawGetInteger(LuaRegistry.Index, wrapRef);
			k.PushInteger(FunctionId(ReflectMethod, "method"));
			k.PushString(name);
			k.PushCClosure(dispatch, 2);
			k.Call(1, 1);
		}

		// obj:Method(args): the first overload with that many parameters that takes the arguments
		static int ReflectMethod(IntPtr L)
		{
			Lua k = Lua.FromIntPtr(L);
			string name = k.ToString(Lua.UpValueIndex(2), false);
			object o = LuaScriptMgr.GetLuaObject(L, 1);
			if (o == null)
			{
				return LuaDLL.luaL_error(L, "attempt to call method " + name + " on a nil value");
			}
			int count = k.GetTop() - 1;
			foreach (MethodInfo method in o.GetType().GetMethods(Members))
			{
				ParameterInfo[] parameters = method.GetParameters();
				object[] args;
				if (method.Name != name || parameters.Length != count || !ToArgs(L, 2, parameters, out args))
				{
					continue;
				}
				object result = method.Invoke(method.IsStatic ? null : o, args);
				if (method.ReturnType == typeof(void))
				{
					return 0;
				}
				LuaScriptMgr.Push(L, result);
				return 1;
			}
			return LuaDLL.luaL_error(L, "invalid arguments to method: " + o.GetType().Name + "." + name);
		}

		static int ReflectNewIndex(IntPtr L)
		{
			Lua k = Lua.FromIntPtr(L);
			object o = LuaScriptMgr.GetLuaObject(L, 1);
			string name = k.ToString(2, false);
			if (o == null || name == null)
			{
				return LuaDLL.luaL_error(L, "attempt to index a nil value");
			}
			FieldInfo field = o.GetType().GetField(name, Members);
			PropertyInfo property = field == null ? o.GetType().GetProperty(name, Members) : null;
			Type type = field != null ? field.FieldType : property != null && property.CanWrite ? property.PropertyType : null;
			object value;
			if (type == null)
			{
				return LuaDLL.luaL_error(L, "unknown member name " + name);
			}
			if (!ToType(L, 3, type, out value))
			{
				return LuaDLL.luaL_error(L, "bad value for " + name + " (" + type.Name + " expected)");
			}
			if (field != null)
			{
				field.SetValue(o, value);
			}
			else
			{
				property.SetValue(o, value);
			}
			return 0;
		}

		// a delegate handed to Lua is called like a function
		static int ReflectCall(IntPtr L)
		{
			Delegate d = LuaScriptMgr.GetLuaObject(L, 1) as Delegate;
			object[] args;
			if (d == null)
			{
				return LuaDLL.luaL_error(L, "attempt to call a " + Lua.FromIntPtr(L).TypeName(1) + " value");
			}
			ParameterInfo[] parameters = d.Method.GetParameters();
			if (LuaDLL.lua_gettop(L) - 1 != parameters.Length || !ToArgs(L, 2, parameters, out args))
			{
				return LuaDLL.luaL_error(L, "invalid arguments to delegate " + d.GetType().Name);
			}
			object result = d.DynamicInvoke(args);
			if (d.Method.ReturnType == typeof(void))
			{
				return 0;
			}
			LuaScriptMgr.Push(L, result);
			return 1;
		}

		static bool ToArgs(IntPtr L, int first, ParameterInfo[] parameters, out object[] args)
		{
			args = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				if (!ToType(L, first + i, parameters[i].ParameterType, out args[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>The Lua value at index as a value of type t, when it can be one.</summary>
		internal static bool ToType(IntPtr L, int index, Type t, out object value)
		{
			Lua k = Lua.FromIntPtr(L);
			value = null;
			switch (k.Type(index))
			{
				case LuaType.Nil:
				case LuaType.None:
					return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
				case LuaType.Number:
					double n = k.ToNumber(index);
					if (t.IsEnum)
					{
						value = Enum.ToObject(t, (long)n);
						return true;
					}
					if (t == typeof(object))
					{
						value = n;
						return true;
					}
					if ((t.IsPrimitive && t != typeof(bool)) || t == typeof(decimal))
					{
						value = Convert.ChangeType(n, t);
						return true;
					}
					return false;
				case LuaType.String:
					value = k.ToString(index, false);
					return t == typeof(string) || t == typeof(object);
				case LuaType.Boolean:
					value = k.ToBoolean(index);
					return t == typeof(bool) || t == typeof(object);
				case LuaType.Function:
					if (t == typeof(LuaFunction) || t == typeof(object))
					{
						value = Get(L).ToFunction(k, index);
						return true;
					}
					return false;
				case LuaType.Table:
					if (t == typeof(UnityEngine.Vector3))
					{
						value = LuaScriptMgr.GetVector3(L, index);
						return true;
					}
					return false;
				default:
					value = LuaScriptMgr.GetLuaObject(L, index);
					return value != null && t.IsInstanceOfType(value);
			}
		}
	}
}
