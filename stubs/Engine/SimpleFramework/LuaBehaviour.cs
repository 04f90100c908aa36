// Stand-in for SimpleFramework's LuaBehaviour: the component that hands an object's life to Lua.
// It calls the functions of the global Lua table named like its object (<name>.Awake(gameObject),
// <name>.Start(), <name>.OnClick(), <name>.OnDestroy()) when the Lua side has them. When the
// Lua side has no such table (no script for it), it only logs that once and does nothing else.
using UnityEngine;

namespace SimpleFramework
{
	public class LuaBehaviour : MonoBehaviour
	{
		protected void Awake()
		{
			LuaScriptMgr luaManager = LuaScriptMgr.Instance;
			if (luaManager == null || luaManager.lua[name] == null)
			{
				Debug.Log("LuaBehaviour: no Lua script for " + name);
			}
			CallMethod("Awake", gameObject);
		}

		protected void Start()
		{
			CallMethod("Start");
		}

		protected void OnClick()
		{
			CallMethod("OnClick");
		}

		protected void OnDestroy()
		{
			CallMethod("OnDestroy");
		}

		protected object[] CallMethod(string func, params object[] args)
		{
			return Util.CallMethod(name, func, args);
		}
	}
}
