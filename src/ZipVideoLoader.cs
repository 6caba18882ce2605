/*
 * Plays an MP4 named after this GameObject from persistentDataPath through an AVPro MediaPlayer,
 * either at Start when autoStart is set or on each IntervalClick, then sends IntervalClickSound to
 * this object's components.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// 跟随工程中的视频播放器组件VideoRender原理差不多进行修改
/// 加载模型目录下的Mp4！
/// </summary>
public class ZipVideoLoader : MonoBehaviour {
	[SerializeField]
	private RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer;
	private string modelName;
	private string videoPath;
	private int clickCount;

	public bool autoStart = false;

	// Use this for initialization
	void Start () {
		modelName = transform.name;
		// An object named cat plays <persistentDataPath>/<osDir>/cat/cat.mp4.
		videoPath = Application.persistentDataPath + "/" + LuaConst.osDir + "/" + modelName + "/" + modelName + ".mp4";
		Debug.Log("-=-=-=-=-=-=-=-=--==-=" + videoPath);

		if(autoStart){
			StartPlayVideo();
		}
	}
	
	public void IntervalClick () {
		StartPlayVideo();
	}

	private void StartPlayVideo(){
		mediaPlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL,videoPath,true);
		// 改为调用声音处理
		SendMessage("IntervalClickSound");
	}
}
