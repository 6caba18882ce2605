// Stand-in for the ToLua runtime (LuaInterface.Lua_Debug): the debug record a LuaHook receives; nothing reads
// its fields here.
namespace LuaInterface
{
    public struct Lua_Debug
    {
    }
}
