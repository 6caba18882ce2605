/*
 * Registers the Physics type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_PhysicsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Physics), null);
		L.EndClass();
	}
}
