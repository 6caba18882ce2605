/*
 * Registers MonoBehaviour with the Lua state under base Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MonoBehaviourWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MonoBehaviour), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
