/*
 * Registers the Matrix4x4 type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Matrix4x4Wrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Matrix4x4), null);
		L.EndClass();
	}
}
