/*
 * Declares ARFaceObjectsManager to a Lua state under MonoBehaviour, adding no members.
 */
using System;
using UnityEngine;
public class ARFaceObjectsManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ARFaceObjectsManager), typeof(UnityEngine.MonoBehaviour));
		L.EndClass();
	}
}
