// Stand-in for the ToLua runtime (LuaInterface.ToLua): reading, checking and pushing the values of the call in
// progress that L stands for. A failed check raises a Lua error in the calling chunk.
using System;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public static class ToLua
    {
        public static void CheckArgsCount(IntPtr L, int count)
        {
            LuaFrame f = LuaFrame.Get(L);
            if (f.stack.Count != count) throw new LuaException(string.Format("'{0}' takes {1} arguments, got {2}", f.name, count, f.stack.Count));
        }

        public static object ToObject(IntPtr L, int stackPos)
        {
            LuaFrame f = LuaFrame.Get(L);
            return f.state.ToObject(f.Arg(stackPos));
        }

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            object o = ToObject(L, stackPos);
            if (!type.IsInstanceOfType(o)) throw ArgError(L, stackPos, type.Name);
            return o;
        }

        // nil, or a destroyed engine object, reads as null.
        public static object CheckUnityObject(IntPtr L, int stackPos, Type type)
        {
            object o = ToObject(L, stackPos);
            if (o != null && !type.IsInstanceOfType(o)) throw ArgError(L, stackPos, type.Name);
            return (UnityEngine.Object)o ? o : null;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            LuaFunction f = ToObject(L, stackPos) as LuaFunction;
            if (f == null) throw ArgError(L, stackPos, "function");
            return f;
        }

        public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
        {
            LuaTable t = ToObject(L, stackPos) as LuaTable;
            if (t == null) throw ArgError(L, stackPos, "table");
            return t;
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            DynValue v = LuaFrame.Get(L).Arg(stackPos);
            if (v.IsNil()) return null;
            if (v.Type != DataType.String && v.Type != DataType.Number) throw ArgError(L, stackPos, "string");
            return v.CastToString();
        }

        public static void Push(IntPtr L, object o)
        {
            LuaFrame f = LuaFrame.Get(L);
            f.stack.Add(f.state.ToLuaValue(o));
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Convert.ToString(ToObject(L, 1)));
            return 1;
        }

        static LuaException ArgError(IntPtr L, int stackPos, string expected)
        {
            LuaFrame f = LuaFrame.Get(L);
            DynValue v = f.Arg(stackPos);
            string got = v.Type == DataType.UserData ? v.UserData.Object.GetType().Name : v.Type.ToLuaTypeString();
            return new LuaException(string.Format("bad argument #{0} to '{1}' ({2} expected, got {3})", stackPos, f.name, expected, got));
        }
    }
}
