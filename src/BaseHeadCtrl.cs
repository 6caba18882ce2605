/*
 * Drives up to four copies of a head object from face-tracking data. On frames with faces, slot N
 * shows a copy for face N: the first slot is _GameObj itself, and later slots are clones made on
 * demand. Each copy's scale, rotation and position are smoothed toward the detector's values, and
 * slots without a face are deactivated. Particle systems under each copy are rescaled from sizes,
 * speeds and shapes recorded once from _GameObj in Start, so Start must run before Update.
 */
using UnityEngine;

public class BaseHeadCtrl : MonoBehaviour {
	public class ParticleShape{
		public float radius;
		public Vector3 box;
	}
	
	public GameObject _GameObj;
	
	Vector3 targetPos;
	
	Vector3 mBaseRotation = new Vector3(0, 0, 0);
	Vector3 mScaleVec3 = new Vector3(1.0f, 1.0f, 1.0f);
	/// <summary>
	/// Smoothed scale per face slot, carried between frames; all slots begin at 1.
	/// </summary>
	float[] mCurrentScale = new float[]{ 1, 1, 1, 1 };
	
	/// <summary>
	/// Slot 0 is filled in Start; the other slots stay null until a face needs them.
	/// </summary>
	GameObject[] mGameObj = new GameObject[4];
	
	/// <summary>
	/// Shared buffer for reading and writing particles, sized in Start to fit the largest particle
	/// system.
	/// </summary>
	ParticleSystem.Particle[] mParticlesTemp;
	float[] mOriParticleSize;
	float[] mOriParticleSpeed;
	ParticleShape[] mOriParticleShape;
	
	int mCurrentFaces=1;
	
	void Start () {
		mGameObj[0] = _GameObj;
		// Lower bound for the buffer size: 50 unless some system allows more particles.
		int maxParticlesSystemNum = 50;
		ParticleSystem[] pss = mGameObj[0].GetComponentsInChildren<ParticleSystem>();
		mOriParticleSize = new float[pss.Length];
		mOriParticleSpeed = new float[pss.Length];
		mOriParticleShape = new ParticleShape[pss.Length];
		for (int i = 0; i < pss.Length; i++) {
			mOriParticleSize[i] = pss[i].startSize;
			mOriParticleSpeed[i] = pss[i].startSpeed;
			// Shape data is stored only for systems whose shape module is enabled; other entries
			// stay null and scaleParticles skips them.
			if(pss[i].shape.enabled) {
				mOriParticleShape[i] = new ParticleShape();
				mOriParticleShape[i].box = pss[i].shape.box;
				mOriParticleShape[i].radius = pss[i].shape.radius;
			}
			if(maxParticlesSystemNum < pss[i].maxParticles) {
				maxParticlesSystemNum = pss[i].maxParticles;
			}
		}
		mParticlesTemp = new ParticleSystem.Particle[maxParticlesSystemNum];
	}	
	
	void Update () {
		if ( !FaceDetector.HasFace ) {
			for(int faceIdx=0; faceIdx<4; faceIdx++) {
				hideHead(faceIdx);
			}
			mCurrentFaces = 1;
		} else {
			for(int faceIdx=0; faceIdx<4; faceIdx++) {
				// Hide it when there's less faces
				if(faceIdx >= FaceDetector.faceData.faceCount) {
					hideHead(faceIdx);
					continue;
				}
				
				// get the target scale
				float targetScale = FaceDetector.getFaceScale(faceIdx);				
				// Lerp with 0.6 moves 60% of the way each frame: a scale of 1 heading toward a
				// target of 2 becomes 1.6, then 1.84.
				mCurrentScale[faceIdx] = Mathf.Lerp(mCurrentScale[faceIdx], targetScale, 0.6f);

				// Activate the GameObject
				if(mGameObj[faceIdx] == null) {
					mGameObj[faceIdx] = Instantiate(_GameObj);
					// The clone is parented beside the original, so localPosition and
					// localRotation are set in the same parent space.
					mGameObj[faceIdx].transform.parent = _GameObj.transform.parent;
				} else {
					mGameObj[faceIdx].SetActive(true);
				}

				// scale the head
				scaleObj(faceIdx);
				
				// rotate the head
				rotateObj(faceIdx);
				
				// translate the head
				transObj(faceIdx);
			}
		}
	}
	
	
	void hideHead(int faceIdx) {
		if(mGameObj[faceIdx] != null) {
			mGameObj[faceIdx].SetActive(false);
		}
	}
	
	void scaleObj(int faceIdx)
	{
		mScaleVec3.x = mScaleVec3.y = mScaleVec3.z = mCurrentScale[faceIdx];
		mGameObj[faceIdx].transform.localScale = mScaleVec3;
		scaleParticles(mGameObj[faceIdx], mCurrentScale[faceIdx]);
	}
	
	/// <summary>
	/// Indexes the values recorded from _GameObj by position, so each copy must have the same
	/// particle systems in the same order as the original.
	/// </summary>
	void scaleParticles(GameObject obj, float scale) {
		ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>();
		for(int i=0; i<pss.Length; i++) {
			pss[i].startSize = mOriParticleSize[i] * scale;
			pss[i].startSpeed = mOriParticleSpeed[i] * scale;
			if(pss[i].shape.enabled && mOriParticleShape[i] != null) {
				ParticleSystem.ShapeModule shape = pss[i].shape;
				shape.box = mOriParticleShape[i].box * scale;
				shape.radius = mOriParticleShape[i].radius * scale;
			}
			// also scale every particle
			int particlesNum = pss[i].GetParticles(mParticlesTemp);
			for(int j=0; j<particlesNum; j++) {
				mParticlesTemp[j].size = pss[i].startSize;
			}
			pss[i].SetParticles(mParticlesTemp, particlesNum);
		}
	}
	
	
	void rotateObj(int faceIdx)
	{
		float roll = FaceDetector.getRoll(faceIdx);
		float raw = FaceDetector.getRaw(faceIdx);
		float pitch = FaceDetector.getPitch(faceIdx);

		mBaseRotation.Set(pitch, raw, roll);
		mGameObj[faceIdx].transform.localRotation = Quaternion.Lerp(mGameObj[faceIdx].transform.localRotation, Quaternion.Euler(mBaseRotation), 0.6f);
	}
	
	
	void transObj(int faceIdx)
	{
		targetPos = FaceDetector.fetchPoint(faceIdx, 98);
		mGameObj[faceIdx].transform.localPosition = Vector3.Lerp(mGameObj[faceIdx].transform.localPosition, targetPos, 0.6f);
	}
}
