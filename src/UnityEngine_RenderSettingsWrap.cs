/*
 * Registers RenderSettings with the Lua state under base UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RenderSettingsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.RenderSettings), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
