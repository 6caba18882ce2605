/*
 * Registers the Screen type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_ScreenWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Screen), null);
		L.EndClass();
	}
}
