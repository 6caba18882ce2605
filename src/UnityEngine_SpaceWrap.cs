/*
 * Registers the Space type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_SpaceWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Space), null);
		L.EndClass();
	}
}
