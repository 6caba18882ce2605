/*
 * Eases an object toward a tracked face point, the face rotation and the face scale, and can pin
 * chosen position, Euler-angle or scale components to the pose the object had at Awake. Awake
 * turns freezeRules into per-axis flags and records that origin pose. UpdateData reads the targets
 * from FaceInfo and runs Filte when a rule array is present. It then lerps the transform. The
 * origin is captured once, so frozen axes refer to the wake-time pose, not to later edits.
 */
using UnityEngine;

public class ARFaceObjectMover : ARFaceObject
{

    /// <summary>
    /// Landmark number passed to FaceInfo.GetPosition. The manager adds every value other than -1
    /// to the point numbers it requests each frame.
    /// </summary>
    public int followPointNumber = -1;

    /// <summary>
    /// FreezeAll sets all nine flags, and each other value sets exactly one.
    /// </summary>
    public enum FreezeRule
    {
        PosX, PosY, PosZ, EulerX, EulerY, EulerZ, ScaleX, ScaleY, ScaleZ, FreezeAll
    }

    public FreezeRule[] freezeRules;

    /// <summary>
    /// Set whenever freezeRules is non-null, even if it is empty. In that case Filte still runs
    /// with every flag false and only rebuilds the rotation from its Euler angles.
    /// </summary>
    private bool hasFreezeRule = false;
    private bool freezePosX = false;
    private bool freezePosY = false;
    private bool freezePosZ = false;
    private bool freezeEulerX = false;
    private bool freezeEulerY = false;
    private bool freezeEulerZ = false;
    private bool freezeScaleX = false;
    private bool freezeScaleY = false;
    private bool freezeScaleZ = false;


    /// <summary>
    /// World-space pose taken in Awake, after InitFilter. Filte copies frozen components from here;
    /// originScale is lossyScale to match the world scales handled in MoveWithSmoothFactor.
    /// </summary>
    private Vector3 originPosition;
    private Quaternion originRotation;
    private Vector3 originScale;
    


    /// <summary>
    /// base.Awake runs before pureTrans is read.
    /// </summary>
    protected void Awake()
    {
        base.Awake();

        InitFilter();

        originPosition = pureTrans.position;
        originRotation = pureTrans.rotation;
        originScale = pureTrans.lossyScale;
    }

    private void InitFilter()
    {
        // Clears every flag first. Duplicate rules are harmless because each one only ever sets a
        // flag to true.
        freezePosX = freezePosY = freezePosZ = freezeEulerX = freezeEulerY = freezeEulerZ = freezeScaleX = freezeScaleY = freezeScaleZ = false;

        if (freezeRules != null)
        {
            hasFreezeRule = true;
            for (int i = 0; i < freezeRules.Length; i++)
            {
                switch (freezeRules[i])
                {
                    case FreezeRule.PosX:
                        freezePosX = true;
                        break;
                    case FreezeRule.PosY:
                        freezePosY = true;
                        break;
                    case FreezeRule.PosZ:
                        freezePosZ = true;
                        break;
                    case FreezeRule.EulerX:
                        freezeEulerX = true;
                        break;
                    case FreezeRule.EulerY:
                        freezeEulerY = true;
                        break;
                    case FreezeRule.EulerZ:
                        freezeEulerZ = true;
                        break;
                    case FreezeRule.ScaleX:
                        freezeScaleX = true;
                        break;
                    case FreezeRule.ScaleY:
                        freezeScaleY = true;
                        break;
                    case FreezeRule.ScaleZ:
                        freezeScaleZ = true;
                        break;
                    case FreezeRule.FreezeAll:
                        freezePosX = freezePosY = freezePosZ = freezeEulerX = freezeEulerY = freezeEulerZ = freezeScaleX = freezeScaleY = freezeScaleZ = true;
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            hasFreezeRule = false;
        }

    }

    /// <summary>
    /// progress 0 gives a smoothing factor of 1, an instant snap; progress 1 gives deltaTime*30,
    /// e.g. 0.5 at 60 fps. Frame times above 1/30 s push it past 1, which the clamped lerps treat
    /// as 1.
    /// </summary>
    public override void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress)
    {            
        // If followPointNumber is absent from faceInfo.pointNumbers, GetPosition returns
        // (-999,-999,-999) and the object eases toward that point.
        Vector3 targetPosition = faceInfo.GetPosition(followPointNumber);
        Quaternion targetRotation = faceInfo.rotation;
        Vector3 targetScale = faceInfo.scale;

        if (hasFreezeRule)
        {
            // Frozen components are replaced before smoothing. Those axes are therefore pulled
            // back toward the origin value, not held at the current value.
            Filte(ref targetPosition, ref targetRotation, ref targetScale);
        }

        MoveWithSmoothFactor(targetPosition, targetRotation, targetScale, Mathf.Lerp(1, Time.deltaTime * 30, progress));
    }


    private void MoveWithSmoothFactor(Vector3 targetPosition, Quaternion targetRotation, Vector3 targetScale, float smoothFactor)
    {
        pureTrans.position = Vector3.Lerp(pureTrans.position, targetPosition, smoothFactor);
        pureTrans.rotation = Quaternion.Slerp(pureTrans.rotation, targetRotation, smoothFactor);
        // The scales are world scales, so the parent's scale is divided out of the local scale.
        Vector3 scale = Vector3.Lerp(pureTrans.lossyScale, targetScale, smoothFactor);
        // A root object divides by (1,1,1). Example: a target world scale of 2 under a parent of
        // world scale 0.5 gives a local scale of 4.
        Vector3 parentScale = pureTrans.parent == null ? Vector3.one : pureTrans.parent.lossyScale;
        pureTrans.localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
    }

    private void Filte(ref Vector3 targetPosition, ref Quaternion targetRotation, ref Vector3 targetScale)
    {
        // Freezing mixes target and origin per Euler axis. eulerAngles gives one decomposition in
        // 0..360 per axis, and the mixed angles are turned back into a quaternion at the end.
        Vector3 targetEuler = targetRotation.eulerAngles;
        Vector3 originEuler = originRotation.eulerAngles;
        

        //freezePos
        if (freezePosX)
        {
            targetPosition.x = originPosition.x;
        }
        if (freezePosY)
        {
            targetPosition.y = originPosition.y;
        }
        if (freezePosZ)
        {
            targetPosition.z = originPosition.z;
        }

        //freezeEuler
        if (freezeEulerX)
        {
            targetEuler.x = originEuler.x;
        }
        if (freezeEulerY)
        {
            targetEuler.y = originEuler.y;
        }
        if (freezeEulerZ)
        {
            targetEuler.z = originEuler.z;
        }

        //freezeScale
        if (freezeScaleX)
        {
            targetScale.x = originScale.x;
        }
        if (freezeScaleY)
        {
            targetScale.y = originScale.y;
        }
        if (freezeScaleZ)
        {
            targetScale.z = originScale.z;
        }

        //changeQuation
        targetRotation = Quaternion.Euler(targetEuler);

    }
}
