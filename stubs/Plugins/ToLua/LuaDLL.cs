// Stand-in for the ToLua runtime (LuaInterface.LuaDLL): the Lua API calls the bindings make, on the call in
// progress that L stands for.
using System;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return LuaFrame.Get(L).stack.Count;
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            LuaFrame.Get(L).stack.Add(DynValue.NewBoolean(value));
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            LuaFrame.Get(L).stack.Add(str == null ? DynValue.Nil : DynValue.NewString(str));
        }

        // Raises a Lua error (it never returns, as lua_error does not).
        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            throw new ScriptRuntimeException(msg ?? e.Message);
        }
    }
}
