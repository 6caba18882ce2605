/*
 * Drives this object from FaceDetector data on each physics step: with no face ready it parks the
 * object at a far-off hide position, otherwise it scales, rotates and moves it toward the first
 * face. Each step moves only halfway to the new scale, rotation and position, which smooths out
 * jitter.
 */
using UnityEngine;

public class EMoChiBang : MonoBehaviour {
	

	// 模型默认长度为3.1495，脸比例大概是这样的
	private const float MESH_FACE_WIDTH = 314.9571f ;


	// 最终目标位置, 隐藏位置，放在position属性中保存
	private Vector3 targetPos ;
	private Vector3 mHidePosition = new Vector3(999999,999999,0) ;
	private Vector3 mBaseRotation = new Vector3(0,0,0); 
	private Vector3 mScaleVec3 = new Vector3(1,1,1) ;


	void FixedUpdate () {
		if(!FaceDetector.isFaceDataReady ||  FaceDetector.faceData.faceCount<=0) {
			hide3DObj() ;
			return ;
		}
		draw3DObj();
	}
	
	private void draw3DObj() {
		float  faceWidth = FaceDetector.getFaceWidth(0) ;

		// Example: a face width of 629.9142 gives a scale of 2.0 on all three axes.
		float scale = faceWidth  / MESH_FACE_WIDTH;
		mScaleVec3.x = mScaleVec3.y = mScaleVec3.z = scale ;
		// A Lerp factor of 0.5 halves the remaining gap on each step rather than jumping straight
		// to the target.
		this.transform.localScale = Vector3.Lerp(this.transform.localScale , mScaleVec3, 0.5f );

		float yaw = FaceDetector.faceData.faceOrientation[0] ; 
		float pitch = FaceDetector.faceData.faceOrientation[1] ; 
		// Roll is amplified and offset; for example, a raw roll of 10 gives 10 * 1.3 + 15 = 28.
		float roll= FaceDetector.faceData.faceOrientation[2] * 1.3f + 15; 

		float rotation_x = 0;
		float rotation_y = 0 ;

        rotation_y = FaceDetector.faceData.degree - 180;
        rotation_x = rotation_y - yaw;
		
		if (FaceDetector.faceData.mirror == 0) {
			pitch = -pitch; 
		}
		//render 3D model
        mBaseRotation.Set( roll, pitch, rotation_x); 
		this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation ,Quaternion.Euler(mBaseRotation), 0.5f );
		
		
		targetPos = FaceDetector.fetchPoint(0,98) ;

		// 第一次报新创建对象，给个初始位置
		if(this.transform.localPosition == mHidePosition ) {
			// After being hidden, the object snaps straight to the target so it does not slide in
			// from the hide position.
			this.transform.localPosition = targetPos ;
		}
		this.transform.localPosition = Vector3.Lerp(this.transform.localPosition , targetPos , 0.5f );
	}

	// 未识别到脸部
	private void hide3DObj() {
		this.transform.localPosition = mHidePosition ;
	}
}
