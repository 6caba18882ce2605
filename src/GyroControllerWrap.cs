/*
 * Declares GyroController to a Lua state under MonoBehaviour, adding no members.
 */
using System;
using UnityEngine;
public class GyroControllerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(GyroController), typeof(UnityEngine.MonoBehaviour));
		L.EndClass();
	}
}
