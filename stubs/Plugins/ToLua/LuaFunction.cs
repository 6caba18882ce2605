// Stand-in for the ToLua runtime (LuaInterface.LuaFunction): a Lua function held by C#; Call passes C# values
// and returns the function's results as C# values.
using System;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public class LuaFunction
    {
        readonly LuaState state;
        internal readonly DynValue function;

        internal LuaFunction(LuaState state, DynValue function)
        {
            this.state = state;
            this.function = function;
        }

        public object[] Call(params object[] args)
        {
            DynValue[] luaArgs = Array.ConvertAll(args ?? new object[0], state.ToLuaValue);
            return state.Run(() => state.script.Call(function, luaArgs));
        }

        // The first result, converted to R (nil is default(R); for bool, any value but nil and false is true).
        public R Invoke<R>(params object[] args)
        {
            object[] results = Call(args);
            return (R)LuaState.ChangeType(results.Length > 0 ? results[0] : null, typeof(R));
        }

        public void Dispose()
        {
        }
    }
}
