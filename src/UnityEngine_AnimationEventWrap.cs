/*
 * Declares AnimationEvent to a Lua state under System.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimationEventWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimationEvent), typeof(System.Object));
		L.EndClass();
	}
}
