using UnityEngine;

public class FollowMove : MonoBehaviour {

    public GameObject followOBJ = null;
    Vector3 offset;
    // Use this for initialization
    void Start() {
        // The world offset is captured once at Start; rotation of followOBJ is ignored.
        offset = transform.position - followOBJ.transform.position;
    }

    // Update is called once per frame
    void Update() {
        transform.position = (offset) + followOBJ.transform.position;

    }
}
