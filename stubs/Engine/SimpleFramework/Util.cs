// Stand-in for SimpleFramework's Util: the framework's data folder (the streaming assets folder,
// since nothing is extracted), the path of a Lua script in its "lua" folder, prefabs from
// Resources/Prefabs and calls of global Lua functions.
using UnityEngine;

namespace SimpleFramework
{
	public static class Util
	{
		public static string DataPath
		{
			get { return Application.streamingAssetsPath + "/"; }
		}

		/// <summary>The file of a Lua script: "GameFKBY/SocketMessage" (or "GameFKBY.SocketMessage") -> DataPath/lua/GameFKBY/SocketMessage.lua.</summary>
		public static string LuaPath(string name)
		{
			if (name.ToLower().EndsWith(".lua"))
			{
				name = name.Substring(0, name.Length - 4);
			}
			return DataPath + "lua/" + name.Replace('.', '/') + ".lua";
		}

		public static GameObject LoadPrefab(string name)
		{
			return Resources.Load("Prefabs/" + name, typeof(GameObject)) as GameObject;
		}

		/// <summary>Calls the Lua function module.func; null when the Lua side has none.</summary>
		public static object[] CallMethod(string module, string func, params object[] args)
		{
			LuaScriptMgr luaManager = LuaScriptMgr.Instance;
			if (luaManager == null)
			{
				return null;
			}
			return luaManager.CallLuaFunction(module + "." + func, args);
		}
	}
}
