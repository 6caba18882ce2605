/*
 * Declares Animation to a Lua state under Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimationWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Animation), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
