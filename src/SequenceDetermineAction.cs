/*
 * Detects a timed sequence of head rotations. Updata records each rotation's Euler angles with a
 * timestamp, drops entries older than dataLifeTime seconds, then checks whether the remaining
 * history satisfies the conditions in order. A match clears the history so the same sequence is
 * not reported again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SequenceDetermineAction : MonoBehaviour {
	List<Vector3> eulerList=new List<Vector3>(); 
	List<float> timeList=new List<float>(); 
	public float dataLifeTime=2f;
	public Condition[] conditions;
	public bool Updata(Quaternion q){
		Vector3 euler = q.eulerAngles;
		// Maps each angle from 0–360 into the −180 to 180 range so thresholds can use signed
		// values; for example, 350 becomes −10.
		if (euler.x > 180) {
			euler.x -= 360;
		}
		if (euler.y > 180) {
			euler.y -= 360;
		}
		if (euler.z > 180) {
			euler.z -= 360;
		}
		eulerList.Add (euler);
		timeList.Add (Time.time);
		List<Vector3> overdueEuler = new List<Vector3> ();
		List<float> overdueTime = new List<float> ();
		for (int i = 0; i < timeList.Count; i++) {
			if (Time.time - timeList [i] > dataLifeTime) {
				overdueEuler.Add (eulerList [i]);
				overdueTime.Add (timeList [i]);
			}
		}

		// Removal is by value and takes the first equal entry, which is the oldest.
		for (int i = 0; i < overdueEuler.Count; i++) {
			eulerList.Remove (overdueEuler [i]);
		}

		for (int i = 0; i < overdueTime.Count; i++) {
			timeList.Remove (overdueTime [i]);
		}

		bool matched = IsPass ();
		if (matched) {
			eulerList.Clear ();
			timeList.Clear ();
		}
			return matched;


	}

	/// <summary>
	/// Walks the conditions from last to first and the history from newest to oldest. Each
	/// condition must match an entry no newer than the one matched by the condition after it. The
	/// index is not moved past a match, so one entry can satisfy adjacent conditions, and with no
	/// conditions the result is true. Example: with conditions [Y &gt; 20, Y &lt; −20] and a
	/// history of y = 30 then y = −30, the last condition matches −30, then the search back finds
	/// 30, so it passes.
	/// </summary>
	public bool IsPass(){
		bool pass=true;
		int j = conditions.Length - 1;
		int i = eulerList.Count - 1;
		for ( ; j >=0 ;j--) {
			Condition condition = conditions [j];
			for (; i >=0 ; i--) {
				if (condition.IsPass (eulerList [i])) {
					break;
				}
			}
			if (i < 0) {
				pass = false;
				break;
			}
		}
		return pass;
	}

	[System.Serializable]
	public class Condition{
		public enum XYZ{
			X,
			Y,
			Z
		}

		public enum Operator{
			MoreThan,
			LessThan
		}
		public XYZ xyz;
		public Operator o;
		public float number;

		public bool IsPass(Vector3 euler){
			float currentNum;
			if (xyz == XYZ.X) {
				currentNum = euler.x;
			} else if (xyz == XYZ.Y) {
				currentNum = euler.y;
			} else {
				currentNum = euler.z;
			}
			if (o == Operator.MoreThan) {
				return currentNum > number;
			} else {
				return currentNum < number;
			}
		}
	}
}
