using UnityEngine;

/// <summary>
/// Scene component that creates the Lua manager. In test mode AssetLoader.Initialize does not bind, so it binds
/// here at once.
/// </summary>
public class RootManager : MonoBehaviour
{
    public static LuaManager m_luaMrg;

    void Awake()
    {
        m_luaMrg = new LuaManager();
        if (ResUtils.OpenResTestMode)
        {
            m_luaMrg.LuaBinderHandle(true);
        }
    }
}
