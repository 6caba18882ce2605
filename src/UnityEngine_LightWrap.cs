/*
 * Registers Light with the Lua state under base Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_LightWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Light), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
