/*
 * Reads Lua source from an assigned text asset when the component starts, builds a bound Lua state
 * that searches the persistent data Lua folder, attaches a looper holding that state, runs the
 * source and calls its global excute function with this GameObject; OnDestroy disposes the state.
 */
using System;
using LuaInterface;
using UnityEngine;

public class StartLuaScript : MonoBehaviour
{
    private LuaLooper looper = null;
    private LuaState _luaState = null;
    private LuaFunction _func = null;
    private LuaLooper _luaLooper = null;
    public TextAsset startluatxt;
 
    public String luascript = string.Empty;
      
	// Use this for initialization
	void Start ()
    {

        string luaText = string.Empty;
        // An unassigned asset throws here; the exception is swallowed so luaText stays empty and
        // the length check below stops startup.
        try
        {
            luaText = startluatxt.text;
        }
        catch (System.Exception exLua)
        {
        }

        if (luaText.Length == 0)
        {
            Debug.Log("Warning:  Startluatxt is empty!");
            return;
        }
        try
        {
            //Init LuaState
            _luaState = new LuaState();
            LuaBinder.Bind(_luaState);
            String strLuaPath = Application.persistentDataPath + "/Lua";
            //加入包含Lua脚本的搜索路径
            _luaState.AddSearchPath(strLuaPath);

            _luaState.Start();
            _luaLooper = gameObject.AddComponent<LuaLooper>();
            _luaLooper.luaState = _luaState;


            //Call Lua Script
            _luaState.DoString(luaText, "LuaState.cs");
            _func = _luaState.GetFunction("excute", true);
            _func.Call(gameObject);
            _func.Dispose();

        }
        catch (System.Exception ex)
        {
            // A failure after the state was created leaves _luaState set, so OnDestroy still
            // disposes it.
            Debug.Log("The luafiles is not ready! " + ex.Message);
        }
               
	}

    void OnDestroy()
    {
        if (_luaState != null)
        { 
            //Release Lua State
            _luaState.Dispose(); 
        }
        Debug.Log("---------EndPCall---------");
    }
}
