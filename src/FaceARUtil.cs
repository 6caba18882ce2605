/*
 * On Awake, sizes this RectTransform to a 10-unit-high area that matches the main camera's aspect
 * ratio. It then publishes that size and both anchors as statics for other code.
 */
using UnityEngine;

public class FaceARUtil : MonoBehaviour {
	public GameObject _faceAnchor;
	public GameObject _normalAnchor;
	public static GameObject NormalAnchor = null;
	public static float PreviewWidth;
	public static float PreviewHeight;
	public static GameObject FaceAnchor = null;

	void Awake() {
		PreviewHeight = 10;
		// A 1920×1080 camera gives a width of 10 × 1920/1080 ≈ 17.78.
		PreviewWidth = ((float)Camera.main.pixelWidth / Camera.main.pixelHeight) * PreviewHeight;
		GetComponent<RectTransform> ().sizeDelta = new Vector2 (PreviewWidth, PreviewHeight);
		FaceAnchor = _faceAnchor;
		NormalAnchor = _normalAnchor;
	}
}
