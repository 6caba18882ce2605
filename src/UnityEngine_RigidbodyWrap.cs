/*
 * Registers Rigidbody with the Lua state under base Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RigidbodyWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Rigidbody), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
