using UnityEngine;

/// <summary>
/// 与AR素材App、AR视频直播App通信
/// 本类所有方法为static方法，方便外部方便调用，以免每次实例化本类对象或重新获取静态变量
/// </summary>
public class SDK {

	public static string packageName = string.Empty;

	public enum AssetStatus { Success, Downloading, Fail }

	#region *** The UnityPlayerActivity REF and SDK classes REF

	/// <summary>
	/// "UnityPlayer"是Unity内置类的名字，"com.unity3d.player.UnityPlayer"是一个预定义的类名称，
	/// 通过该AndroidJavaClass的getStatic方法访问UnityPlayerActivity,其中'currentActivity'是一个常量
	/// </summary>
	private static AndroidJavaObject mediator;
	/// <summary>
	/// Gets the UnityPlayerActivity
	/// 返回类型：AndroidJavaObject -> 通过AJO对象，可以call静态、实例方法
	/// </summary>
	public static AndroidJavaObject Mediator
	{
		// The Java lookup runs only while packageName is still empty. Once a package name has been
		// read, it is never retried. A host whose package differs from the expected one therefore
		// leaves mediator null for the rest of the run, and every callback below becomes a no-op.
		get{
			// To get the package name first
			if (mediator == null && Equals(packageName, string.Empty)){
				// A Java-side failure is swallowed. If it happens before packageName is set, the
				// next access to Mediator tries again.
				try{
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					if (jc != null){
						mediator = jc.GetStatic<AndroidJavaObject>("currentActivity");
						AndroidJavaObject jo = mediator.Call<AndroidJavaObject>("getPackageName");
						packageName = jo.Call<string>("toString");
						// Only the expected package keeps the activity reference. packageName
						// stays set either way, and that is what stops further lookups.
						if (!Equals(packageName, "com.quavovan.wt")){
							mediator = null;
						}
					}
				}
				catch (System.Exception) {
				}
			}
			return mediator;
		}
	}

	#endregion

	#region *** Own callback methods 

	/// <summary>
	/// 此方法将被人脸识别SDK在Update中调用，表示递送此帧是否有人脸
	/// </summary>
	/// <param name="detected">If set to <c>true</c> [detected].</param>
	public static void UnityOnFaceDetected(bool detected){
		// Without a host activity the call is skipped silently. Mediator is read twice, but after
		// the first lookup that is only a field read.
		if (Mediator != null){
			Mediator.Call("UnityOnFaceDetected", detected);
		}
	}

	/// <summary>
	/// 素材状态发生变化时，通知App
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="status">Status.</param>
	public static void UnityOnAssetStatusChange(int id, int status){
		if (Mediator != null){
			Mediator.Call("UnityOnAssetStatusChange", id, status);
		}
		// The log line runs whether or not the host received the call.
		Debug.Log("UnityOnAssetStatusChange called.");
	}

	/// <summary>
	/// 当用户正在和Assets模型交互，需要暂停播放当前的模型自带播放音源设备时，触发该方法。该方法接收一个布尔参数，布尔参数为true时暂停播放、否则就开始播放。
	/// Unitys the on assets audio pause.
	/// </summary>
	/// <param name="hasSound">If set to <c>true</c> has sound.</param>
	public static void UnityOnAssetsAudioPause(bool hasSound){
		if (Mediator != null){
			Mediator.Call("UnityOnAssetsAudioPause", hasSound);
		}
		Debug.Log("UnityOnAssetsAudioPause called.");
	}

	/// <summary>
	/// 双击手机屏幕，触发该方法
	/// Unitys the on double click.
	/// </summary>
	public static void UnityOnDoubleClick(){
		if (Mediator != null){
			Mediator.Call("UnityOnDoubleClick");
		}
		Debug.Log("UnityOnDoubleClick called.");
	}

	/// <summary>
	/// 长按手机屏幕(没在UI上点击)，触发该方法
	/// Unitys the on long press.
	/// </summary>
	public static void UnityOnLongPress(){
		if (Mediator != null){
			Mediator.Call("UnityOnLongPress");
		}
		Debug.Log("UnityOnLongPress called.");
	}

	/// <summary>
	/// 接收函数回掉方法
	/// Fires the method callback.
	/// </summary>
	/// <param name="methodName">Method name.</param>
	public static void FireMethodCallback(string methodName){
		if (Mediator != null){
			Mediator.Call("FireMethodCallback", methodName);
		}
		Debug.Log("FireMethodCallback called.");
	}

	/// <summary>
	/// 上送场景名称，开启场景对应的素材
	/// Unitys the on scene initialize.当场景初始化时，将发送场景名称，以便加载场景对应的模型。
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public static void UnityOnSceneInitialize(string sceneName){
		if (Mediator != null){
			Mediator.Call("UnityOnSceneInitialize", sceneName);
		}
		Debug.Log("UnityOnSceneInitialize called." + "SceneName" + sceneName);
	}

	/// <summary>
	/// 开始录制和结束录制，用于系统做一些相应的操作和控制资源状态
	/// On record ready.
	/// </summary>
	public static void OnRecordReady(){
		if (Mediator != null){
			Mediator.Call("OnRecordReady");
		}
		Debug.Log("OnRecordReady called.");
	}

	/// <summary>
	/// 单击手机屏幕，触发该方法
	/// Unitys the on single click.
	/// </summary>
	public static void UnityOnSingleClick(){
		if (Mediator != null){
			Mediator.Call("UnityOnSingleClick");
		}
		Debug.Log("UnityOnSingleClick called.");
	}

	/// <summary>
	/// 发送素材版本号
	/// Unitys the send version.
	/// </summary>
	/// <param name="version">Version.</param>
	public static void UnitySendVersion(string version){
		if (Mediator != null){
			Mediator.Call("UnitySendVersion", version);
		}
		Debug.Log("UnitySendVersion called." + version);
	}

	/// <summary>
	/// 设置是否上送蒙娜丽莎贴纸
	/// </summary>
	/// <param name="s">S.</param>
	public static void MonaLisaMode(string s){
		if (Mediator != null){
			Mediator.Call("MonaLisaMode", s);
		}
		Debug.Log("MonaLisaMode called = " + s);
	}

	/// <summary>
	/// App通过该方式，获取Unity中模型加载状态
	/// Unitys the model status.
	/// </summary>
	/// <param name="s">S.</param>
	public static void UnityModelStatus(string s){
		if (Mediator != null){
			Mediator.Call("UnityModelStatus", s);
		}
		Debug.Log("UnityModelStatus called = " + s);
	}

	#endregion

	/// <summary>
	/// Determines whether the Android host is available.
	/// </summary>
	/// <returns><c>true</c> if this instance can do sdk; otherwise, <c>false</c>.</returns>
	public static bool canDoSDK(){
		// The recording, playback and debug GUI paths branch on this to tell running inside the
		// host from standalone testing.
		if (Mediator != null) {
			return true;
		}
		return false;
	}

}
