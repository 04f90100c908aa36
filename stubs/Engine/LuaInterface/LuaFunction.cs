// Stand-in for ulua's LuaFunction: a Lua function kept in the registry of a LuaState (KeraLua),
// called from C#. Calls are protected (errors come back as LuaScriptException) and run on the
// main state. After Release, or once the state is closed, Call does nothing and returns null.
using System;
using KeraLua;

namespace LuaInterface
{
	public class LuaFunction : IDisposable
	{
		int reference;
		readonly LuaState state;

		public LuaFunction(int reference, LuaState state)
		{
			this.reference = reference;
			this.state = state;
		}

		bool Alive
		{
			get { return reference != 0 && !state.IsClosed; }
		}

		/// <summary>Calls the function with args and returns its results (numbers as double).</summary>
		public object[] Call(params object[] args)
		{
			if (!Alive)
			{
				return null;
			}
			int top = BeginPCall();
			int count = args != null ? args.Length : 0;
			for (int i = 0; i < count; i++)
			{
				LuaScriptMgr.Push(state.L, args[i]);
			}
			PCall(top, count);
			object[] results = state.PopValues(state.lua, top);
			EndPCall(top);
			return results;
		}

		/// <summary>Pushes the error handler and the function; the arguments go on next. Returns the mark for PCall/EndPCall.</summary>
		public int BeginPCall()
		{
			Lua k = state.lua;
			k.RawGetInteger(LuaRegistry.Index, state.TracebackRef);
			int top = k.GetTop();
			if (Alive)
			{
				k.RawGetInteger(LuaRegistry.Index, reference);
			}
			else
			{
				k.PushNil();
			}
			return top;
		}

		/// <summary>Calls the function with the args pushed since BeginPCall; a Lua error throws LuaScriptException.</summary>
		public bool PCall(int oldTop, int args)
		{
			Lua k = state.lua;
			if (k.PCall(args, -1, oldTop) != LuaStatus.OK)
			{
				string error = k.ToString(-1, false);
				k.SetTop(oldTop - 1);
				throw new LuaScriptException(error);
			}
			return true;
		}

		/// <summary>Drops the results and the error handler.</summary>
		public void EndPCall(int oldTop)
		{
			state.lua.SetTop(oldTop - 1);
		}

		/// <summary>Pushes the function itself (nil once released) on the stack of k.</summary>
		internal void PushTo(Lua k)
		{
			if (Alive)
			{
				k.RawGetInteger(LuaRegistry.Index, reference);
			}
			else
			{
				k.PushNil();
			}
		}

		public void Release()
		{
			if (Alive)
			{
				state.lua.Unref(LuaRegistry.Index, reference);
			}
			reference = 0;
		}

		public void Dispose()
		{
			Release();
		}
	}
}
