/*
 * Eases only the position toward one tracked face point with the progress-based factor, without
 * rotation, scale or freeze rules.
 */
using UnityEngine;

public class ARFaceObjectSimplerMover : ARFaceObject
{
    /// <summary>
    /// Hidden in the Inspector. While it stays -1, the manager requests no point for it.
    /// </summary>
    [HideInInspector]
    public int followPointNumber = -1;

    public override void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress)
    {
        Vector3 targetPosition = faceInfo.GetPosition(followPointNumber);
        MoveWithSmoothFactor(targetPosition, Mathf.Lerp(1, Time.deltaTime * 30, progress));
    }


    private void MoveWithSmoothFactor(Vector3 targetPosition, float smoothFactor)
    {
        pureTrans.position = Vector3.Lerp(pureTrans.position, targetPosition, smoothFactor);
    }
}
