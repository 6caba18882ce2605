/*
 * Registers the Time type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_TimeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Time), null);
		L.EndClass();
	}
}
