/*
 * Registers WWW with the Lua state under base CustomYieldInstruction, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_WWWWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.WWW), typeof(UnityEngine.CustomYieldInstruction));
		L.EndClass();
	}
}
