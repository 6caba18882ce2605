/*
 * Registers SkinnedMeshRenderer with the Lua state under base Renderer, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_SkinnedMeshRendererWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.SkinnedMeshRenderer), typeof(UnityEngine.Renderer));
		L.EndClass();
	}
}
