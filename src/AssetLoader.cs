/*
 * Parses an asset catalogue from JSON into AssetModel entries, loads one selected asset at a time,
 * and places the instantiated prefab under this object or a face anchor. It also starts the Lua
 * runtime after comparing a persisted lua.zip with the catalogue's MD5. Awake sets the static
 * Instance and records the start pose that ResetSettings later recaptures. InstantiateNewInstance
 * clears the scene and asks AssetBundleManager to download the asset. InstantiateGameObject then
 * polls until the resource is loaded and instantiates it only if its id still equals currentasset.
 * Update starts the Lua hot-update once Lua is bound but not initialised, and luaUpdating keeps it
 * from starting twice.
 */
using System.IO;
using LitJson;
using MovementEffects;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AssetLoader : MonoBehaviour
{
    /// <summary>
    /// When true, DestoryInstance clears only this object's children and leaves the FaceAnchor and
    /// NormalAnchor objects untouched.
    /// </summary>
    public bool UseTestMode = false;
    Vector3 startScale;
    /// <summary>
    /// Pose taken from this transform in Awake and again on every ResetSettings, exposed read-only
    /// through StartPos and StartRot.
    /// </summary>
    private static Vector3 startPos;
    public static Vector3 StartPos { get { return startPos; } }
    private static Quaternion startRot;
    public static Quaternion StartRot { get { return startRot; } }

    /// <summary>
    /// Assigned in Awake, so the last AssetLoader to wake is the one other code reaches.
    /// </summary>
    public static AssetLoader Instance = null;

    void Awake()
    {
        Instance = this;
        SetStartTransformInfo();
    }

    /// <summary>
    /// Each download and unpack callback forwards a status to SDK only when SDK.canDoSDK() allows
    /// it, then logs the model with Time.time. Unpack start reports Downloading and unpack finish
    /// reports Success, the same codes as the download pair.
    /// </summary>
    void OnDownloadStarted(AssetModel model)
    {
        if(SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Downloading);
        }
        Debug.Log("Model : " + model + " start downloading..@" + Time.time);
    }
    void OnDownloadFinished(AssetModel model)
    {
        if(SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Success);
        }
        Debug.Log("Model : " + model + " finish downloading..@" + Time.time);
    }
    void OnAssetUnpackStarted(AssetModel model)
    {
        if(SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Downloading);
        }
        Debug.Log("Model : " + model + " start unpacking..@" + Time.time);
    }
    void OnAssetUnpackFinished(AssetModel model)
    {
        if(SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Success);
        }
        Debug.Log("Model : " + model + " finish unpacking..@" + Time.time);
    }
    void OnAssetDownloadFailed(AssetModel model)
    {
        if(SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Fail);
        }
        Debug.Log("Model : " + model + " fail downloading..@" + Time.time);
    }

    /// <summary>
    /// Expects a JSON object whose keys are type names and whose values are arrays of AssetModel.
    /// For example, every model under a key "RL" gets u3d_type "RL". Input shorter than two
    /// characters is rejected before any catalogue state is reset.
    /// </summary>
    public void Initialize(string json)
    {
        if (json == null || json.Length < 2)
        {
            Debug.Log("jsondata is null");
            return;
        }
        // The catalogue and availableAssets are emptied before parsing, so a parse failure
        // part-way leaves them holding only the models added before the exception.
        AssetBundleManager.ResetAssetsList();
        Debug.LogFormat("Initialize jsondata :{0} ", json);
        JsonData jsonData = JsonMapper.ToObject(json);
        AssetBundleManager.availableAssets.Clear();
        List<AssetModel> allModels = new List<AssetModel>();
        // A malformed entry ends the loop and is only logged, and the models built up to that
        // point are still published below.
        try
        {
            foreach (string type in jsonData.Keys)
            {
                JsonData typeData = jsonData[type];
                if (typeData != null)
                {
                    // Each type's value is serialised back to JSON and mapped again so LitJson can
                    // bind it to an AssetModel array.
                    AssetModel[] tempModels = JsonMapper.ToObject<AssetModel[]>(JsonMapper.ToJson(typeData));
                    foreach (AssetModel model in tempModels)
                    {
                        model.u3d_type = type;
                        AssetBundleManager.availableAssets.Add(model);
                        allModels.Add(model);
                    }
                }
            }
        }
        catch (System.Exception)
        {
            Debug.Log("jsdata have some error");
        }
        // ToArray returns an empty array rather than null, so an empty catalogue returns here
        // before Lua binding and off-screen tracking are started.
        models = allModels.ToArray();
        if (models == null || models.Length == 0)
        {
            Debug.Log("jsondata is null or error");
            return;
        }
        Debug.Log("Initialize models : " + models.Length);
        // Lua binding is requested only while Lua is not initialised and resource test mode is
        // off.
        if (!LuaManager.LuaInited && !ResUtils.OpenResTestMode)
        {

            RootManager.m_luaMrg.LuaBinderHandle(true);
        }
        if (OffScreenIndicator.Instance != null)
        {
            OffScreenIndicator.Instance.StartTrackingObject();
        }
    }

    void Update()
    {
        // Polled every frame, but luaUpdating is set at the start of LuaResUpdate and cleared only
        // in StartLua, so the hot-update runs once per pass.
        if (LuaManager.binded && !LuaManager.LuaInited && ResUtils.OpenLuaHotFix && !luaUpdating)
        {
            Instance.ActiveLuaResUpdate();
        }
    }
    #region ----Instance Load or  Destory Exit resourses-----

    void SetStartTransformInfo()
    {
        startPos = transform.position;
        startRot = transform.rotation;
    }

    /// <summary>
    /// Recentres the camera, adopts the current pose as the new start pose, resets scale to one,
    /// and sends "Reset" to the components on this GameObject.
    /// </summary>
    void ResetSettings()
    {
        CameraBehaviour.SetToCameraCentral();
        SetStartTransformInfo();
        transform.localScale = Vector3.one;
        SendMessage("Reset");
    }

    /// <summary>
    /// Children are walked from the last index to the first. Each one is deactivated at once
    /// because Destroy takes effect only at the end of the frame, so the old model stops rendering
    /// immediately.
    /// </summary>
    public void DestoryInstance()
    {
        //destory current instance
        if (transform.childCount > 0)
        {
            Timing.KillCoroutines("Asset"); // stop current anime
            int childs = transform.childCount;
            for (int i = childs - 1; i >= 0; i--)
            {
                transform.GetChild(i).gameObject.SetActive(false);
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }
        if (!UseTestMode)
        {
            //destory all tracking point 
            var faces = GameObject.Find("FaceAnchor");
            if (faces != null)
            {
                // The detector's current face is reset whenever the anchor exists, even if it has
                // no children.
                FaceDetector.resetCurrentFace();
                if (faces.transform.childCount > 0)
                {
                    Timing.KillCoroutines("Asset"); // stop current anime
                    int childs = faces.transform.childCount;
                    for (int i = childs - 1; i >= 0; i--)
                    {
                        faces.transform.GetChild(i).gameObject.SetActive(false);
                        GameObject.Destroy(faces.transform.GetChild(i).gameObject);
                    }
                }
            }
            // Unlike the FaceAnchor branch, clearing NormalAnchor neither kills tagged coroutines
            // nor resets face state.
            var normalFaces = GameObject.Find("NormalAnchor");
            if (normalFaces != null && normalFaces.transform.childCount > 0)
            {
                int childs = normalFaces.transform.childCount;
                for (int i = childs - 1; i >= 0; i--)
                {
                    normalFaces.transform.GetChild(i).gameObject.SetActive(false);
                    GameObject.Destroy(normalFaces.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// -1 means nothing is queued. When a load ends, a positive value starts that model's download
    /// instead, and 0 cancels the pending instantiation.
    /// </summary>
    private int queuedAssetID = -1;
    private int currentAssetID = -1;
    bool instantiating = false;
    /// <summary>
    /// Id of the most recent request; a load that finishes for any other id is dropped without
    /// instantiating.
    /// </summary>
    int currentasset = -1;
    int currentModel = -1;
    AssetModel specifiedModel;
    public AssetModel[] models;
    /// <summary>
    /// The scene is always cleared and the pose reset first, so an id of 0 or below just empties
    /// it. A positive id becomes currentasset, so an older load that finishes later is ignored by
    /// InstantiateGameObjectAsync.
    /// </summary>
    public void InstantiateNewInstance(int assetID)
    {
        DestoryInstance();
        ResetSettings();
        //preload asset
        if (assetID > 0)
        {
            currentasset = assetID;
            Debug.Log("Start Instantiating Asest : " + assetID);
            instantiating = true;
            queuedAssetID = -1;
            AssetBundleManager.DownloadAsync(AssetBundleManager.GetModelByID(assetID));
        }
        else
        {
            currentasset = assetID;
            instantiating = false;
            Debug.Log("AssetId <= 0, clear current and queued model");
        }
    }

    /// <summary>
    /// Hands over to a queued request, or cancels one queued as 0, and always clears instantiating
    /// so a new request can proceed.
    /// </summary>
    public void InstantiateCurrentModelFailed(AssetModel model)
    {
        Debug.Log("InstantiateCurrentModelFailed : " + model);
        if (queuedAssetID > 0)
        {
            AssetBundleManager.DownloadAsync(AssetBundleManager.GetModelByID(queuedAssetID));
            queuedAssetID = -1;
        }
        else if (queuedAssetID == 0)
        {
            queuedAssetID = -1;
            Debug.Log("Cancel instantiate model.");
        }
        instantiating = false;
    }

    #endregion-------
    Vector3 asLocation;
    Vector3 asScale = Vector3.one;
    /// <summary>
    /// Returns at once; the work runs as a MovementEffects coroutine that polls the resource every
    /// 0.1 s.
    /// </summary>
    public void InstantiateGameObject(AssetModel model)
    {
        Timing.RunCoroutine(InstantiateGameObjectAsync(model));
    }
    IEnumerator<float> InstantiateGameObjectAsync(AssetModel model)
    {
        if (model == null) { Debug.Log("imodel == null;"); yield break; }
        if (specifiedModel != null && specifiedModel != model)
        {
            specifiedModel = null;
            yield break;
        }
        // Only an unloaded resource is checked. A loaded one still waits one 0.1 s tick before
        // continuing.
        if (!AssetBundleManager.IsResLoaded(model))
        {
            AssetBundleManager.CheckResourceStatus(model);
        }
        yield return Timing.WaitForSeconds(0.1f);
        Debug.LogFormat("Start loading resources {0} @ {1}", model, Time.time);
        // Keeps waiting in 0.1 s steps while the model is unpacking. If it is neither loaded nor
        // unpacking, the load counts as failed and the coroutine ends without instantiating.
        while (!AssetBundleManager.IsResLoaded(model))
        {
            if (!AssetBundleManager.IsResUnpacking(model))
            {
                Debug.Log("Resource loading failed. " + model);
                yield break;
            }
            yield return Timing.WaitForSeconds(0.1f);
        }
        Debug.LogFormat("Finish loading resources {0} @ {1}", model, Time.time);
        Debug.Log("Instantiate Gameobject Finished: " + model);
        if (SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Success);
        }
        // Another asset was requested while this one loaded, so this result is discarded.
        if (currentasset != model.id)
        {
            yield break;
        }
        if (queuedAssetID > 0)
        {
            AssetBundleManager.DownloadAsync(AssetBundleManager.GetModelByID(queuedAssetID));
            queuedAssetID = -1;
        }
        else if (queuedAssetID == 0)
        {
            instantiating = false;
            queuedAssetID = -1;
            Debug.Log("Cancel instantiate model.");
        }
        else
        {
            if (SDK.canDoSDK())
            {
                SDK.UnityOnAssetStatusChange(model.id, (int) SDK.AssetStatus.Success);
            }
            var go = AssetBundleManager.GetResource(model);
            var clone = Instantiate(go);

            // Models of type "RL" are parented to FaceAnchor when it exists, otherwise to this
            // object. Passing false to SetParent keeps the prefab's local position, rotation and
            // scale relative to the new parent.
            if (string.Equals(model.u3d_type, "RL"))
            {
                GameObject faces = GameObject.Find("FaceAnchor");
                clone.transform.SetParent(faces != null ? faces.transform : transform, false);
            }
            else
            {
                clone.transform.SetParent(transform, false);
            }
            Debug.Log("---------------------loadmodel___111111-------------------");
            instantiating = false;
        }
    }
    /// <summary>
    /// Saves position and scale when focus is lost and restores them when it returns, undoing
    /// changes made while unfocused. If focus arrives before it was ever lost, the defaults (zero
    /// position, scale one) are applied.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            asLocation = transform.position;
            asScale = transform.localScale;
        }
        else
        {
            transform.position = new Vector3(asLocation.x, asLocation.y, asLocation.z);
            transform.localScale = new Vector3(asScale.x, asScale.y, asScale.z);
        }

    }

    public void ActiveLuaResUpdate()
    {
        StartCoroutine(LuaResUpdate());
    }

    bool luaUpdating;

    /// <summary>
    /// On first run the bundled lua.zip is copied to persistent storage, and its MD5 is then
    /// compared with the catalogue entry named lua.zip. A mismatch downloads a new zip; a match or
    /// a missing entry unpacks the local zip at once. Each branch unpacks with StartLua passed as
    /// the callback.
    /// </summary>
    private IEnumerator LuaResUpdate()
    {
        luaUpdating = true;
        DebugHandle.Instance.DebugLine("start lua hotfix", "debug");
        DebugHandle.Instance.DebugLine("当前平台:" + Application.platform, "debug");

        if (!File.Exists(ResUtils.PersidentLuaZipPath))
        {
            DebugHandle.Instance.DebugLine("第一次安装，拷贝本地lua.zip资源", "debug");
            yield return StartCoroutine(FileHelper.CopyToDataPath("lua.zip", FileHelper.TargetPathType.ToPersistent));
            DebugHandle.Instance.DebugLine("拷贝本地资源成功!", "debug");
        }
        string baseMD5 = FileHelper.GetMD5HashFromFile(ResUtils.PersidentLuaZipPath);

        DebugHandle.Instance.DebugLine(string.Format("本地luabundle MD5：{0}", baseMD5), "debug");


        AssetModel am = AssetBundleManager.GetModelByName("lua.zip");
        // In resource test mode the catalogue entry is replaced by a fresh model whose url is
        // built from ResUtils.PriveteResIP and whose urlMd5 is string.Empty.
        if (ResUtils.OpenResTestMode)
        {
            DebugHandle.Instance.DebugLine("私服加载lua.zip", "debug");
            am = new AssetModel();
            am.url = ResUtils.PriveteResIP + "lua.zip";
            DebugHandle.Instance.DebugLine(am.url, "debug");
            am.urlMd5 = string.Empty;
        }

        if (am != null)
        {
            DebugHandle.Instance.DebugLine(string.Format("校验结果:base:{0}   net:{1}", baseMD5, am.urlMd5), "debug");
            //2.服务端数据和本地数据比较，不一致时更新
            if (!baseMD5.Equals(am.urlMd5))
            {
                DebugHandle.Instance.DebugLine("下载服务端最新lua.zip", "debug");
                // The download is started without yielding, so this coroutine finishes while it
                // runs, and luaUpdating stays true until StartLua.
                StartCoroutine(StartDownLoad(am.url));
            }
            else
            {
                DebugHandle.Instance.DebugLine("对比后,md5相同，不需要更新", "debug");
                yield return StartCoroutine(FileHelper.DeCompressZip("lua.zip", FileHelper.SourcePathType.FromPersistent, StartLua, false, false));
            }
        }
        else
        {
            DebugHandle.Instance.DebugLine("lua.zip AssetModel 获取失败", "debug");
            yield return StartCoroutine(FileHelper.DeCompressZip("lua.zip", FileHelper.SourcePathType.FromPersistent, StartLua, false, false));
        }
        yield return null;
    }

    /// <summary>
    /// Deletes the whole persistent resource directory, downloads, and writes the bytes to a
    /// temporary path. Only a successful write is promoted to the real zip; a request error or a
    /// failed write falls back to unpacking the existing persistent zip.
    /// </summary>
    private IEnumerator StartDownLoad(string webUrl)
    {
        //先删除本地
        if (Directory.Exists(ResUtils.GetPersistentResPath()))
        {
            Directory.Delete(ResUtils.GetPersistentResPath(), true);
        }
        WWW www = new WWW(webUrl);
        if (www == null)
        {
            DebugHandle.Instance.DebugLine("下载为空","debug");
            failHandle();
            yield break;
        }
        yield return www;
        if (www.error != null)
        {
            DebugHandle.Instance.DebugLine("下载失败", "debug");
            failHandle();
            www.Dispose();
            yield break;
        }

        //写到临时目录
        if (FileHelper.WriteFile(www.bytes, ResUtils.PersidentLuaZipTempPath))
        {
            yield return StartCoroutine(sucessHandle());
        }
        else
        {
            failHandle();
        }
        www.Dispose();
    }

    /// <summary>
    /// File.Copy with overwrite replaces the old zip with the downloaded one, and the temp copy is
    /// removed before unpacking starts.
    /// </summary>
    private IEnumerator sucessHandle()
    {
        //（临时目录拷贝到persistent的正式目录下面）
        File.Copy(ResUtils.PersidentLuaZipTempPath, ResUtils.PersidentLuaZipPath, true);
        //删除temp文件下的文件
        File.Delete(ResUtils.PersidentLuaZipTempPath);
        yield return StartCoroutine(FileHelper.DeCompressZip("lua.zip", FileHelper.SourcePathType.FromPersistent, StartLua, false, false));
        if (File.Exists(ResUtils.PersidentLuaZipTempPath))
        {
            File.Delete(ResUtils.PersidentLuaZipTempPath);
        }
        DebugHandle.Instance.DebugLine("下载后解压成功!,热更到新代码", "debug");
        yield return null;
    }

    /// <summary>
    /// Starts unpacking the lua.zip already in persistent storage without waiting for it, so Lua
    /// runs from the previous code.
    /// </summary>
    private void failHandle()
    {
        StartCoroutine(FileHelper.DeCompressZip("lua.zip", FileHelper.SourcePathType.FromPersistent, StartLua, false, false));
        DebugHandle.Instance.DebugLine("下载失败，使用旧代码", "debug");
    }

    /// <summary>
    /// Callback passed to DeCompressZip. Clearing luaUpdating here lets Update start another pass
    /// only if Lua still reports itself uninitialised.
    /// </summary>
    void StartLua()
    {
        //解压完成后启动lua
        RootManager.m_luaMrg.InitStart();
        luaUpdating = false;
    }

    bool IsDirectory(string path)
    {
        //目录的尾部有斜杠 
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }
}
