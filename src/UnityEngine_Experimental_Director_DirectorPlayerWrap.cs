/*
 * Declares Experimental.Director.DirectorPlayer to a Lua state under Behaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_Experimental_Director_DirectorPlayerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Experimental.Director.DirectorPlayer), typeof(UnityEngine.Behaviour));
		L.EndClass();
	}
}
