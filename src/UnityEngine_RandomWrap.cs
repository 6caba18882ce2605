/*
 * Registers UnityEngine.Random with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RandomWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Random), null);
		L.EndClass();
	}
}
