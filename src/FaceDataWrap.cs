/*
 * Declares FaceData to a Lua state under System.Object, adding no members.
 */
using System;
using UnityEngine;
public class FaceDataWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(FaceData), typeof(System.Object));
		L.EndClass();
	}
}
