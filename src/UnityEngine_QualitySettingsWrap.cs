/*
 * Registers QualitySettings with the Lua state under base UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_QualitySettingsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.QualitySettings), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
