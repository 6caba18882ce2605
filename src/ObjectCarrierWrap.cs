/*
 * Declares ObjectCarrier to a Lua state under MonoBehaviour, adding no members.
 */
using System;
using UnityEngine;
public class ObjectCarrierWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ObjectCarrier), typeof(UnityEngine.MonoBehaviour));
		L.EndClass();
	}
}
