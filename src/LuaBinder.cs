/*
 * Registers every Lua wrap of the game on a Lua state, so scripts reach Global, BYWebServer,
 * FishPathManager, Game_Fish and the others under their names. LuaScriptMgr calls Bind once
 * when it makes its state.
 */
using System;

public static class LuaBinder
{
	public static void Bind(IntPtr L)
	{
		AudioHelperWrap.Register(L);
		BYResourceManagerWrap.Register(L);
		BYWebServerWrap.Register(L);
		DelegateFactoryWrap.Register(L);
		FKBYConnectDefineWrap.Register(L);
		FishPathManagerWrap.Register(L);
		GameConfigWrap.Register(L);
		Game_FishWrap.Register(L);
		GlobalWrap.Register(L);
		Global_PlatformTypeWrap.Register(L);
		PoolDefineWrap.Register(L);
		UIHelperWrap.Register(L);
	}
}
