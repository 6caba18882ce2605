public static class LuaConst
{
    // The platform folder under the persistent folder that holds the Lua files and unpacked models.
    public static string osDir = Utility.GetPlatformName();
}
