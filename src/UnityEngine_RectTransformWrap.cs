/*
 * Registers RectTransform with the Lua state under base Transform, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RectTransformWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.RectTransform), typeof(UnityEngine.Transform));
		L.EndClass();
	}
}
