/*
 * Shared Lua interop declarations: flag constants, hook and C-function delegates over a raw state
 * pointer, and thread status codes.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 1;
        public const int USE_INT64 = 2;
    }

    public delegate void LuaHook(System.IntPtr L,ref Lua_Debug ar);

    public delegate int LuaCSFunction(System.IntPtr luaState);

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        /// <summary>
        /// LUA_YIELD is fixed at 1, so these follow as 2 through 5.
        /// </summary>
        LUA_ERRRUN,
        LUA_ERRSYNTAX,
        LUA_ERRMEM,
        LUA_ERRERR
    }
}
