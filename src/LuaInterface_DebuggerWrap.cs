/*
 * Declares LuaInterface.Debugger to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class LuaInterface_DebuggerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LuaInterface.Debugger), null);
		L.EndClass();
	}
}
