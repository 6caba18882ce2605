/*
 * Declares CameraClearFlags to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_CameraClearFlagsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.CameraClearFlags), null);
		L.EndClass();
	}
}
