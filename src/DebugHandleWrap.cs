/*
 * Declares DebugHandle to a Lua state under System.Object, adding no members.
 */
using System;
using UnityEngine;
public class DebugHandleWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(DebugHandle), typeof(System.Object));
		L.EndClass();
	}
}
