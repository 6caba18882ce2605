/*
 * Registers UI.Graphic with the Lua state under base UIBehaviour, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_UI_GraphicWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.Graphic), typeof(UnityEngine.EventSystems.UIBehaviour));
		L.EndClass();
	}
}
