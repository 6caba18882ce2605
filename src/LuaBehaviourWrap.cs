/*
 * Exposes LuaBehaviour to Lua through ToLua: Register declares the class as a MonoBehaviour
 * subtype and binds each static callback below to a Lua method, metamethod or property name. Every
 * callback reads its arguments from the Lua stack, with the receiver at index 1. It then calls the
 * matching C# member, pushes any result and returns how many values it left for Lua. Exceptions
 * are caught and passed to toluaL_exception so they surface as Lua errors instead of leaving the
 * callback.
 */
using System;
using UnityEngine;
public class LuaBehaviourWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Every registration between BeginClass and EndClass belongs to this class, so EndClass
		// has to close the list.
		L.BeginClass(typeof(LuaBehaviour), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Awake", Awake);
		L.RegFunction("AddClick", AddClick);
		L.RegFunction("RemoveClick", RemoveClick);
		L.RegFunction("ClearClick", ClearClick);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("LuaScript", get_LuaScript, set_LuaScript);
		L.RegVar("LuaScriptText", get_LuaScriptText, set_LuaScriptText);
		// Passing null as the setter leaves script readable but not assignable from Lua.
		L.RegVar("script", get_script, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Awake(System.IntPtr L)
	{
		try
		{
			// The count includes the receiver, because a Lua call such as obj:Awake() passes obj
			// as argument 1.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaBehaviour obj = (LuaBehaviour)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaBehaviour));
			obj.Awake();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddClick(System.IntPtr L)
	{
		try
		{
			// Three arguments: the receiver, the GameObject at index 2 and the Lua function at
			// index 3.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			LuaBehaviour obj = (LuaBehaviour)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaBehaviour));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			// Index 3 is taken as a LuaFunction reference and handed to AddClick together with the
			// GameObject from index 2.
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			obj.AddClick(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveClick(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaBehaviour obj = (LuaBehaviour)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaBehaviour));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.RemoveClick(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ClearClick(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaBehaviour obj = (LuaBehaviour)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaBehaviour));
			obj.ClearClick();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This is UnityEngine.Object's == operator, so equality follows Unity's comparison
			// rules rather than plain identity of the two userdata.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// Returning 1 tells Lua that the boolean just pushed is the single result.
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaScript(System.IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil receiver from other failures.
		// With nil at index 1, obj is null, reading obj.LuaScript throws, and the error reads
		// "attempt to index LuaScript on a nil value". Any other failure, such as a receiver that
		// fails the LuaBehaviour cast, keeps e.Message.
		object o = null;

		try
		{
			// Property accessors skip the argument-count check and read only the indices they use.
			o = LuaInterface.ToLua.ToObject(L, 1);
			LuaBehaviour obj = (LuaBehaviour)o;
			string ret = obj.LuaScript;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index LuaScript on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaScriptText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LuaBehaviour obj = (LuaBehaviour)o;
			UnityEngine.TextAsset ret = obj.LuaScriptText;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index LuaScriptText on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_script(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LuaBehaviour obj = (LuaBehaviour)o;
			LuaInterface.LuaTable ret = obj.script;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index script on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_LuaScript(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LuaBehaviour obj = (LuaBehaviour)o;
			// The new value sits at index 2, after the receiver, and is checked as a string before
			// the property is assigned.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.LuaScript = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index LuaScript on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_LuaScriptText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LuaBehaviour obj = (LuaBehaviour)o;
			// The value is checked as a TextAsset before assignment, so a wrongly typed value
			// never reaches the property.
			UnityEngine.TextAsset arg0 = (UnityEngine.TextAsset)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.TextAsset));
			obj.LuaScriptText = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index LuaScriptText on a nil value" : e.Message);
		}
	}
}
