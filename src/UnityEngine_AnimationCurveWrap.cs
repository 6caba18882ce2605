/*
 * Declares AnimationCurve to a Lua state under System.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimationCurveWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimationCurve), typeof(System.Object));
		L.EndClass();
	}
}
