/*
 * Moves the object forward at speed every frame. It subscribes to the EasyTouch swipe and drag
 * events while enabled, forwards drag to the swipe handler, which only logs, and drops both
 * subscriptions on disable.
 */
using UnityEngine;

public class PlayMove : MonoBehaviour {
    public float speed;
    public float draySpeed;
    Vector2 pos;

    void OnEnable() {
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_Drag += On_Drag;
    }

    void OnDisable() {
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_Drag -= On_Drag;
    }

    void On_Drag(Gesture gesture) {
        On_Swipe(gesture);
        Debug.Log("--------On_Drag-----------");
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        transform.Translate(Vector3.forward * Time.deltaTime * speed);

    }

    /// <summary>
    /// Turns to face a point offset by dis in x and y at the same z, and keeps dis in pos.
    /// </summary>
    public void move(Vector2 dis) {
        transform.LookAt(new Vector3(transform.position.x + dis.x, transform.position.y + dis.y, transform.position.z));
        pos = dis;
    }


    void On_Swipe(Gesture gesture) {
        Debug.Log("--------On_Swipe-----------");
    }
}
