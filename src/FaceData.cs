/*
 * Holds one frame of face results, copied from native memory into fixed arrays sized for four
 * faces. faceCount must be set before the set calls, since it fixes how many values each one
 * copies.
 */
using System;
using System.Runtime.InteropServices;

public class FaceData
{


	public int degree;
	public int width;
	public int height;
	public int mirror;
	
	public int faceCount;
	public int[] faceOutlinePoint;
	public int[] faceDetectRect;
	public float[] faceOrientation;

	public FaceData ()
	{
		// Sizes per face are 202 outline ints (101 points × 2), 4 rect ints and 3 orientation
		// floats, each multiplied by four faces.
		faceOutlinePoint = new int[808];
		faceDetectRect = new int[16];
		faceOrientation= new float[12];
	}




	public void setOutlinePoint(IntPtr faceOutlinePointPtr ){
		Marshal.Copy (faceOutlinePointPtr, faceOutlinePoint, 0, faceCount * 101 * 2);
	}

	public void setDetectRect(IntPtr faceDetectRectPtr ){
		Marshal.Copy (faceDetectRectPtr, faceDetectRect, 0,  faceCount * 4);
	}
	public void setOrientation(IntPtr faceOrientationPtr ){
		Marshal.Copy (faceOrientationPtr, faceOrientation, 0,  faceCount * 3);
	}

	public bool isNotNull(){
		return faceCount > 0;
	}

	




	
}
