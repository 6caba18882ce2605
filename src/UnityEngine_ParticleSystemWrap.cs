/*
 * Registers ParticleSystem with the Lua state under base Component, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_ParticleSystemWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.ParticleSystem), typeof(UnityEngine.Component));
		L.EndClass();
	}
}
