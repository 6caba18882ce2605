/*
 * Registers RenderTexture with the Lua state under base Texture, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_RenderTextureWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.RenderTexture), typeof(UnityEngine.Texture));
		L.EndClass();
	}
}
