// Stand-in for the ToLua runtime (LuaInterface.MonoPInvokeCallbackAttribute): marks a method that native Lua
// calls back; nothing reads it here.
using System;

namespace LuaInterface
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
