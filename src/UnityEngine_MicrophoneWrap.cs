/*
 * Registers the Microphone type with the Lua state, with no base and no members.
 */
using System;
using UnityEngine;
public class UnityEngine_MicrophoneWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Microphone), null);
		L.EndClass();
	}
}
