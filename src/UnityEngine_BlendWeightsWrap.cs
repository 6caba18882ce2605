/*
 * Declares BlendWeights to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_BlendWeightsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.BlendWeights), null);
		L.EndClass();
	}
}
