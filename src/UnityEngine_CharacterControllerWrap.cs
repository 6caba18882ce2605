/*
 * Declares CharacterController to a Lua state under Collider, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_CharacterControllerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.CharacterController), typeof(UnityEngine.Collider));
		L.EndClass();
	}
}
