// Stand-in for the EasyTouch library (EasyTouch, Gesture): each frame, every moving touch raises On_Drag when it
// began over a collider, else On_Swipe. An EasyTouch component, created on the first subscription, holds the
// handlers and watches the touches.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public GameObject pickedObject;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void GestureHandler(Gesture gesture);

    static EasyTouch instance;
    GestureHandler swipe, drag;
    readonly Dictionary<int, GameObject> picked = new Dictionary<int, GameObject>();

    static EasyTouch Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
            return instance;
        }
    }

    public static event GestureHandler On_Swipe
    {
        add { Instance.swipe += value; }
        remove { if (instance != null) instance.swipe -= value; }
    }

    public static event GestureHandler On_Drag
    {
        add { Instance.drag += value; }
        remove { if (instance != null) instance.drag -= value; }
    }

    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                RaycastHit hit;
                Camera cam = Camera.main;
                picked[t.fingerId] = cam != null && Physics.Raycast(cam.ScreenPointToRay(t.position), out hit) ? hit.collider.gameObject : null;
            }
            else if (t.phase == TouchPhase.Moved)
            {
                Gesture g = new Gesture();
                picked.TryGetValue(t.fingerId, out g.pickedObject);
                GestureHandler handler = g.pickedObject != null ? drag : swipe;
                if (handler != null)
                    handler(g);
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                picked.Remove(t.fingerId);
        }
    }
}
