/*
 * Registers LineRenderer with the Lua state under base Renderer, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_LineRendererWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.LineRenderer), typeof(UnityEngine.Renderer));
		L.EndClass();
	}
}
