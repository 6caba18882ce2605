/*
 * Registers Skybox with the Lua state under base Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_SkyboxWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Skybox), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
