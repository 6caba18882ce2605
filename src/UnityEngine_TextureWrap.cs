/*
 * Registers Texture with the Lua state under base UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_TextureWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Texture), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
