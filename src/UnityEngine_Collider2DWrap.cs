/*
 * Declares Collider2D to a Lua state under Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Collider2DWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Collider2D), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
