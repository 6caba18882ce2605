/*
 * Registers the LightType type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_LightTypeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.LightType), null);
		L.EndClass();
	}
}
