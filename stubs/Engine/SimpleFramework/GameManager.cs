// Stand-in for SimpleFramework's GameManager: checks the packed resources, then starts the Lua
// side. Scripts and bundles are read where they lie (Util.DataPath is the streaming assets folder)
// and there is no update server, so there is nothing to extract and nothing to update: both flags
// are set at once, which lets Startup and BYInit go on. Then the Lua script manager starts and, when
// the Lua folder has the framework's entry script Logic/Game, it runs it and calls Game.OnInitOK().
using UnityEngine;

namespace SimpleFramework.Manager
{
	public class GameManager : MonoBehaviour
	{
		public static bool _IsExtractCompleted;
		public static bool _IsUpdateCompleted;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			CheckExtractResource();
		}

		void CheckExtractResource()
		{
			// nothing packed to copy to the data folder
			_IsExtractCompleted = true;
			OnUpdateResource();
		}

		void OnUpdateResource()
		{
			// update mode is off: no file list to fetch
			_IsUpdateCompleted = true;
			OnResourceInited();
		}

		void OnResourceInited()
		{
			LuaScriptMgr luaManager = AppFacade.Instance.GetManager<LuaScriptMgr>("LuaScriptMgr");
			luaManager.Start();
			if (System.IO.File.Exists(Util.LuaPath("Logic/Game")))
			{
				luaManager.DoFile("Logic/Game");
				Util.CallMethod("Game", "OnInitOK");
			}
		}
	}
}
