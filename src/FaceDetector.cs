using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The face results that the host hands to NativeBridge, read by the face scripts. Points are in
/// frame pixels; fetchPoint turns them into preview units through VideoRender.mAspectScaleRate.
/// </summary>
public static class FaceDetector
{
	private const int FACE_OUTLINE_POINT_COUNT = 101;
	// A mouth height (bottom lip to the middle of the corners) above this share of the face width
	// counts as open.
	private const float MOUTH_OPEN_THRESHOLD = 0.15f;

	private struct FaceDataParam{
		public int degree;
		public int width;
		public int height;
		public int mirror;
		public int faceCount;
		public IntPtr faceOutlinePoint;
		public IntPtr faceDetectRect;
		public IntPtr faceOrientation;
	}

	public static FaceData faceData = new FaceData();
	public static bool isFaceDataReady;
	public static float centerX, centerY;

	public static bool HasFace {
		get { return isFaceDataReady && faceData.faceCount > 0; }
	}

	public static void OnFaceDetected(IntPtr result) {
		FaceDataParam t = (FaceDataParam)Marshal.PtrToStructure(result, typeof(FaceDataParam));
		faceData.degree = t.degree;
		faceData.width = t.width;
		faceData.height = t.height;
		faceData.mirror = t.mirror;
		faceData.faceCount = t.faceCount;
		// With no face the pointers may be null, and the arrays keep the last face found.
		if (t.faceCount > 0) {
			faceData.setOutlinePoint(t.faceOutlinePoint);
			faceData.setDetectRect(t.faceDetectRect);
			faceData.setOrientation(t.faceOrientation);
		}
		centerX = t.width >> 1;
		centerY = t.height >> 1;
		isFaceDataReady = true;
		SDK.UnityOnFaceDetected(t.faceCount > 0);
	}

	public static void resetCurrentFace() {
		faceData = new FaceData();
		isFaceDataReady = false;
	}

	private static Vector2 rawPoint(int faceIdx, int pointIdx) {
		int i = faceIdx * FACE_OUTLINE_POINT_COUNT * 2 + pointIdx * 2;
		return new Vector2(faceData.faceOutlinePoint[i], faceData.faceOutlinePoint[i + 1]);
	}

	/// <summary>
	/// Frame-centred with y up, scaled to preview units, then the frame rotation and mirroring
	/// undone, as FaceDetectManager.fetchPoint does.
	/// </summary>
	public static Vector3 fetchPoint(int faceIdx, int pointIdx) {
		Vector2 p = rawPoint(faceIdx, pointIdx);
		float x = (p.x - centerX) * VideoRender.mAspectScaleRate;
		float y = (centerY - p.y) * VideoRender.mAspectScaleRate;
		float faceX, faceY;
		if (faceData.degree == 90) {
			faceX = -y;
			faceY = x;
		} else if (faceData.degree == 180) {
			faceX = -x;
			faceY = -y;
		} else if (faceData.degree == 270) {
			faceX = y;
			faceY = -x;
		} else {
			faceX = x;
			faceY = y;
		}
		if (faceData.mirror == 1) {
			faceX = -faceX;
		}
		return new Vector3(faceX, faceY, 0);
	}

	public static Vector3 fetchPoint(int faceIdx, int pointIdx, float z) {
		Vector3 p = fetchPoint(faceIdx, pointIdx);
		p.z = z;
		return p;
	}

	public static float getRaw(int faceIdx) {
		return faceData.faceOrientation[faceIdx * 3];
	}

	public static float getPitch(int faceIdx) {
		return faceData.faceOrientation[faceIdx * 3 + 1];
	}

	public static float getRoll(int faceIdx) {
		return faceData.faceOrientation[faceIdx * 3 + 2];
	}

	/// <summary>
	/// Distance of the outline points 1 and 17 in frame pixels.
	/// </summary>
	public static float getFaceWidth(int faceIdx) {
		return Vector2.Distance(rawPoint(faceIdx, 1), rawPoint(faceIdx, 17));
	}

	public static float getFaceScale(int faceIdx) {
		return getFaceWidth(faceIdx) * VideoRender.mAspectScaleRate;
	}

	/// <summary>
	/// scale is the face width in preview units (getFaceScale). The height is divided by the cosine
	/// of the pitch, which makes up for the height a tilted head shrinks, as Test_ARandFace.isEyeOpen
	/// does.
	/// </summary>
	public static bool isMouthOpen(int faceIdx, float scale) {
		Vector2 corners = Vector2.Lerp(rawPoint(faceIdx, 89), rawPoint(faceIdx, 93), 0.5f);
		float height = Vector2.Distance(rawPoint(faceIdx, 87), corners) * VideoRender.mAspectScaleRate;
		return height / Mathf.Cos(Mathf.Abs(getPitch(faceIdx)) * Mathf.Deg2Rad) > MOUTH_OPEN_THRESHOLD * scale;
	}
}
