/*
 * Registers Rigidbody2D with the Lua state under base Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Rigidbody2DWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Rigidbody2D), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
