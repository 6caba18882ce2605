/*
 * Declares ResUtils to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class ResUtilsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ResUtils), null);
		L.EndClass();
	}
}
