/*
 * Declares AnimationState to a Lua state under TrackedReference, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimationStateWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimationState), typeof(UnityEngine.TrackedReference));
		L.EndClass();
	}
}
