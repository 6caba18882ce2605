using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Shows the host's camera frames on the preview's renderer (the object "VideoRender").
/// </summary>
public class VideoRender : MonoBehaviour
{
	/// <summary>
	/// Preview units per frame pixel; FaceDetector scales face points with it.
	/// </summary>
	public static float mAspectScaleRate = 1;

	private struct FrameData{
		public int width;
		public int height;
		public IntPtr rgba;
	}

	private Texture2D mTexture;

	public void CameraRender(IntPtr frameData) {
		FrameData f = (FrameData)Marshal.PtrToStructure(frameData, typeof(FrameData));
		// A new texture only when the frame size changes.
		if (mTexture == null || mTexture.width != f.width || mTexture.height != f.height) {
			mTexture = new Texture2D(f.width, f.height, TextureFormat.RGBA32, false);
			GetComponent<Renderer>().material.mainTexture = mTexture;
		}
		mTexture.LoadRawTextureData(f.rgba, f.width * f.height * 4);
		mTexture.Apply();
		mAspectScaleRate = FaceARUtil.PreviewHeight / f.height;
	}

	public void EnableBlur(bool enable) {
		GetComponent<Renderer>().material.SetFloat("_Blur", enable ? 1 : 0);
	}

	public void PauseAudio(bool pause) {
		AudioListener.pause = pause;
	}
}
