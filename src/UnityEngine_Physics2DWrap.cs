/*
 * Registers the Physics2D type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Physics2DWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Physics2D), null);
		L.EndClass();
	}
}
