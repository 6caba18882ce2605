/*
 * Maps Application.platform to a folder name. The Windows, macOS and Linux editors each share a
 * name with their player, and any platform without a case keeps its enum member name.
 */
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// The platform's folder name, for the asset bundles and the persistent Lua files.
    /// </summary>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return "OSX";
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.LinuxEditor:
                return "Linux";
            default:
                // For example, WebGLPlayer has no case here, so it returns "WebGLPlayer", the
                // RuntimePlatform member name as written.
                return Application.platform.ToString();
        }
    }
}
