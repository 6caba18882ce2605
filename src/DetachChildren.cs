using UnityEngine;

public class DetachChildren : MonoBehaviour
{  
    // Use this for initialization
    void Start ()
    {
        // Children are unparented at start, keeping their world pose but no longer following this
        // object.
        transform.DetachChildren();
    }

    // Update is called once per frame
    void Update ()
    {
    
    }
}
