/*
 * Eases position toward the face point whose number is this GameObject's name, parsed in Awake. An
 * object named "12" follows point 12.
 */
using UnityEngine;

public class ARFaceObjectSimplerMoverByName : ARFaceObject
{
    [HideInInspector]
    public int followPointNumber = -1;

    public float smoothValue = 45;

    protected void Awake()
    {
        base.Awake();
        // The name must be an integer string, otherwise int.Parse throws.
        followPointNumber = int.Parse(gameObject.name);
    }

    public override void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress)
    {
        Vector3 targetPosition = faceInfo.GetPosition(followPointNumber);
        // Unlike the other movers, the per-frame factor is clamped. At 60 fps and smoothValue 45
        // it is 0.75.
        MoveWithSmoothFactor(targetPosition, Mathf.Lerp(1, Mathf.Clamp01(Time.deltaTime * smoothValue), progress));
    }


    private void MoveWithSmoothFactor(Vector3 targetPosition, float smoothFactor)
    {
        pureTrans.position = Vector3.Lerp(pureTrans.position, targetPosition, smoothFactor);
    }
}
