/*
 * Registers Texture2D with the Lua state under base Texture, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Texture2DWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Texture2D), typeof(UnityEngine.Texture));
		L.EndClass();
	}
}
