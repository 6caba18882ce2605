/*
 * Declares Color32 to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Color32Wrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Color32), null);
		L.EndClass();
	}
}
