/*
 * Registers MeshFilter with the Lua state under base Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MeshFilterWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MeshFilter), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
