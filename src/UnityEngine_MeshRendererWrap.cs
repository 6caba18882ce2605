/*
 * Registers MeshRenderer with the Lua state under base Renderer, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MeshRendererWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MeshRenderer), typeof(UnityEngine.Renderer));
		L.EndClass();
	}
}
