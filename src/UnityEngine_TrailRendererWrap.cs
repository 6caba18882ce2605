/*
 * Registers TrailRenderer with the Lua state under base Renderer, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_TrailRendererWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.TrailRenderer), typeof(UnityEngine.Renderer));
		L.EndClass();
	}
}
