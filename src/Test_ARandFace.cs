/*
 * Drives a face-tracking AR test harness. It fetches a model list and cycles through the models in
 * an on-screen debug menu, and it downloads face data. Each frame after that, it either records
 * live face-detection results to a binary file or replays a recorded file into FaceDetector, then
 * draws every outline point with Vectrosity. Update does nothing else until checkFaceData reaches
 * 99, which GetFaceDataFiles and SynLoad advance. The static controlRW/newControlRW pair, set
 * through setControlRW, switches between record, play and stop. The debug menu is drawn only while
 * SDK.canDoSDK() is false, and shaking the phone hides or shows it.
 */
using UnityEngine;
using System.Collections;
using System;

using System.Collections.Generic;
using System.Text;
using System.Linq;

using MovementEffects;

using System.IO;
using RenderHeads.Media.AVProVideo;

using Vectrosity;

public class Test_ARandFace : MonoBehaviour {

	[SerializeField]
	private AssetLoader loader;

	/// <summary>
	/// 下载管理
	/// </summary>
	private AssetBundleManager assetBundleManager;

	/// <summary>
	/// Holds the info line shown in the debug menu; being static, it keeps its last text until
	/// OnGUI_debug rebuilds it.
	/// </summary>
	private static string temp_str = string.Empty;
	private static string status_str = string.Empty;
	private static string last_status_str = string.Empty;
	private static string progressStatus = string.Empty;
	/// <summary>
	/// getProgressStatus writes the four queue sizes here as "/a/b/c/d/"; they are not part of its
	/// returned string.
	/// </summary>
	private static string progressStatus_count = string.Empty;

	private static List<AssetModel> modelInfoList;

	/// <summary>
	/// Builds one "{"id",progress}" entry for each available asset found in a stage, checking
	/// requesting, requested, unpacking and unpacked in that order, so the first match wins and an
	/// asset in no stage is left out. Any exception returns rs as built so far.
	/// </summary>
	public static string getProgressStatus(){
		string rs = string.Empty;
		try{
			progressStatus_count = "/" + AssetBundleManager.instance.requestingAssets.Count
				+ "/" + AssetBundleManager.instance.requestedAssets.Count
				+ "/" + AssetBundleManager.instance.unpackingAssets.Count
				+ "/" + AssetBundleManager.instance.unpackedAssets.Count + "/";
			rs = string.Empty;
			for (int i=0;i<AssetBundleManager.availableAssets.Count;i++){
				AssetModel m = AssetBundleManager.availableAssets[i];
				if(AssetBundleManager.instance.requestingAssets.ContainsKey(m)){
					// Requesting
					WWW www = AssetBundleManager.instance.requestingAssets[m];
					if (www != null) {
						// Rounds to two decimals, subtracts 0.02 and clamps at zero, so a finished
						// download reads 0.98 like unpacking and only the unpacked stage reports
						// 1.0. For example, 0.456 gives 0.46 and then 0.44, while 0.01 gives -0.01
						// and then 0.
						double progress = Math.Round(www.progress,2);
						progress -= 0.02;
						if (progress <0){
							progress=0;
						}
						// A comma is placed only before the second and later entries.
						if (!string.Equals(rs,string.Empty)){
							rs = rs + ",";
						}
						rs = rs + "{\""+m.id+"\"," + progress + "}";
					}
				}
				else if(AssetBundleManager.instance.requestedAssets.ContainsKey(m)) {
					//Requested
					WWW www = AssetBundleManager.instance.requestedAssets[m];
					if (www != null) {
						double progress = Math.Round(www.progress, 2);
						progress -= 0.02;
						if (progress <0){
							progress=0;
						}
						if (!string.Equals(rs,string.Empty)){
							rs = rs + ",";
						}
						rs = rs + "{\""+m.id+"\"," + progress + "}";
					}
				}
				else if(AssetBundleManager.instance.unpackingAssets.Contains(m)) {
					//Unpacking
					if (!string.Equals(rs,string.Empty)){
						rs = rs + ",";
					}
					rs = rs + "{\""+m.id+"\",0.98}";
				}
				else if(AssetBundleManager.instance.unpackedAssets.ContainsKey(m)) {
					//Unpacked
					if (!string.Equals(rs,string.Empty)){
						rs = rs + ",";
					}
					rs = rs + "{\""+m.id+"\",1.0}";
				}
			}

			// Brackets are added only when there is at least one entry, so no matches returns an
			// empty string rather than "[]".
			if (!string.Equals(rs,string.Empty)){
				rs = "[" + rs + "]";
			}
		}
		catch (System.Exception){
		}
		return rs;
	}

	private string operatingSystem = string.Empty;
	private bool videoPause = true;
	/// <summary>
	/// version and devtype are sent in the model-list query; getModelsList forces devtype to 1
	/// before building it.
	/// </summary>
	private string version = "5.5.1.1";
	private int devtype = 1; // 0ios 和 1Android
	/// <summary>
	/// Stays empty until getModelsList builds the request URL; OnGUI_debug rebuilds the info line
	/// only once it is set.
	/// </summary>
	private string ar_url = string.Empty;
	[SerializeField]
	private string modelListUrl = "https://devapp-api.priradex.example/filterlist.php";

    private void OnGUI()
    {
        if (!SDK.canDoSDK())
        {
            OnGUI_debug();
        }
		// d_y is the per-frame change in accelerometer y computed in Update; a jump above 2.0
		// counts as a shake. Because OnGUI can run several times per frame, one shake frame may
		// add several counts.
		if (d_y > 2.0f) {
			// 摇晃手机，隐藏或显示按钮
			shakeCount++;
			if (shakeCount % 2 == 1){
				// dispButton alternates between 0 and 1; every debug button adds
				// -100000*dispButton to its x, so 1 moves them far off-screen.
				dispButton = 1-dispButton;
			}
			Handheld.Vibrate();
		}
    }

	private void OnGUI_debug(){
		operatingSystem = SystemInfo.operatingSystem;
		if (operatingSystem.IndexOf("Android") >= 0 && SDK.canDoSDK()) {
			return;
		}
		int title_size = 10;
		int offset_x = 10;
		//是否移到隐藏区域
		int infos_button_x = 100;
		// Windows gets 25px text and no downward shift; other systems get 80px text, no left
		// margin and a 100px shift down.
		if (operatingSystem.IndexOf("Windows") >= 0) {
			title_size = 25;
			infos_button_x = 0;
		} else {
			title_size = 80;
			offset_x = 0;
			infos_button_x = 100;
		}
		GUI.skin.button.fontSize = title_size;
		string tips = "init model";
		AssetModel mm=null;
		if (modelInfoList != null) {
			if(modelInfoList.Count>0){
				if(GUI.Button(new Rect(offset_x+40+(-1*100000*dispButton),20+(title_size+10)+infos_button_x,title_size+5,title_size+5), "<")){
					// current_id is 1-based and wraps in both directions. With 2 models, stepping
					// down from 1 gives 0 and then 2, and stepping up past Count gives 1.
					current_id--;
					if(current_id<1){
						current_id = modelInfoList.Count;
					}
					mm = modelInfoList[current_id-1];
					loader.InstantiateNewInstance(mm.id);
				}
				if(GUI.Button(new Rect(offset_x+40+title_size+5+20+Screen.width/2+20+(-1*100000*dispButton),20+(title_size+10)+infos_button_x,title_size+5,title_size+5), ">")){
					current_id++;
					if(current_id>modelInfoList.Count){
						current_id = 1;
					}
					mm = modelInfoList[current_id-1];
					loader.InstantiateNewInstance(mm.id);
				}
				// The label is read on every GUI pass, so it always shows the current model as
				// "(position/count)_id".
				mm = modelInfoList[current_id-1];
				tips = mm.name;
				string tips2 = "("+current_id+"/"+modelInfoList.Count+")_" + mm.id;
				if(GUI.Button(new Rect(offset_x+40+title_size+5+20+(-1*100000*dispButton),20+(title_size+10)+infos_button_x,Screen.width/2,title_size+5), tips2)){
					
				} 
				// Moves the following buttons right by title_size+20 to clear the "<" button.
				offset_x = title_size+20;
			}
			else{
				tips = "Model("+current_id+"/"+modelInfoList.Count+")";
			}
		}
		// When no list exists, the first press starts getModelsList through MEC Timing and the
		// list is usually still empty right afterwards, so the model is instantiated on a later
		// press. Each press also toggles VideoRender audio: videoPause starts true, so the first
		// press calls PauseAudio(false).
		if (GUI.Button (new Rect (offset_x + 10+(-1*100000*dispButton), 10+infos_button_x, Screen.width, title_size + 5), tips)) {
			if (modelInfoList == null) {
				Timing.RunCoroutine(getModelsList());
			}
			if (modelInfoList != null && modelInfoList.Count > 0) {
				mm = modelInfoList[current_id-1];
				loader.InstantiateNewInstance(mm.id);
			}
			
			GameObject myGameObject=GameObject.Find("VideoRender");
			if (myGameObject != null) {
				VideoRender vr = myGameObject.GetComponent<VideoRender>();
				Debug.Log("______________________mVideoRender:" + vr);
				if (vr != null) {
					videoPause = !videoPause;
					vr.PauseAudio(videoPause);
				}
			}
			
		}
		if (!string.Equals (ar_url, string.Empty) && mm != null) {
			temp_str = string.Empty;
			temp_str = temp_str + "/" + Screen.width+","+Screen.height;
			if (devtype == 1){
				temp_str+= " / Android";
			}else{
				temp_str+= " / iOS";
			}
			temp_str += " / " + version;
            temp_str += " / " + mm.u3d_type;
		}
		if (GUI.Button (new Rect (offset_x + 10+(-1*100000*dispButton), 30+(title_size+10)*2+infos_button_x, Screen.width, title_size), temp_str)) {
		}
		
	}

    /// <summary>
    /// Creates the list at once, so presses made while the request is pending stop at the first
    /// check. A request error resets the list to null so that a later press retries. On success,
    /// the response slice goes to loader.Initialize and every loader model except "luafiles" is
    /// copied in. The method ends by loading the first model, which needs at least one entry.
    /// </summary>
    IEnumerator<float> getModelsList()
    {
		if (modelInfoList != null) {
			yield break;
		}
		modelInfoList = new List<AssetModel> ();
		string Model_Json = "{\"RL\":[{\"endTime\":1487325147,\"entityType\":0,\"ext\":\"\",\"id\":90,\"imageUrl\":\"https://img.priradex.example/ar/android/e5a649047348f8e72ac440bda2386b99.png\",\"isRed\":0,\"modelLoadingState\":0,\"name\":\"tuxingxing\",\"tips\":\"\",\"url\":\"http://192.168.1.133:9060/StreamingAssets/tuxingxing\",\"urlFile\":\"https://pub.priradex.example/ar/android/c41e03e8048446497c50566564580168\",\"urlMd5\":\"9e6fcf6933fde9c1e3eacf019ebf8305\",\"version\":8},{\"endTime\":1487325248,\"entityType\":0,\"ext\":\"\",\"id\":100,\"imageUrl\":\"https://img.priradex.example/ar/android/c950c2380bbd176991e4030931ee2b39.png\",\"isRed\":0,\"modelLoadingState\":0,\"name\":\"miaoxingren\",\"tips\":\"\",\"url\":\"http://192.168.1.133:9060/StreamingAssets/miaoxingren\",\"urlFile\":\"https://pub.priradex.example/ar/android/38767d1330c055ce4304c3bb64bc814d\",\"urlMd5\":\"73da263e1dbc87c9ebf509f56e16b620\",\"version\":3}]}";
		devtype = 1;
		
		ar_url = modelListUrl + "?version=" + version + "&devtype=" + devtype;
		if (!string.Equals (ar_url, string.Empty)) {
			// 初始化素材列表
			WWW www = new WWW(ar_url);
			Debug.Log("Model_Json____1111111111111111: " + ar_url);
			yield return Timing.WaitUntilDone(www);
			Debug.Log("Model_Json____111: ");
			Debug.Log("Model_Json____22222: ");
			if (www.error == null) {
					byte[] responseBytes = www.bytes;
					// Keeps the text from the first {"AR" up to, but not including, the last "},".
					// If {"AR" is absent, startIndex is -1 and Substring throws.
					Model_Json = System.Text.Encoding.Default.GetString(responseBytes);
					
					int startIndex = Model_Json.IndexOf("{\"AR\"");
					int endIndex = Model_Json.LastIndexOf("},");
					int totalLength = Model_Json.Length;
					Model_Json = Model_Json.Substring(startIndex, endIndex - startIndex);
					
					Debug.Log("Model_Json__0: "+ Model_Json);
			} else {
				modelInfoList = null;
				yield break;
			}
		}

		
		string jsonData = string.Empty;
		// The manifest branch below runs only when the sliced response is empty.
		if (Model_Json != string.Empty) {
			jsonData = Model_Json;
			loader.Initialize(jsonData);
			
			for (int i = 0; i < loader.models.Length; i++) {
				if (string.Equals (loader.models[i].name, "luafiles")) {
					continue;
				}
				modelInfoList.Add(loader.models[i]);
			}
		} else {
			// Builds the path <working directory>/AssetBundles/<platform>, then converts
			// backslashes to forward slashes.
			string basePath = Environment.CurrentDirectory + "/" + System.IO.Path.Combine("AssetBundles", Utility.GetPlatformName());
			basePath = basePath.Replace("\\", "/");
			
			Debug.Log("---------------"+basePath);
			// models不存在，则创建该目录
			if (!Directory.Exists (basePath + "/models")) {
				Directory.CreateDirectory (basePath + "/models");
			}
			
			jsonData = "{'AR':[";	
			int modelId=1;
			StreamReader sr=null;
			
			sr =File.OpenText (basePath + "/models/" + "/models.manifest");
	        string line;
	        while((line=sr.ReadLine())!=null)
	        {
	       		// Manifest entries are lines that start with exactly six spaces and "Name: ". Each
	       		// one gets the next id from 1 and a file URL, with ".zip" appended when a zip file
	       		// sits beside it. The JSON is built by hand with a comma before every entry after
	       		// the first.
	       		if (line.IndexOf("      Name: ") == 0) {
	       			string name = line.Replace("      Name: ", string.Empty);
	       			if (string.Equals (name, "luafiles")) {
						continue;
					}
					AssetModel mm = new AssetModel();
					mm.name = name;
					mm.id = modelId;
					mm.url = "file:///" + basePath + "/models/" + name;
					mm.urlMd5=string.Empty;
					mm.ext=string.Empty;
					if(File.Exists(basePath+"/models/"+name+".zip")){
						mm.ext="zip";
						mm.url = mm.url + "." + mm.ext;
					}
					modelInfoList.Add(mm);
					if(modelId>1){
						jsonData =jsonData+",";
					}
					jsonData += "{\"id\":"+mm.id+",\"name\":\"" + mm.name+"\",\"url\":\""+ mm.url+"\",\"urlMd5\":\""+ mm.urlMd5 +"\",\"ext\":\""+mm.ext+"\",\"u3d_type\":\"\",\"version\":100}";
					modelId++;
	       		}
	        }
			jsonData += "]}";
			sr.Close();
			sr.Dispose();
			loader.Initialize(jsonData);
		}
		// The first model is the default; an empty list makes this index throw.
		current_id = 1;
		// 默认装载第一个模型
		loader.InstantiateNewInstance(modelInfoList[current_id-1].id);
	}

	/// <summary>
	/// Orders by ascending id and clamps the result to -1, 0 or 1. For example, ids 90 and 100 give
	/// -10, which returns -1.
	/// </summary>
	private static int CompareListBig(AssetModel _a , AssetModel _b ) 
	{ 
		int _result = _a.id - _b.id;
		if(_result<0)return -1; 
		else if(_result>0) return 1; 
		return 0; 
	} 
	
	/// <summary>
	/// controlRW is the active mode and newControlRW a pending request; RW_UNCHANGED means nothing
	/// is pending. setControlRW parses the string, so "0" requests recording and non-numeric text
	/// throws. The request is applied in Update only after face data is done.
	/// </summary>
	private const int RW_UNCHANGED = -2;
	private const int RW_STOP = -1;
	private const int RW_RECORD = 0;
	private const int RW_PLAY = 1;
	private static int controlRW = RW_PLAY;
	private static int newControlRW = RW_UNCHANGED;
	public static void setControlRW(string status){
		newControlRW = int.Parse(status);
	}

	private int current_id = 1;

	void Awake () {

	}
	void Start ()
	{
		// Movie
		Movie_start ();

		// Replaces the serialized reference with the AssetLoader found on an object named
		// AssetsLoader; if that object is absent, GetComponent is called on null and throws.
		loader = GameObject.Find("AssetsLoader").GetComponent<AssetLoader>();
		Vectrosity_Start ();
	}

	/// <summary>
	/// Stages: 0 downloads from the server, 1 copies from StreamingAssets, 2 is a final check, and
	/// 99 means done. A failed stage moves on to the next one.
	/// </summary>
	private int checkFaceData = 0;
	private void GetFaceDataFiles(){
		string dPath = Application.persistentDataPath + "/facedata/";
		string sPath = string.Empty;
		if (!Directory.Exists (dPath)) {
			Directory.CreateDirectory(dPath);
		}
		
		string operatingSystem = SystemInfo.operatingSystem;
		// 拷贝到Android目录
		if(checkFaceData==0){
			sPath = "http://api.quavovan.example/liveBack/resource/msqrd_assets/priradex_face/facedata";
			StartCoroutine(SynLoad(sPath,dPath));
		}else if(checkFaceData==1){
			sPath = Application.streamingAssetsPath + "/facedata";
			// File.Exists only sees plain file paths; when it is false, this stage is skipped
			// without a request.
			if(!File.Exists(sPath)){
				checkFaceData++;
				return;
			}
			if (operatingSystem.IndexOf("Windows") >= 0) {
				sPath = "file:///"  + sPath;
			}
			StartCoroutine(SynLoad(sPath,dPath));
		}else if(checkFaceData==2){
			Debug.Log("HHHHHHHHHHHHHHHHHHHHHHHH_______________________3__________");
			// Either way the stage ends at 99; Update then continues, and playback opens the file
			// only if it exists.
			if(File.Exists(dPath+"/facedata")){
	        	checkFaceData = 99;
	        	return;
	       	}
			checkFaceData = 99;
	   }
	}

	private System.IO.FileStream fs;
	private System.IO.BinaryReader rd;
	private System.IO.BinaryWriter wr;
	private int faceFrames = 0;
	private bool setVideoRender;
	private double w_timestamp;
	private double r_timestamp;
	
	/// <summary>
	/// False while a download runs, so Update does not start a second SynLoad.
	/// </summary>
	private bool canSynLoad = true;

	private System.Collections.IEnumerator SynLoad(string sPath,string dPath){
		
		canSynLoad = false;
		// Writes the response to persistentDataPath/facedata/facedata, which is the same file that
		// playback reads. Success jumps to 99; failure moves to the next stage.
		using (WWW www = new WWW(sPath)) {
			yield return www;
			if(www.error==null){
				byte[] results = www.bytes;
				
				File.WriteAllBytes(dPath + "/facedata", results);
				
				checkFaceData = 99;
			}
			else{
				checkFaceData++;
			}
		}
		canSynLoad = true;
	}

	private float old_y = 0f;
	private float new_y = 0f;
	private float max_y = 0f;
	private float min_y = 0f;
	private float d_y = 0f;
	private int shakeCount = 0;
	private int dispButton = 0;

	public void playMyVideo ()
	{
	}

	void Update ()
	{
		new_y = Input.acceleration.y;
		d_y = new_y - old_y;
		old_y = new_y;
		
		// Until face data is settled, nothing below runs: no mode change, recording, playback or
		// drawing.
		if (checkFaceData != 99) {
			// 检查faceData数据
			if(checkFaceData>=0 && canSynLoad){
				GetFaceDataFiles();
			}
			return;
		}

		// C# record operate
		if (newControlRW != RW_UNCHANGED) {
			if (wr != null) {
				wr.Close ();
				wr = null;
			}
			if (rd != null) {
				rd.Close ();
				rd = null;
			}
			if (fs != null) {
				fs.Close ();
				fs = null;
			}
			controlRW = newControlRW;
			newControlRW = RW_UNCHANGED;
		}

		operatingSystem = SystemInfo.operatingSystem;
		// 只在adnroid系统运行
		if (operatingSystem.IndexOf("Android") >= 0 && SDK.canDoSDK() && controlRW!=RW_RECORD) {
			return;
		}
		
		// 如果暂停录制和播放，then Return.
		if (controlRW == RW_STOP) {
			return;
		}

		// Recording opens a new file with a yyyy-MM-dd-HHmmss suffix, so it never overwrites the
		// playback file. Playback opens the fixed file only if it exists; otherwise fs stays null
		// and the open, including the timestamp reset, is retried every frame.
		if (fs == null) {

			string dp = Application.persistentDataPath + "/facedata";
			if(!Directory.Exists(dp)){
				Directory.CreateDirectory(dp);
			}
			string fp = dp + "/facedata";
			if (controlRW == RW_RECORD){
				fp = fp + "_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss");
				fs = File.OpenWrite(fp);
				wr = new BinaryWriter(fs);
				w_timestamp = DateTimeToStamp(DateTime.Now);
			}else{
				// 如果开始了播放视频，
				playMyVideo();
				if (File.Exists(fp)) {
					fs = File.OpenRead(fp);
					rd = new BinaryReader(fs);
				}
				r_timestamp = DateTimeToStamp(DateTime.Now);
			}
		}

		// Record layout: a double of elapsed ms and an int flag. When the flag is 1, it is
		// followed by ints for degree, width, height, mirror and faceCount, 808 outline values
		// (101 points × x,y × 4 faces), 16 rect values, 12 orientation doubles and the aspect
		// double. Flag 0 writes nothing more. The reader below must match this order and these
		// types exactly.
		if (fs != null && wr != null) {
			
			double timestamp = DateTimeToStamp(DateTime.Now) - w_timestamp;
			wr.Write(timestamp);
			
			if (FaceDetector.isFaceDataReady) {
				wr.Write(1);
				wr.Write(FaceDetector.faceData.degree);
				wr.Write(FaceDetector.faceData.width);
				wr.Write(FaceDetector.faceData.height);
				wr.Write(FaceDetector.faceData.mirror);
				wr.Write(FaceDetector.faceData.faceCount);
				
				for (int i=0;i<FACE_OUTLINE_POINT_COUNT*2*4;i++){
					wr.Write(FaceDetector.faceData.faceOutlinePoint[i]);
				}
				for (int i=0;i<4*4;i++){
					wr.Write(FaceDetector.faceData.faceDetectRect[i]);
				}
				// 方向
				for (int i=0;i<4*3;i++){
					wr.Write((double)FaceDetector.faceData.faceOrientation[i]);
				}
				
				wr.Write((double)VideoRender.mAspectScaleRate);
				
			} else {
				wr.Write(0);
			}

			wr.Flush();
		}

		// Playback consumes one record per Update; the recorded timestamp is read but does not set
		// the pace.
		if (fs != null && rd != null) {

			double timestamp = DateTimeToStamp(DateTime.Now) - r_timestamp;

			double recordedTimestamp = 0;
			int isDetected = -1;
			try{
			 	recordedTimestamp = rd.ReadDouble();
			 	isDetected= rd.ReadInt32();
			 }catch(EndOfStreamException){
				 // At end of file it rewinds and rereads the first record, so playback loops;
				 // faceFrames and r_timestamp restart.
				 rd.BaseStream.Seek(0, SeekOrigin.Begin);
				 recordedTimestamp = rd.ReadDouble();
				 isDetected= rd.ReadInt32();
				 faceFrames = 0;
				 r_timestamp = DateTimeToStamp(DateTime.Now);
			 }

			if (isDetected == 1) {
				faceFrames ++;

				FaceData fd = new FaceData();
				fd.degree = rd.ReadInt32();
				fd.width = rd.ReadInt32();
				fd.height = rd.ReadInt32();
				fd.mirror = rd.ReadInt32();
				fd.faceCount = rd.ReadInt32();

				// The canvas is found by name once and hidden for records that hold zero faces.
				if (canvas == null){
                    canvas = GameObject.Find("VectorCanvas");
				}
				if (fd.faceCount == 0){
					//没检测到人脸的话就不显示vectro的画布了
					if (canvas != null){
						canvas.SetActive(false);
					}
				}else{
					//画布显示
					if (canvas != null){
						canvas.SetActive(true);
					}
				}

				for (int i=0;i<FACE_OUTLINE_POINT_COUNT*2*4;i++){
					fd.faceOutlinePoint[i]= rd.ReadInt32();
				}
				for (int i=0;i<4*4;i++){
					fd.faceDetectRect[i]= rd.ReadInt32();
				}
				for (int i=0;i<4*3;i++){
					fd.faceOrientation[i]= (float)rd.ReadDouble();
				}

				VideoRender.mAspectScaleRate = (float)rd.ReadDouble();

				FaceDetector.faceData = fd;

				// The center is set once from the first record while centerX is 0; a width of 720
				// >> 1 gives 360.
				if (FaceDetector.centerX == 0){
					FaceDetector.centerX = FaceDetector.faceData.width >> 1;
					FaceDetector.centerY = FaceDetector.faceData.height >> 1;
				}

				FaceDetector.isFaceDataReady = true;

				Test_action();
			} else {
				FaceDetector.isFaceDataReady = false;
			}

		}
		Vectrosity_Update ();
	}

	/// <summary>
	/// Test
	/// </summary>
	public void Test_action(){
		// The face width serves as the scale for the eye thresholds; isEyeOpen writes its
		// measurement to the log.
		float faceScale = FaceDetector.getFaceScale(0);//恰好是人脸宽
		FaceDetector.isMouthOpen(0,faceScale);//判断嘴没有张开
		isEyeOpen(0, 42,48,faceScale);
		isEyeOpen(0, 54,60,faceScale);
	}

	public const int FACE_OUTLINE_POINT_COUNT = 101;

	/// <summary>
	/// EYE_OPEN_THRESHOLD
	/// </summary>
	private const float EYE_OPEN_THRESHOLD = 0.2f;

	/// <summary>
	/// 42/48或54/60
	/// </summary>
	/// <returns><c>true</c>, if eye open was ised, <c>false</c> otherwise.</returns>
	/// <param name="point1">Point1.</param>
	/// <param name="point2">Point2.</param>
	public bool isEyeOpen(int faceIdx, int point1, int point2,float scale){
		
		if (!FaceDetector.isFaceDataReady)
			return false;

		// Points are stored as faceIdx*202 + point*2 for x, with y next. For face 0, point 42
		// reads 84 and 85, and point 48 reads 96 and 97.
		float f_x = FaceDetector.faceData.faceOutlinePoint[Test_ARandFace.FACE_OUTLINE_POINT_COUNT*2*faceIdx + point1*2];
		float f_y = FaceDetector.faceData.faceOutlinePoint[Test_ARandFace.FACE_OUTLINE_POINT_COUNT*2*faceIdx + point1*2 + 1];
		Vector2 pointa = new Vector2(f_x, f_y);

		f_x = FaceDetector.faceData.faceOutlinePoint[Test_ARandFace.FACE_OUTLINE_POINT_COUNT*2*faceIdx + point2*2];
		f_y = FaceDetector.faceData.faceOutlinePoint[Test_ARandFace.FACE_OUTLINE_POINT_COUNT*2*faceIdx + point2*2 + 1];
		Vector2 pointb = new Vector2(f_x, f_y);

		float disA =  Vector2.Distance(pointa, pointb)*VideoRender.mAspectScaleRate;

		// Dividing by cos(|pitch|) undoes the vertical shrink of a tilted head: at 60° the cosine
		// is 0.5, so the distance doubles. With scale 200, the threshold is 0.2*200 = 40.
		float disA_compPitch = disA / Mathf.Cos(Mathf.Abs(FaceDetector.getPitch(faceIdx)) * Mathf.Deg2Rad); //除以cos俯仰角，补偿由俯仰角而来的收缩
		Debug.Log("                             Eye("+point1+","+point2+")___disA=" + disA_compPitch + "/" + Test_ARandFace.EYE_OPEN_THRESHOLD+"*"+scale + "=" + Test_ARandFace.EYE_OPEN_THRESHOLD*scale + "/" +(disA_compPitch > Test_ARandFace.EYE_OPEN_THRESHOLD * scale));
		return disA_compPitch > Test_ARandFace.EYE_OPEN_THRESHOLD * scale;
	}

	/// <summary>
	/// 获得要绘制的点
	/// </summary>
	/// <returns>The face point.</returns>
	/// <param name="faceIdx">Face index.人脸编号</param>
	/// <param name="pointIdx">Point index.编号</param>
	public Vector3 getFacePoint(int faceIdx, int pointIdx){
		
		if (!FaceDetector.isFaceDataReady) {

			return new Vector3(0, 0, 0);
		}
		
		int x = FaceDetector.faceData.faceOutlinePoint[Test_ARandFace.FACE_OUTLINE_POINT_COUNT*2*faceIdx + pointIdx*2];
		int y = FaceDetector.faceData.faceOutlinePoint[Test_ARandFace.FACE_OUTLINE_POINT_COUNT*2*faceIdx + pointIdx*2 + 1];
		int point_x = 0;
		int point_y = 0;
		
		// Rotates by degree, negates x when mirrored, scales from 720×1280 to the screen (integer
		// multiply before divide) and measures x from the right edge. For example, degree 90 on
		// 1080×1920 turns (100,200) into (-200,100), then (-300,150), then x = 1080-(-300) = 1380.
		if (FaceDetector.faceData.degree == 90)
		{
			point_x = -y;
			point_y = x;
		}
		else if (FaceDetector.faceData.degree == 180)
		{
			point_x = -x;
			point_y = -y;
		}
		else if (FaceDetector.faceData.degree == 270)
		{
			point_x = y;
			point_y = -x;
		}
		else
		{
			point_x = x;
			point_y = y;
		}
		
		if (FaceDetector.faceData.mirror == 1)
		{
			point_x = -point_x;
		}
		
		point_x = point_x * Screen.width / 720;
		point_y = point_y * Screen.height / 1280;
		point_x = Screen.width - point_x;

		return new Vector3(point_x, point_y, 0);
	}

	/// <summary>
	/// Closes whichever writer, reader and stream are still open.
	/// </summary>
	void OnDestroy(){
		if (wr != null) {
			wr.Close();
		}
		if (rd != null) {
			rd.Close();
		}
		if (fs != null) {
			fs.Close();
		}
	}

	/// <summary>
	/// Appending seven zeros turns seconds into ticks: "5" becomes 50,000,000 ticks, which is 5 s
	/// after the local-time epoch.
	/// </summary>
	private DateTime StampToDateTime(string timeStamp){
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long ticks = long.Parse(timeStamp + "0000000");
		TimeSpan toNow = new TimeSpan(ticks);
		return startTime.Add(toNow);
	}

	/// <summary>
	/// Milliseconds since the local-time epoch. Recording and playback use only differences between
	/// two calls, so the zone offset cancels.
	/// </summary>
	private double DateTimeToStamp(DateTime time){
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		return (time - startTime).TotalMilliseconds;
	}

	// Movie
	public void Movie_start(){
	}
	
	private GameObject canvas;
	private Vector3 facePoint;
	/// <summary>
	/// One VectorLine per drawn point at index face*101+point. The 404 slots cover 4 faces × 101
	/// points; face 1, point 5 uses slot 106.
	/// </summary>
	private VectorLine[] pots = new VectorLine[404];
	
	private void Vectrosity_Start()
	{
	}

	private void Vectrosity_Update(){
		if (FaceDetector.isFaceDataReady)
		{
			// Draws all 101 points of every detected face each frame; without face data it only
			// logs.
			for (int i = 0; i < FaceDetector.faceData.faceCount; ++i)
			{
				for (int j = 0; j < Test_ARandFace.FACE_OUTLINE_POINT_COUNT; ++j)
				{
					draw_pots (i,j,1, Color.red);
				}
			}
		} else {
			Debug.Log ("FaceDetector.isFaceDataReady==============" + FaceDetector.isFaceDataReady);
		}
	}

	/// <summary>
	/// Draws the Vectro Help point.
	/// </summary>
	/// <param name="face_index">人脸编号</param>
	/// <param name="pot_index">点编号</param>
	/// <param name="color">颜色.</param>
	private void draw_pots(int face_index, int pot_index,int size, Color32 color){
		facePoint = getFacePoint(face_index, pot_index);
		Vector2 screenPoint = new Vector2 ((int)facePoint.x,(int)facePoint.y);
		
		
		int cur_index = (face_index) * Test_ARandFace.FACE_OUTLINE_POINT_COUNT + (pot_index);
		// Each line is created once, and its color is fixed at creation, so a different color in
		// later calls has no effect.
		if (pots [cur_index] == null) {
			pots [cur_index] = new VectorLine ("Square", new List<Vector2> (8), null, 3.0f, LineType.Discrete,Joins.Weld);
			pots [cur_index].name = "pot" + face_index + "_" + pot_index;
			pots [cur_index].SetColor (color);
		}
		
		// Each frame the line is reset to a size×size square spanning (x-size, y-size) to (x, y).
		pots [cur_index].MakeRect (new Rect ((int)screenPoint.x-size, (int)screenPoint.y-size, size,size));
		pots [cur_index].Draw ();
	}
}
