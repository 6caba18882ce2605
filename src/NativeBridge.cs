/*
 * Connects a native plugin and Android messages to the scene's asset loader, asset bundle manager
 * and video renderer. Start finds three GameObjects by name, caches their components in static
 * fields, then gives the native library two static callbacks for camera frames and face detection
 * results. Most static entry points check their component with Unity's null test, so calls before
 * Start or after destruction do nothing; IsShowLog instead uses the instance set in Awake. The
 * Android methods take strings and parse them before forwarding.
 */
using UnityEngine;using System.Collections;
using System.Runtime;
using System.Runtime.InteropServices;

public class NativeBridge : MonoBehaviour
{
    delegate void CameraRenderDelegate(System.IntPtr frameData);

    delegate void OnFaceDetectedDelegate(System.IntPtr result);

    delegate void EnableBlurDelegate(bool enable);

    delegate void PauseAssetAudioDelegate(bool pause);

    delegate void InitAssetsLoaderDelegate(string json);

    delegate void SelectAssetObjectDelegate(int assetID);

    delegate void CleanUpAssetsCacheDelegate();

    delegate void IsShowLogDelegate(bool isshow);


    static AssetLoader mAssetLoader;
    static AssetBundleManager mAssetBundleManager;
    static VideoRender mVideoRender;
    /// <summary>
    /// Static fields keep these delegates reachable by the garbage collector while native code may
    /// still call them.
    /// </summary>
    static CameraRenderDelegate mCameraRenderFuc = CameraRender;
    static OnFaceDetectedDelegate mOnFaceDetectedFuc = OnFaceDetected;

    /// <summary>
    /// Set in Awake; IsShowLog uses it without a check, so it needs Awake to have run.
    /// </summary>
    static NativeBridge instance;

    [DllImport("unity-transfer-lib")]
    static private extern void UnitySetCameraRenderFuc(CameraRenderDelegate fuc);

    [DllImport("unity-transfer-lib")]
    static private extern void UnitySetOnFaceDetectedFuc(OnFaceDetectedDelegate fuc);

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // GameObject.Find returns null for an unknown name and GetComponent would then throw, so
        // all three objects must exist at Start.
        mAssetLoader = GameObject.Find("AssetsLoader").GetComponent<AssetLoader>();
        mAssetBundleManager = GameObject.Find("AssetBundleManager").GetComponent<AssetBundleManager>();
        mVideoRender = GameObject.Find("VideoRender").GetComponent<VideoRender>();

        UnitySetCameraRenderFuc(mCameraRenderFuc);
        UnitySetOnFaceDetectedFuc(mOnFaceDetectedFuc);
    }

    /// <summary>
    /// Lets native code call this static method on ahead-of-time compiled platforms such as IL2CPP.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(CameraRenderDelegate))]
    public static void CameraRender(System.IntPtr frameData)
    {
        if (mVideoRender)
            mVideoRender.CameraRender(frameData);
    }

    [AOT.MonoPInvokeCallback(typeof(OnFaceDetectedDelegate))]
    public static void OnFaceDetected(System.IntPtr result)
    {
        FaceDetector.OnFaceDetected(result);
    }

    [AOT.MonoPInvokeCallback(typeof(EnableBlurDelegate))]
    public static void EnableBlur(bool enable)
    {
        if (mVideoRender)
            mVideoRender.EnableBlur(enable);
    }

    [AOT.MonoPInvokeCallback(typeof(PauseAssetAudioDelegate))]
    public static void PauseAssetAudio(bool pause)
    {
        if (mVideoRender)
            mVideoRender.PauseAudio(pause);
    }

    [AOT.MonoPInvokeCallback(typeof(InitAssetsLoaderDelegate))]
    public static void InitAssetsLoader(string json)
    {
        if (mAssetLoader)
            mAssetLoader.Initialize(json);
    }

    [AOT.MonoPInvokeCallback(typeof(SelectAssetObjectDelegate))]
    public static void SelectAssetObject(int assetID)
    {
        if (mAssetLoader)
            mAssetLoader.InstantiateNewInstance(assetID);
    }

    [AOT.MonoPInvokeCallback(typeof(CleanUpAssetsCacheDelegate))]
    public static void CleanUpAssetsCache()
    {
        if (mAssetBundleManager)
            mAssetBundleManager.ClearAssetBundleCache();
    }

    [AOT.MonoPInvokeCallback(typeof(IsShowLogDelegate))]
    public static void IsShowLog(bool isshow)
    {
        instance.SetLogStatus(isshow);
    }

    public void SetLogStatus(bool status)
    {
        // Switches all Debug logging through the global logger, not only this component's.
        Debug.unityLogger.logEnabled = status;
    }

    public void AndroidPauseAssetAudio(string pause)
    {
        if (mVideoRender)
            mVideoRender.PauseAudio(bool.Parse(pause));
    }

    public void AndroidInitAssetsLoader(string json)
    {
        if (mAssetLoader)
            mAssetLoader.Initialize(json);
    }

    public void AndroidSelectAssetObject(string assetID)
    {
        if (mAssetLoader)
            mAssetLoader.InstantiateNewInstance(int.Parse(assetID));
    }

    public void AndroidCleanUpAssetsCache()
    {
        if (mAssetBundleManager)
            mAssetBundleManager.ClearAssetBundleCache();
    }
}
