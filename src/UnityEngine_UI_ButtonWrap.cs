/*
 * Registers UI.Button with the Lua state under base UI.Selectable, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_UI_ButtonWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Selectable));
		L.EndClass();
	}
}
