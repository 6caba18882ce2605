/*
 * Registers UI.Selectable with the Lua state under base UIBehaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_UI_SelectableWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.Selectable), typeof(UnityEngine.EventSystems.UIBehaviour));
		L.EndClass();
	}
}
