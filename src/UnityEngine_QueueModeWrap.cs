/*
 * Registers the QueueMode type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_QueueModeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.QueueMode), null);
		L.EndClass();
	}
}
