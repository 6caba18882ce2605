/*
 * Each frame, including in the editor, moves this object to the mean world position of the listed
 * points. With no points listed, it stays where it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoPointMoverAverage : MonoBehaviour {
	public Point[] pointsNeedToCaculateAverage;
	Transform pureTrans;

	void Update () {
	
		if(pureTrans==null){
			pureTrans=transform;
		}

		if (pointsNeedToCaculateAverage != null && pointsNeedToCaculateAverage.Length > 0){
			Vector3 sum = Vector3.zero;
			for (int i = 0; i < pointsNeedToCaculateAverage.Length; i++) {
				sum += pointsNeedToCaculateAverage [i].pureTrans.position;
			}
			pureTrans.position = sum / pointsNeedToCaculateAverage.Length;
		}

	}
}
