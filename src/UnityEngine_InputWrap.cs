/*
 * Declares Input to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_InputWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Input), null);
		L.EndClass();
	}
}
