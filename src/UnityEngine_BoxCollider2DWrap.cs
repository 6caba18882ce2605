/*
 * Declares BoxCollider2D to a Lua state under Collider2D, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_BoxCollider2DWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.BoxCollider2D), typeof(UnityEngine.Collider2D));
		L.EndClass();
	}
}
