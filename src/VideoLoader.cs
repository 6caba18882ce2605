/*
 * Finds a video file, opens it in mediaPlayer and then runs a timed sequence. Each run sends
 * OnMouseTouch, then schedules OpenModel after openTime and CloseAinimation after closeTime.
 * OpenModel shows model and after pullTime starts PullModel, which sets startRemove. From then on
 * Update calls PullModel each frame, easing model toward a point fardistant along the ray through
 * the screen centre, until SRidle clears the flag SRtime later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using MovementEffects;
using RenderHeads.Media.AVProVideo;
public class VideoLoader : MonoBehaviour
{
    public string videoName;
    public string videoUrl;

    public float closeTime;

    public float pullTime;
    public float fardistant;
    public float openTime;
    public float speed;

    public GameObject model;
    public float SRtime;
    Camera mainCamera;

    bool startRemove = false;
    int modelId = 0;

    public void currentModelValue(int assetId) {
        modelId = assetId;
    }


    /// <summary>
    /// Creates the Video folder on each read if it is missing; videoName intro gives
    /// persistentDataPath/Video/intro.mp4.
    /// </summary>
    string filePath {
        get {
            if (!Directory.Exists(Application.persistentDataPath + "/Video/"))
                Directory.CreateDirectory(Application.persistentDataPath + "/Video/");
            return Application.persistentDataPath + "/Video/" + videoName + ".mp4";
        }
    }

    /// <summary>
    /// -1 before any web request starts; otherwise the WWW progress from 0 to 1.
    /// </summary>
    float downloadProgress {
        get {
            if (www == null)
                return -1;
            return www.progress;
        }
    }
    void Awake() {
        Debug.Log("--------" + Application.persistentDataPath);
        mainCamera = Camera.main;
    }

    void Start() {
        StartCoroutine(DownloadVideo());
        Debug.Log(filePath);
    }
    void Update() {
        if (downloadProgress > 0 && downloadProgress < 1)
            Debug.Log("Current Download Progress : " + downloadProgress);

        // While startRemove is set, PullModel runs every frame.
        if (startRemove) {
            PullModel();
        }
    }
    [SerializeField]
    MediaPlayer mediaPlayer;
    WWW www;
    bool videoReady = false;
    IEnumerator DownloadVideo() {
        string videoPath = filePath;
        // An existing local file is used as it is, with no download.
        if (!File.Exists(filePath)) {
            if (videoUrl.IndexOf("http:") != -1 || videoUrl.IndexOf("https:") != -1) {
                Debug.Log("Writing file _1: " + MediaPlayer.FileLocation.AbsolutePathOrURL + " ___ " + filePath);
                www = new WWW(videoUrl);
                yield return www;
                if (www.error != null)
                    Debug.Log(www.error);
                byte[] bytes = www.bytes;
                // The file is written only when the request returned no error.
                if (www.error == null)
                    File.WriteAllBytes(filePath, bytes);
                Debug.Log("Writing file : " + filePath);
                // If the file still does not exist, this waits one frame and carries on, and
                // videoPath becomes filePath either way.
                if (!File.Exists(filePath))
                    yield return null;
                videoPath = filePath;
            } else {
                string bundleName = string.Empty;
                // The bundle name is the name of the first child of the AssetsLoader object; the
                // path is persistentDataPath/osDir/bundle/bundle/videoUrl.
                bundleName = GameObject.Find("AssetsLoader").transform.GetChild(0).transform.name;
                if (bundleName != string.Empty && bundleName != null) {
                    videoPath = Application.persistentDataPath + "/" + LuaConst.osDir + "/" + bundleName + "/" + bundleName + "/" + videoUrl;
                    Debug.Log("videoPath==================" + videoPath);
                }
            }
        }
        string operatingSystem = SystemInfo.operatingSystem;
        if (operatingSystem.IndexOf("Windows") >= 0)
            videoPath = "file:///" + videoPath;

        mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, videoPath, true);
        videoReady = true;
        PlayAinimation();
        yield return null;
    }
    /// <summary>
    /// Each call repeats the whole load and schedules another open, pull and close sequence.
    /// </summary>
    public void OnClickPlayVideo() {
        StartCoroutine(DownloadVideo());

    }
    public void IntervalClick() {
        StartCoroutine(DownloadVideo());

    }


    void PlayAinimation() {
        // Reaches any component on this GameObject that has an OnMouseTouch method, as Roamer
        // does.
        SendMessage("OnMouseTouch");

        Invoke("OpenModel", openTime);
        Invoke("CloseAinimation", closeTime);



    }
    void CloseAinimation() {
        mediaPlayer.CloseVideo();

    }

    void PullModel() {
        startRemove = true;
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2f, Screen.height / 2f));

        Vector3 targetPoint = ray.GetPoint(fardistant);

        // Each frame covers the share Time.deltaTime * speed of the remaining gap: speed 3 at 60
        // fps closes 5% per frame, so the model slows as it nears the target.
        model.transform.position = Vector3.Lerp(model.transform.position, targetPoint, Time.deltaTime * speed);

        // Each frame queues another SRidle; the first one fires SRtime after the pull starts and
        // stops it.
        Invoke("SRidle", SRtime);

        Debug.Log("---------PullModel");


    }

    void OpenModel() {
        if (model != null) {
            model.SetActive(true);
            Invoke("PullModel", pullTime);

        }



    }

    void SRidle() {

        startRemove = false;
    }





}
