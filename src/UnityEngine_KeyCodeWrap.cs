/*
 * Registers the KeyCode type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_KeyCodeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.KeyCode), null);
		L.EndClass();
	}
}
