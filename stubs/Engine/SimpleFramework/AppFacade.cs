// Stand-in for SimpleFramework's AppFacade (global namespace, as in the framework): the registry of
// the framework's managers by name. StartUp makes them on the framework's GameManager object: the
// Lua script manager (LuaScriptMgr), the ResourceManager and the GameManager. A PlayerLoop.Reset
// forgets them (closing the Lua state) and clears GameManager's flags, so the next run starts clean.
using System.Collections.Generic;
using UnityEngine;
using SimpleFramework.Manager;

public class AppFacade
{
	static AppFacade instance;
	readonly Dictionary<string, object> managers = new Dictionary<string, object>();
	GameObject appGameManager;

	public static AppFacade Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AppFacade();
				PlayerLoop.Resetting += Reset;
			}
			return instance;
		}
	}

	static void Reset()
	{
		LuaScriptMgr luaManager = instance.GetManager<LuaScriptMgr>("LuaScriptMgr");
		if (luaManager != null)
		{
			luaManager.Destroy();
		}
		instance.managers.Clear();
		GameManager._IsExtractCompleted = false;
		GameManager._IsUpdateCompleted = false;
	}

	/// <summary>Makes the managers on gameManager (the framework's start-up command).</summary>
	public void StartUp(GameObject gameManager)
	{
		appGameManager = gameManager;
		LuaScriptMgr old = GetManager<LuaScriptMgr>("LuaScriptMgr");
		if (old != null)
		{
			old.Destroy();
		}
		AddManager("LuaScriptMgr", new LuaScriptMgr());
		AddManager<ResourceManager>("ResourceManager");
		AddManager<GameManager>("GameManager");
	}

	public void AddManager(string typeName, object obj)
	{
		managers[typeName] = obj;
	}

	/// <summary>Adds a manager component of type T to the framework's GameManager object.</summary>
	public T AddManager<T>(string typeName) where T : Component
	{
		T manager = appGameManager.AddComponent<T>();
		managers[typeName] = manager;
		return manager;
	}

	/// <summary>The manager registered under typeName, or null.</summary>
	public T GetManager<T>(string typeName) where T : class
	{
		object manager;
		managers.TryGetValue(typeName, out manager);
		return manager as T;
	}
}
