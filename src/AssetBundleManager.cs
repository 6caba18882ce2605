using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MovementEffects;

public class AssetBundleManager : MonoBehaviour
{
    public delegate void AssetDownloadHandler(AssetModel asset);

    [SerializeField]
    AssetLoader loader;// Mount for AssetLoader
    int currentIndex = 0;//Current Index
    /// <summary>
    /// Set in Awake; the static members read it, and several of them return early while it is still
    /// null.
    /// </summary>
    public static AssetBundleManager instance;//Build singleton object
    /// <summary>
    /// Static catalogue searched by GetModelByID and GetModelByName; neither clear method empties
    /// it.
    /// </summary>
    public static List<AssetModel> availableAssets = new List<AssetModel>();

    /// <summary>
    /// Bundles whose download is in flight; an entry exists from the start of the WWW until it
    /// completes.
    /// </summary>
    public Dictionary<AssetModel, WWW> requestingAssets = new Dictionary<AssetModel, WWW>();
    public Dictionary<AssetModel, WWW> requestedAssets = new Dictionary<AssetModel, WWW>();
    /// <summary>
    /// Models with an unpack in progress, so a second AsyncUnpackCoroutine for the same model stops
    /// early.
    /// </summary>
    public List<AssetModel> unpackingAssets = new List<AssetModel>();
    /// <summary>
    /// Loaded assets by model; GetResource reads here, and DownloadAsync skips the download for
    /// models present here unless their ext is zip.
    /// </summary>
    public Dictionary<AssetModel, Object> unpackedAssets = new Dictionary<AssetModel, Object>();

    int currentClick = 0;
    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        Debug.Log("Init size : " + Caching.spaceOccupied);
    }

    void OnDestroy() {
    }

    /// <summary>
    /// Clear all loaded ab instance and cached assets.
    /// </summary>
    public void ClearAssetBundleCache() {
        Debug.Log("Caching size before clear: " + Caching.spaceOccupied);

        Debug.Log("requestingAssets count : " + AssetBundleManager.instance.requestingAssets.Count);
        // Unload(false) frees each in-flight bundle's data but keeps objects already loaded from
        // it.
        foreach (WWW www in AssetBundleManager.instance.requestingAssets.Values) {
            if (www.assetBundle != null) {
                www.assetBundle.Unload(false);
            }
        }
        requestingAssets.Clear();
        unpackedAssets.Clear();

        // Removes every cached bundle, so the next LoadFromCacheOrDownload fetches from the
        // network again. The GC and UnloadUnusedAssets calls then release objects no longer
        // referenced now that unpackedAssets is empty.
        Caching.CleanCache();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        ClearInstance();

        Debug.Log("Caching size before after: " + Caching.spaceOccupied);

        //clear video cache
        string videoDir = Application.persistentDataPath + "iOS";
        // Deletes only the files directly inside that directory; subdirectories are left alone.
        if (Directory.Exists(videoDir)) {
            string[] files = Directory.GetFiles(videoDir);
            for (int i = 0; i < files.Length; ++i) {
                File.Delete(files[i]);
            }
            Debug.Log("vidoe cache clear complete");
        }
    }

    /// <summary>
    /// Reset the assets list -- for iOS.
    /// </summary>
    public static void ResetAssetsList() {
        // Releases memory like ClearAssetBundleCache but keeps the disk cache and the video files;
        // does nothing when no manager exists.
        if (instance == null)
            return;

        Debug.Log("requestingAssets count : " + AssetBundleManager.instance.requestingAssets.Count);
        foreach (WWW www in AssetBundleManager.instance.requestingAssets.Values) {
            if (www.assetBundle != null) {
                www.assetBundle.Unload(false);
            }
        }
        instance.requestingAssets.Clear();
        instance.unpackedAssets.Clear();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        instance.ClearInstance();
    }
    /// <summary>
    /// Clear Instance
    /// </summary>
    public void ClearInstance() {
        loader.InstantiateNewInstance(0);
    }
    public void ToggleCtrlUI() {
        Debug.Log("Toggle UI Control is useless now.");
    }

    public static GameObject GetResource(AssetModel model) {
        UnityEngine.Object asset = null;
        // Returns null when the model is not unpacked or its asset is not a GameObject; the two
        // warnings separate a missing asset from one still downloading.
        if (!instance.unpackedAssets.TryGetValue(model, out asset)) {
            Debug.LogWarning("<GetResource Failed> Res not exist, res.Name = " + model);
            if (instance.requestingAssets.ContainsKey(model)) {
                Debug.LogWarning("<GetResource Failed> The res is still loading");
            }
        }
        return asset as GameObject;
    }

    public static void DownloadAsync(AssetModel model) {
        if (instance == null) {
            Debug.Log("instance == null");
            return;
        }
        //The Requesting queue already exists
        if (instance.requestingAssets.ContainsKey(model)) {
            instance.loader.InstantiateCurrentModelFailed(model);
            Debug.Log("-----------------------DownLoading-------------------------");
            return;
        }

        //Only unpack OnceTime except lua.zip
        if (instance.unpackedAssets.ContainsKey(model) && !string.Equals(model.ext, "zip")) {
            instance.loader.InstantiateGameObject(model);
            Debug.Log("---------------------AlreadyDownLoad---------------------------");
            return;
        }

        Timing.RunCoroutine(DownloadAsyncCoroutine(model));
    }

    static IEnumerator<float> DownloadAsyncCoroutine(AssetModel model) {

        if (instance == null) {
            Debug.Log("instance == null");
            yield break;
        }

        string url = model.url;
        int verNum = model.version;

        //请求包括地址和版本号的缓存版本判断条件
        if (Caching.IsVersionCached(url, verNum)) {
            Debug.Log("Version cached, load from cache.");
        } else {
            Debug.Log("Version Is not Cached, which will download from net!");
        }

        if (SDK.canDoSDK()) {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Downloading);//start requesting.
        }

        //Requesting queue already exists
        if (instance.requestingAssets.ContainsKey(model)) {
            Debug.Log("Requesting already exists.." + model);
            instance.loader.InstantiateCurrentModelFailed(model);
            yield break;
        }

        WWW www = null;


        // A bundle cached under this URL and version number is read from the cache; otherwise it
        // is downloaded and cached under that version.
        www = WWW.LoadFromCacheOrDownload(url, verNum);

        instance.requestingAssets.Add(model, www);

        // Suspends until the WWW finishes, whether it succeeds or fails.
        yield return Timing.WaitUntilDone(www);

        //The following Two statements put under the WaitUntilDone
        instance.requestingAssets.Remove(model);

        if (instance.requestedAssets.ContainsKey(model)) {
            instance.requestedAssets[model] = www;
        } else {
            instance.requestedAssets.Add(model, www);
        }

        // Only a non-null, non-empty error string counts as failure; the failed WWW still stays in
        // requestedAssets.
        if (www.error != null && www.error != string.Empty) {
            Debug.LogError("Assets Download error : " + model + " - " + www.error);

            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Fail);//error

            instance.loader.InstantiateCurrentModelFailed(model);
            yield break;
        }
        // On success the loader is told to instantiate; unpacking is a separate step started by
        // CheckResourceStatus.
        instance.loader.InstantiateGameObject(model);
        yield break;
    }

    public static void CheckResourceStatus(AssetModel model) {
        if (instance == null)
            return;

        // A finished WWW still listed in requestingAssets passes this check; only an unfinished
        // one is reported as failure.
        if (instance.requestingAssets.ContainsKey(model) && !instance.requestingAssets[model].isDone) {
            Debug.Log("Asset is still requesting.." + model);
            instance.loader.InstantiateCurrentModelFailed(model);
            return;
        }
        if (instance.unpackedAssets.ContainsKey(model)) {
            return;
        }
        Timing.RunCoroutine(AsyncUnpackCoroutine(model));
    }

    static IEnumerator<float> AsyncUnpackCoroutine(AssetModel model) {
        if (instance == null)
            yield break;

        Debug.LogFormat("Start Unpack model {0} @ {1} ", model, Time.time);

        // Only the first of several concurrent unpacks for a model goes on.
        if (instance.unpackingAssets.Contains(model)) {
            Debug.Log("This model is already unpacking : " + model);
            yield break;
        }

        if (instance.unpackedAssets.ContainsKey(model)) {
            Debug.Log("Already unpack this assets : " + model);

        }
        // Registered before the first yield, so calls made while the load runs see the model as
        // unpacking.
        instance.unpackingAssets.Add(model);
        //lua.zip will ignore unpacking.
        if (!string.Equals(model.name, "lua.zip")) {

            // Needs the model's WWW in requestedAssets, put there by DownloadAsyncCoroutine; the
            // indexer throws KeyNotFoundException otherwise.
            WWW www = instance.requestedAssets[model];
            // Loads the asset whose name equals model.name from the bundle without blocking the
            // frame.
            AssetBundleRequest req = www.assetBundle.LoadAssetAsync(model.name);
            yield return Timing.WaitUntilDone(req);
            // Unload(false) frees the bundle but keeps req.asset, which is then stored in
            // unpackedAssets.
            www.assetBundle.Unload(false);
            www = null;
            instance.requestedAssets.Remove(model);
            instance.unpackedAssets.Add(model, req.asset);
            instance.unpackingAssets.Remove(model);


        } else {
            instance.requestedAssets.Remove(model);
            instance.unpackingAssets.Remove(model);
        }
        yield break;

    }

    /// <summary>
    /// 资源是否正在解包
    /// </summary>
    /// <param name="model"></param>
    /// <returns>true为正在解包中</returns>
    public static bool IsResUnpacking(AssetModel model) {
        return instance.unpackingAssets.Contains(model);
    }

    /// <summary>
    /// 资源是否已经加载并解包
    /// </summary>
    /// <param name="model"></param>
    /// <returns>true为已解包</returns>
    public static bool IsResLoaded(AssetModel model) {
        return instance.unpackedAssets.ContainsKey(model);
    }
    /// <summary>
    /// True while any download is in flight.
    /// </summary>
    public static bool requesting() {
        if (instance.requestingAssets.Count != 0) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Drops the in-flight entries without unloading their bundles, unlike ResetAssetsList.
    /// </summary>
    public static void isRequestingClear() {
        instance.requestingAssets.Clear();
    }
    public static WWW GetLoadingWWW(AssetModel model) {
        WWW www = null;
        instance.requestingAssets.TryGetValue(model, out www);
        return www;
    }

    public static void UnloadUnusedAsset() {
        Resources.UnloadUnusedAssets();
    }

    public static AssetModel GetModelByID(int id) {
        // Linear scan that returns the first match, or null when none matches.
        for (int i = 0; i < availableAssets.Count; i++) {
            if (availableAssets[i].id == id)
                return availableAssets[i];
        }
        return null;
    }

    public static AssetModel GetModelByName(string name) {
        // Exact, case-sensitive name match; the first hit wins, and the result is null if none
        // matches.
        for (int i = 0; i < availableAssets.Count; i++) {
            if (string.Equals(availableAssets[i].name, name))
                return availableAssets[i];
        }
        return null;
    }
    public static bool IsDirectory(string path) {
        // Looks only at the last character, so the path must be non-empty; "a/b/" gives true and
        // "a/b" gives false.
        if (path[path.Length - 1] == '/') {
            return true;
        }
        return false;
    }

}
