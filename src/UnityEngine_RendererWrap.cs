/*
 * Registers Renderer with the Lua state under base Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RendererWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Renderer), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
