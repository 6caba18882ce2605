/*
 * Declares AudioClip to a Lua state under UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AudioClipWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AudioClip), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
