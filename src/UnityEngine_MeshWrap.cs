/*
 * Registers Mesh with the Lua state under base UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MeshWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Mesh), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
