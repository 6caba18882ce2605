// Stand-in for the ToLua runtime (LuaInterface.LuaException): a Lua error seen from C#.
using System;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string msg, Exception inner = null) : base(msg, inner)
        {
        }
    }
}
