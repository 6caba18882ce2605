/*
 * Registers the SleepTimeout type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_SleepTimeoutWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.SleepTimeout), null);
		L.EndClass();
	}
}
