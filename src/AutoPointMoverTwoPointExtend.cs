/*
 * Each frame, including in the editor, puts this object at realStartPoint plus the from-to vector,
 * scaled by distanceMulti and rotated rotateAngle degrees about Z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoPointMoverTwoPointExtend : MonoBehaviour {
	public Point directionReferenceFromPoint;
	public Point directionReferenceToPoint;
	public Point realStartPoint;
	public float rotateAngle;

	public float distanceMulti=0.5f;
	Transform pureTrans;
	public void Update(){

		if(pureTrans==null){
			pureTrans=transform;
		}

		if (directionReferenceFromPoint!= null && directionReferenceToPoint != null && realStartPoint!=null) {
			// Example: from (0,0,0), to (2,0,0), multiplier 0.5 and angle 90 give an offset of
			// (0,1,0) from the start point.
			pureTrans.position = realStartPoint.pureTrans.position +Quaternion.AngleAxis (rotateAngle, Vector3.forward) * ((directionReferenceToPoint.pureTrans.position - directionReferenceFromPoint.pureTrans.position)*distanceMulti);
		}
	}
}
