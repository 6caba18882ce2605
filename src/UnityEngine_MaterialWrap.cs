/*
 * Registers Material with the Lua state under base UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MaterialWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Material), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
