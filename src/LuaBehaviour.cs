/*
 * Keeps the table a Lua chunk returns, run in the state RootManager's LuaManager holds, so
 * RootManager.Awake and LuaBinderHandle must have run first. It also wires Lua functions to UI
 * buttons' onClick and remembers each function per button, so RemoveClick can dispose it.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a Lua script (LuaScriptText, else the file LuaScript) in the Lua manager's state. The chunk returns a
/// table, kept in script; its Awake function, if any, is called as script:Awake(behaviour).
/// </summary>
public class LuaBehaviour : MonoBehaviour
{
    public string LuaScript;
    public TextAsset LuaScriptText;
    public LuaTable script;

    Dictionary<GameObject, LuaFunction> buttons = new Dictionary<GameObject, LuaFunction>();

    public void Awake()
    {
        // With neither source set, script stays null and the Lua state is never touched.
        if (LuaScriptText == null && string.IsNullOrEmpty(LuaScript))
        {
            return;
        }
        LuaState lua = RootManager.m_luaMrg.luaState;
        object[] results = LuaScriptText != null ? lua.DoString(LuaScriptText.text, LuaScriptText.name) : lua.DoFile(LuaScript);
        // A chunk that returns nothing or a non-table leaves script null, so no Awake is called.
        script = results.Length > 0 ? results[0] as LuaTable : null;
        LuaFunction awake = script != null ? script["Awake"] as LuaFunction : null;
        if (awake != null)
        {
            awake.Call(script, this);
        }
    }

    public void AddClick(GameObject go, LuaFunction luafunc)
    {
        buttons[go] = luafunc;
        go.GetComponent<Button>().onClick.AddListener(() => luafunc.Call(go));
    }

    public void RemoveClick(GameObject go)
    {
        LuaFunction luafunc;
        if (buttons.TryGetValue(go, out luafunc))
        {
            luafunc.Dispose();
            buttons.Remove(go);
        }
        // This drops every listener on the button, including any not added through AddClick.
        go.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void ClearClick()
    {
        // It walks a copy of the keys because RemoveClick removes from buttons. Buttons that
        // compare equal to null are skipped, and the Clear below still drops them.
        foreach (GameObject go in new List<GameObject>(buttons.Keys))
        {
            if (go != null)
            {
                RemoveClick(go);
            }
        }
        buttons.Clear();
    }
}
