/*
 * Every frame, including in the editor, places this object in a frame built from two points. The
 * origin is their midpoint and the x axis is the full point1-to-point2 vector.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoPointMoverTwoPointCoordinate : MonoBehaviour {

	public Point point1;
	public Point point2;
	public Vector2 pos;
	Transform pureTrans;
	public void Update(){

		if(pureTrans==null){
			pureTrans=transform;
		}

		if (point1 != null && point2 != null) {
			//提供一组两个直角坐标系，两个坐标系的方向相同，
			Vector3 dir = point2.pureTrans.position - point1.pureTrans.position;
			// Rotating dir 90° about Z keeps its length, so pos (0.5, 0) lands on point2 and (0,
			// 0.5) lands half a span off the line.
			Vector3 yDir =Quaternion.AngleAxis(90f,Vector3.forward)*dir;
			Vector3 centerPos = (point2.pureTrans.position + point1.pureTrans.position)*0.5f;
			pureTrans.position = centerPos + dir * pos.x + yDir* pos.y;
		}
	}
}
