/*
 * Declares Application to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_ApplicationWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Application), null);
		L.EndClass();
	}
}
