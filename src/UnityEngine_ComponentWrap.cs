/*
 * Declares Component to a Lua state under UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_ComponentWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Component), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
