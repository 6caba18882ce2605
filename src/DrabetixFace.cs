/*
 * Drives a face overlay from the tracking results for face 0. Start hides every object, puts the
 * eyes and mouth under FaceARUtil.NormalAnchor, and caches the face's children named "0" to "100".
 * Each frame with a face, Update eases the face's rotation and uniform scale toward the detector
 * values, places the face at point 98 and moves each cached child to its own point. The eyes and
 * mouth show only while isMouthOpen reports true.
 */
using UnityEngine;

/*
 * 脸部动画
 */
public class DrabetixFace:MonoBehaviour {

	// face
	public GameObject _faceObj;
	
	// 眼睛
	public GameObject _eyeLeft;
	public GameObject _eyeRight;
	
	// 嘴
	public GameObject _mouth;
	private Vector3 mBaseScale = new Vector3(1.0f, 1.0f, 1.0f);
	private Vector3 mBaseRotation = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Slot i holds the child named i. Slot 98 stays null, and Find gives null for a missing child,
	/// so Update skips those slots.
	/// </summary>
	private Transform[] _points = new Transform[101];

	void Start () {

		_faceObj.SetActive(false);
		_eyeLeft.SetActive(false);
		_eyeRight.SetActive(false);
		_mouth.SetActive(false);

		makeParent(_eyeLeft);
		makeParent(_eyeRight);
		makeParent(_mouth);

		// 要显示点， 请在prefab中把这些点都设置为显示
		for(int i = 0; i < 101; i++) {
			// Point 98 places _faceObj itself in Update, so it is not cached as a child.
			if (i == 98) {
				// 人脸中心点， 由程序设置
				continue;
			}
			
			_points[i] = _faceObj.transform.Find(i.ToString());
		}
	}

	// 以人脸的中心为父节点
	private void makeParent(GameObject obj) {
		obj.transform.SetParent(FaceARUtil.NormalAnchor.transform);

		obj.transform.localPosition = Vector3.zero;
	}
	
	void Update () {
		if (FaceDetector.HasFace) {
			_faceObj.SetActive(true);
			
			mBaseRotation.x = FaceDetector.getPitch(0);
			mBaseRotation.y = FaceDetector.getRaw(0);
			mBaseRotation.z = FaceDetector.getRoll(0);
			// A factor of 0.6 covers 60% of the gap each frame, so a scale going from 1.0 toward
			// 2.0 reads 1.6 and then 1.84.
			_faceObj.transform.rotation =
				Quaternion.Lerp(_faceObj.transform.rotation, Quaternion.Euler(mBaseRotation), 0.6f);

			float _scale = FaceDetector.getFaceScale(0);
			mBaseScale.x = mBaseScale.y = mBaseScale.z
			= Mathf.Lerp(mBaseScale.x, _scale, 0.6f);
			_faceObj.transform.localScale = mBaseScale;
			
			_faceObj.transform.position = FaceDetector.fetchPoint(0, 98, _faceObj.transform.position.z);
			

			// 更新根据跟踪到的人脸识别出的特征点的位置以及设置的prefab子对象的层级关系， 来更新人脸动画。
			for(int i = 0; i < 101; i++)
			{
				if (_points[i])
				{
					_points[i].position = FaceDetector.fetchPoint(0, i, _points[i].position.z);
				}
			}

			bool isMouthOpen = FaceDetector.isMouthOpen(0, _scale);
			if (isMouthOpen)
			{
				_mouth.SetActive(true);
				_eyeLeft.SetActive(true);
				_eyeRight.SetActive(true);

				// These are local positions, because makeParent put the eyes under the anchor.
				_eyeLeft.transform.localPosition = Vector3.Lerp(_eyeLeft.transform.localPosition, FaceDetector.fetchPoint(0, 95) , 0.6f);
				_eyeRight.transform.localPosition = Vector3.Lerp(_eyeRight.transform.localPosition, FaceDetector.fetchPoint(0, 96) , 0.6f);

				_eyeLeft.transform.localScale = _eyeRight.transform.localScale = mBaseScale;

				_eyeLeft.transform.rotation = _eyeRight.transform.rotation = _faceObj.transform.rotation;

				// 嘴， 计算每个点的精度影响不大
				_mouth.transform.localPosition = Vector3.Lerp(_mouth.transform.localPosition
					, Vector3.Lerp(FaceDetector.fetchPoint(0, 89) , FaceDetector.fetchPoint(0, 93)
					, 0.5f)
					, 0.6f);

				_mouth.transform.localScale = mBaseScale;
				_mouth.transform.rotation = _faceObj.transform.rotation;
			}
			else
			{
				_mouth.gameObject.SetActive(false);
				_eyeLeft.SetActive(false);
				_eyeRight.SetActive(false);
			}
		}
		else
		{
			hideFace(0);
		}
	}
	

	/// <summary>
	/// Leaves the same hidden state that Start sets up.
	/// </summary>
	void hideFace(int idx)
	{
		_faceObj.SetActive(false);
		_eyeLeft.SetActive(false);
		_eyeRight.SetActive(false);
		_mouth.SetActive(false);
	}
}
