/*
 * Registers UI.Image with the Lua state under base UI.MaskableGraphic, adding no members.
 */
using System;
using UnityEngine;
public class UnityEngine_UI_ImageWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.MaskableGraphic));
		L.EndClass();
	}
}
