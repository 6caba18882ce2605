/*
 * Declares BoxCollider to a Lua state under Collider, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_BoxColliderWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.BoxCollider), typeof(UnityEngine.Collider));
		L.EndClass();
	}
}
