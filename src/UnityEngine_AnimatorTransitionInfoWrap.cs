/*
 * Declares AnimatorTransitionInfo to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimatorTransitionInfoWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimatorTransitionInfo), null);
		L.EndClass();
	}
}
