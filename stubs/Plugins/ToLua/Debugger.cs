// Stand-in for the ToLua runtime (LuaInterface.Debugger): the runtime's logger, registered for Lua by
// LuaBinder; nothing calls a member of it.
namespace LuaInterface
{
    public static class Debugger
    {
    }
}
