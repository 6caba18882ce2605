// Stand-in for the ToLua runtime (LuaInterface.LuaTable): a Lua table held by C#, its fields read and written
// as C# values.
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public class LuaTable
    {
        readonly LuaState state;
        internal readonly DynValue table;

        internal LuaTable(LuaState state, DynValue table)
        {
            this.state = state;
            this.table = table;
        }

        public object this[string key]
        {
            get { return state.ToObject(table.Table.Get(key)); }
        }
    }
}
