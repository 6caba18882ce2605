/*
 * Declares AssetBundle to a Lua state under UnityEngine.Object, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_AssetBundleWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AssetBundle), typeof(UnityEngine.Object));
		L.EndClass();
	}
}
