/*
 * Registers UI.Dropdown with the Lua state under base UI.Selectable, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_UI_DropdownWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.Dropdown), typeof(UnityEngine.UI.Selectable));
		L.EndClass();
	}
}
