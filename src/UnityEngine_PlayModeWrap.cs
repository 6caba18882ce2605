/*
 * Registers the PlayMode type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_PlayModeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.PlayMode), null);
		L.EndClass();
	}
}
