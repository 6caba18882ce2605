/*
 * Registers MeshCollider with the Lua state under base Collider, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MeshColliderWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MeshCollider), typeof(UnityEngine.Collider));
		L.EndClass();
	}
}
