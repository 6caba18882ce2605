/*
 * Names an event operation within LuaInterface: none, Add or Sub.
 */
namespace LuaInterface
{
    public enum EventOp
    {
        None,
        Add,
        Sub,
    }
}
