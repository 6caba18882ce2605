/*
 * Copies the main camera's position onto this object every frame and leaves its rotation alone.
 */
using UnityEngine;
public class FollowCamera : MonoBehaviour
{
	/*相机的跟随 
	 * 使用：此脚本放在主相机下，拖入场景-物体
	 * 绑定所在的物体active（true/false****false暂停绑定）可以控制暂停或者开启相机的跟随
	 * */
    private Camera mainCamera;

    void Start ()
    {
        mainCamera = Camera.main;
    }
	

	void Update ()
    {
        if (gameObject.activeSelf==false)
			return;
        transform.position = mainCamera.transform.position;
	}
}
