/*
 * Declares FaceDetector to a Lua state with no base and no members.
 */
using System;
using UnityEngine;
public class FaceDetectorWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(FaceDetector), null);
		L.EndClass();
	}
}
