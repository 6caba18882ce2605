/*
 * Declares AnimatorStateInfo to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AnimatorStateInfoWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimatorStateInfo), null);
		L.EndClass();
	}
}
