/*
 * Registers Transform with the Lua state under base Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_TransformWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Transform), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
