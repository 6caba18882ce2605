/*
 * Declares Collider to a Lua state under Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_ColliderWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Collider), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
