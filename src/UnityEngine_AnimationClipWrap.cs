/*
 * Declares AnimationClip to a Lua state under UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimationClipWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimationClip), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
