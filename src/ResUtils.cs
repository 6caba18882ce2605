using UnityEngine;

/// <summary>
/// Settings of the Lua hotfix. The paths are computed on each use, so they follow the data folder.
/// </summary>
public static class ResUtils
{
    public static bool OpenResTestMode = false;
    public static bool OpenLuaHotFix = true;
    // The test resource server; test mode downloads PriveteResIP + "lua.zip".
    public static string PriveteResIP = "http://127.0.0.1:8090/";

    public static string PersidentLuaZipPath
    {
        get { return Application.persistentDataPath + "/lua.zip"; }
    }

    // Outside GetPersistentResPath(), which AssetLoader deletes before writing the download here.
    public static string PersidentLuaZipTempPath
    {
        get { return Application.persistentDataPath + "/lua.zip.temp"; }
    }

    public static string GetPersistentResPath()
    {
        return Application.persistentDataPath + "/" + LuaConst.osDir;
    }
}
