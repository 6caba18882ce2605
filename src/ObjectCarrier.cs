/*
 * Declares a serializable nested type that pairs a name with a GameObject; it has no behaviour.
 */
using UnityEngine;

public class ObjectCarrier : MonoBehaviour {

	[System.Serializable]
	public class ObjectInfo{
		string name;
		GameObject gameObject;
	}
}
