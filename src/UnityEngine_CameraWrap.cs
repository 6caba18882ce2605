/*
 * Declares Camera to a Lua state under Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_CameraWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Camera), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
