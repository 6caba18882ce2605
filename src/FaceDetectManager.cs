/*
 * Registers a static native callback that copies face-tracking results into a managed FaceData,
 * then uses that data each frame to place a head-top prefab. The flow is: Awake stores the
 * singleton, Start registers the callback and instantiates the prefab, the callback fills
 * _faceData and sets mRecFaceData, and Update either hides the head-top anchor or scales, rotates
 * and positions it. Outline points are converted to image-centred coordinates, then rotated by the
 * camera degree and mirrored.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using AOT;

public class FaceDetectManager : MonoBehaviour
{
	private delegate void FaceDataCallbcak(System.IntPtr faceData); 

	[DllImport("unity-transfer-lib",EntryPoint = "setFaceTransferByUnity")]
	private static extern void setFaceTransferByUnity(FaceDataCallbcak cb);

	private const int MAX_FACE_COUNT = 4;
	private const int FACE_OUTLINE_POINT_COUNT = 101;
	private static FaceDetectManager instance;
	/// <summary>
	/// Holding the delegate in a static field keeps it reachable, so the pointer handed to native
	/// code stays valid.
	/// </summary>
	private static FaceDataCallbcak faceDataCallback = OnFaceData;

	[SerializeField]
	public GameObject _headTopAnchor;
    [SerializeField]
	public GameObject _noseAnchor;
	[SerializeField]
	public GameObject _eyeAnchor;
	[SerializeField]
	public GameObject _neckAnchor;
	[SerializeField]
	public GameObject _mouthLeftAnchor;

	/// <summary>
	/// The fields are copied in declaration order by Marshal.PtrToStructure, so their order and
	/// types must match the native layout.
	/// </summary>
	private struct FaceDataParam{
		public int degree;
		public int width;
		public int height;
		public int mirror;
		public int faceCount;
		public System.IntPtr faceOutlinePoint ;
		public System.IntPtr faceDetectRect ;
		public System.IntPtr faceOrientation ;

		public bool isNotNull() {
			return faceCount > 0;
		}
	}

	public class FaceData{
		public int degree;
		public int width;
		public int height;
		public int mirror;
		public int faceCount;
		public int[] faceOutlinePoint ;
		public int[] faceDetectRect ;
		public float[] faceOrientation ;
		
		public FaceData() {
			// Points are stored as interleaved x,y pairs, 101 per face; with at most 4 faces that
			// is 808 ints.
			faceOutlinePoint = new int[MAX_FACE_COUNT*FACE_OUTLINE_POINT_COUNT*2] ;
			faceDetectRect = new int[MAX_FACE_COUNT*4] ;
			faceOrientation = new float[MAX_FACE_COUNT*3];
		}

		public void setOutlinePoint (System.IntPtr faceOutlinePointPtr ){
			// Only faceCount faces are copied, and faceCount must not exceed MAX_FACE_COUNT or the
			// copy overruns the array.
			Marshal.Copy(faceOutlinePointPtr ,faceOutlinePoint , 0 , faceCount*FACE_OUTLINE_POINT_COUNT*2);
		}

		public void setDetectRect(System.IntPtr faceDetectRectPtr){
			Marshal.Copy(faceDetectRectPtr ,faceDetectRect , 0 , faceCount * 4  );
		}

		public void setOrientation (System.IntPtr faceOrientationPtr ){
			Marshal.Copy(faceOrientationPtr ,faceOrientation , 0 , faceCount * 3  );
		}

		public bool isNotNull() {
			return faceCount > 0;
		}
	}
	public FaceData _faceData;

	[AOT.MonoPInvokeCallback(typeof(FaceDataCallbcak))]
	private static void OnFaceData(System.IntPtr faceData)  
	{ 
		// This relies on Awake having set instance; registration happens in Start, which runs
		// after Awake.
		if(instance._faceData == null) {
			instance._faceData = new FaceData();
		}
		FaceDataParam t = (FaceDataParam)Marshal.PtrToStructure(faceData, typeof(FaceDataParam));
		// faceCount is written even when it is zero, so Update sees no face while the older arrays
		// are left untouched.
		instance._faceData.faceCount = t.faceCount;
		if(t.faceCount > 0) {
			instance._faceData.degree = t.degree;
			instance._faceData.width = t.width;
			instance._faceData.height = t.height;
			instance._faceData.mirror = t.mirror;
			instance._faceData.faceCount = t.faceCount;
			instance._faceData.setOutlinePoint(t.faceOutlinePoint);
			instance._faceData.setDetectRect(t.faceDetectRect);
			instance._faceData.setOrientation(t.faceOrientation);
		}
		instance.mRecFaceData = true;
	} 

	private float mScaleRate = 1;
	public void setScaleRate(float scaleRate){
		mScaleRate = scaleRate ;
	}

	private bool mRecFaceData = false ;
	
  
	float x,y,centerX,centerY,faceX,faceY;
	Vector3 mFetchedPoint;
	private Vector3 fetchPoint(int faceIdx , int pointIdx) {
		// Example: face 0, point 98 reads indices 196 (x) and 197 (y).
		x = _faceData.faceOutlinePoint[faceIdx * FACE_OUTLINE_POINT_COUNT*2 + pointIdx * 2  ];
		y = _faceData.faceOutlinePoint[faceIdx * FACE_OUTLINE_POINT_COUNT*2 + pointIdx * 2 + 1 ];
		
		// Example: a width of 640 gives centerX 320, so x = 400 becomes 80 * mScaleRate; y is
		// flipped so that up is positive.
		centerX=_faceData.width >> 1 ;
		centerY=_faceData.height >> 1 ;
		
		x = (x - centerX) * mScaleRate ;
		y = (centerY - y) * mScaleRate; 
		
		// Example: at degree 90, x 80 and y 30 become faceX -30 and faceY 80. Any degree other
		// than 90, 180 or 270 is treated as 0.
		if (_faceData.degree == 90) {
			faceX = -y;
			faceY = x;
		} else if (_faceData.degree == 180) {
			faceX = -x;
			faceY = -y;
		} else if (_faceData.degree == 270) {
			faceX = y;
			faceY = -x;
		} else {
			faceX = x;
			faceY = y;
		}
		if (_faceData.mirror == 1) {
			faceX = - faceX; 
		}

		mFetchedPoint.Set(faceX,faceY,0) ;
		return mFetchedPoint ;
	}

	void  Awake()  {
		instance = this ;
	}


	// Use this for initialization
	void Start () {
		setFaceTransferByUnity(faceDataCallback) ;
		create3DObj()   ;
	}
	
	// Update is called once per frame
	void Update () {
		// mRecFaceData is tested first, so _faceData, which is created in the first callback, is
		// never dereferenced while still null.
		if(!mRecFaceData || _faceData.faceCount <= 0) {
			hide3DObj() ;
			return ;
		}
		draw3DObj();
	}

	// 隐藏位置，放在position属性中保存
	private Vector3 mHidePosition = new Vector3(999999,999999,0) ;
	private Vector3 mBaseRotation = new Vector3(0,0,0); 
	private Vector3 mScaleVec3 = new Vector3(1,1,1) ;

	// 模型默认长度为3.1495，脸比例大概是这样的
	private const float MESH_FACE_WIDTH = 314.9571f ;
	private Vector3 mMeshSize ;
	
	private void create3DObj() {
		GameObject model = Instantiate(Resources.Load("Prefabs/headtop_emo_chibang")) as GameObject;
		// The anchor, not the model, is what later gets scaled, rotated and moved.
		model.transform.SetParent(_headTopAnchor.transform , false);
	}

	private void draw3DObj() {
		Vector3 point1 = fetchPoint(0,1) ;
		Vector3 point2 = fetchPoint(0,17) ;

		// Face width is the distance between outline points 1 and 17, in the same scaled
		// coordinates that fetchPoint returns.
		float faceWidth = Vector3.Distance(point1 , point2) ;
		if(faceWidth < 0) faceWidth = -faceWidth ;

		float scale = faceWidth  / MESH_FACE_WIDTH;
		mScaleVec3.x = mScaleVec3.y = mScaleVec3.z = scale ;

		_headTopAnchor.transform.localScale = mScaleVec3; 

		float yaw = _faceData.faceOrientation[0] ; 
		float pitch = _faceData.faceOrientation[1] ; 
		float roll= _faceData.faceOrientation[2] * 1.3f + 15; 

		float rotation_x = 0;
		float rotation_y = 0 ;

        rotation_y = _faceData.degree - 180;
        // Example: a degree of 270 and a yaw of 10 give rotation_x = 90 - 10 = 80.
        rotation_x = rotation_y - yaw;
		
		if (_faceData.mirror == 0) {
			pitch = -pitch; 
		}

        // The Euler x, y and z angles receive roll, pitch and rotation_x respectively.
        mBaseRotation.Set( roll , pitch , rotation_x);
		_headTopAnchor.transform.localRotation = Quaternion.Euler(mBaseRotation) ;


		_headTopAnchor.transform.localPosition = fetchPoint(0,98) ;


	}

	// 未识别到脸部
	private void hide3DObj() {
		// Only the position changes, so the last scale and rotation remain in place when the face
		// reappears.
		_headTopAnchor.transform.localPosition = mHidePosition ;
	}
}
