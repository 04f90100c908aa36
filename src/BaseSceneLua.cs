/*
 * A module scene whose screen is driven by a Lua script named after its object: CallMethod calls
 * that script's function (<object name>.<function>) through the framework's Lua manager.
 */
using LuaInterface;
using SimpleFramework;

public class BaseSceneLua : BaseScene
{
    protected object[] CallMethod(string func, params object[] args)
    {
        LuaScriptMgr luaMgr = AppFacade.Instance.GetManager<LuaScriptMgr>("LuaScriptMgr");
        if (luaMgr == null)
        {
            return null;
        }
        return luaMgr.CallLuaFunction(gameObject.name + "." + func, args);
    }
}
