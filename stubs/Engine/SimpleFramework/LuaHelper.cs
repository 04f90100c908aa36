// Stand-in for SimpleFramework's LuaHelper: reaches the framework's managers (null until the
// framework has been started by GlobalGenerator).
using SimpleFramework.Manager;

namespace SimpleFramework
{
	public static class LuaHelper
	{
		public static ResourceManager GetResManager()
		{
			return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager");
		}
	}
}
