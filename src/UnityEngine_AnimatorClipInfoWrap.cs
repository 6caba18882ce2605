/*
 * Declares AnimatorClipInfo to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimatorClipInfoWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimatorClipInfo), null);
		L.EndClass();
	}
}
