/*
 * Registers TrackedReference with the Lua state under base System.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_TrackedReferenceWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.TrackedReference), typeof(System.Object));
		L.EndClass();
	}
}
