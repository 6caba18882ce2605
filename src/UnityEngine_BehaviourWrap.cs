/*
 * Declares Behaviour to a Lua state under Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_BehaviourWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Behaviour), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
