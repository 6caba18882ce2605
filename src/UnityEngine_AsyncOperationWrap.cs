/*
 * Declares AsyncOperation to a Lua state under YieldInstruction, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AsyncOperationWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AsyncOperation), typeof(UnityEngine.YieldInstruction));
		L.EndClass();
	}
}
