/*
 * Declares GameObject to a Lua state under UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_GameObjectWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.GameObject), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
