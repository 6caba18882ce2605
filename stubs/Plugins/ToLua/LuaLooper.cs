// Stand-in for the ToLua runtime (LuaLooper): the component that holds the Lua state it serves.
using LuaInterface;
using UnityEngine;

public class LuaLooper : MonoBehaviour
{
    public LuaState luaState = null;
}
