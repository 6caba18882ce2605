/*
 * Registers the Rect type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RectWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Rect), null);
		L.EndClass();
	}
}
