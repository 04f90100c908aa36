/*
 * Holds the delegate type TestLuaDelegate.VoidDelegate that DelegateFactory builds for Lua
 * (DelegateFactory.TestLuaDelegate_VoidDelegate): a handler taking the GameObject it is about.
 */
using UnityEngine;

public class TestLuaDelegate
{
	public delegate void VoidDelegate(GameObject go);
}
