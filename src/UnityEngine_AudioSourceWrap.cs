/*
 * Declares AudioSource to a Lua state under Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AudioSourceWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AudioSource), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
