/*
 * Declares AnimationBlendMode to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimationBlendModeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimationBlendMode), null);
		L.EndClass();
	}
}
