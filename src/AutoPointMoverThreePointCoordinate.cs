using UnityEngine;

[ExecuteInEditMode]
public class AutoPointMoverThreePointCoordinate : MonoBehaviour {

	/// <summary>
	/// These three points define a local frame: the origin is the midpoint of point1 and point2,
	/// and the x axis is point1 to point2.
	/// </summary>
	public Point point1;
	public Point point2;
	public Point point3;
	public Vector2 pos;
	Transform pureTrans;
	public void Update(){

		if(pureTrans==null){
			pureTrans=transform;
		}

		if (point1 != null && point2 != null && point3 != null) {
			Vector3 dir = point2.pureTrans.position - point1.pureTrans.position;
			Vector3 newDir = point3.pureTrans.position - point1.pureTrans.position;
			// The y axis is perpendicular to dir in the XY plane, on point3's side. Its length is
			// point3's distance from the line through point1 and point2.
			Vector3 yDir =Quaternion.AngleAxis(90f,Vector3.forward)*dir.normalized*Mathf.Sin(Mathf.Deg2Rad*Vector3.Angle(dir,newDir))*newDir.magnitude*Mathf.Sign(Vector3.Cross(dir,newDir).z) ;
			Vector3 centerPos = (point1.pureTrans.position + point2.pureTrans.position)*0.5f;
			// With dir = (2,0) and pos = (0.5, 0), this lands on point2. With pos = (0, 1), it
			// lands level with point3 above the midpoint.
			pureTrans.position = centerPos + dir * pos.x + yDir* pos.y;
		}

	}
}
