/*
 * Registers the WrapMode type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_WrapModeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.WrapMode), null);
		L.EndClass();
	}
}
