/*
 * Keeps one static instance so a static call can place this object three units in front of the
 * camera's screen centre, turned to face it; Update can also keep it looking at the camera.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour 
{
	static CameraBehaviour instance;
	Camera mainCamera;

	public bool lookAtCamera;

    void Awake()
    {
        // The last object to run Awake is the one SetToCameraCentral moves.
        instance = this;    
    }

    void Start () 
	{
        mainCamera = Camera.main;
	}
	
	void Update () 
	{
        if (lookAtCamera)
        {
            transform.LookAt(mainCamera.transform.position);
        }
	}

    public static void SetToCameraCentral()
    {
        if (instance == null)
            return;

        // Screen centre in pixels, e.g. 1920x1080 gives (960, 540).
        Ray ray = instance.mainCamera.ScreenPointToRay(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Transform trans = instance.transform;
        trans.position = ray.GetPoint(3f);
        // Uses the object's own height, so it turns only about its vertical axis.
        Vector3 lookToPlayerCenter = new Vector3(instance.mainCamera.transform.position.x, trans.position.y, instance.mainCamera.transform.position.z);
        trans.LookAt(lookToPlayerCenter);
    }
}
