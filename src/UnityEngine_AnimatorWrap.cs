/*
 * Declares Animator to a Lua state under Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimatorWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Animator), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
