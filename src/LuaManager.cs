using LuaInterface;

/// <summary>
/// Owns the app's Lua state: LuaBinderHandle creates and binds it, InitStart runs the hotfix's main.lua.
/// </summary>
public class LuaManager
{
    public static bool LuaInited;
    public static bool binded;
    // Seconds LuaBinder.Bind took; LuaBinder sets it.
    public static double LuaBindCostTime;

    public LuaState luaState;

    public void LuaBinderHandle(bool start)
    {
        if (luaState != null)
        {
            luaState.Dispose();
        }
        luaState = new LuaState();
        LuaBinder.Bind(luaState);
        if (start)
        {
            luaState.Start();
        }
        binded = true;
    }

    public void InitStart()
    {
        luaState.AddSearchPath(ResUtils.GetPersistentResPath());
        luaState.DoFile("main.lua");
        LuaInited = true;
    }
}
