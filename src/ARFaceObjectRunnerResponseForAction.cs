/*
 * Watches one face action and, on each UpdateData call while it holds, calls Running on every
 * IRunner component gathered in Awake from runnerGameObjects. There is no cooldown or re-arming
 * here. The receiver, such as BehaviourRunner, decides what a stream of calls means.
 */
using UnityEngine;
using System.Collections.Generic;

public class ARFaceObjectRunnerResponseForAction : ARFaceObject
{
    /// <summary>
    /// Every value fires while the measured angle is above the threshold angle.
    /// </summary>
    public enum ARFaceAction
    {
        OpenMouth,
        OpenLeftEye,
        OpenRightEye,
        OpenBothEyes,
    }

    public interface IRunner
    {
        void Running();
    }

    public ARFaceAction action;

    public GameObject[] runnerGameObjects;
    /// <summary>
    /// Built once in Awake, so IRunner components added later are not seen.
    /// </summary>
    private IRunner[] runners;

    //角度は実験から導き出す
    private const float MIN_MOUTHOPEN_ANGLE = 15;
    private const float MAX_MOUTHOPEN_ANGLE = 60;
    private const float MIN_EYEOPEN_ANGLE = 0;
    /// <summary>
    /// 0..180 is the whole range Vector3.Angle can return.
    /// </summary>
    private const float MAX_EYEOPEN_ANGLE = 180;

    /// <summary>
    /// Fraction between each min and max angle, shared by the mouth and eye checks. Mathf.Lerp
    /// clamps it to 0..1, so 0 and 1 select exactly the min and max angles.
    /// </summary>
    public float threshold = 0.5f;

    protected void Awake()
    {
        base.Awake();

        List<IRunner> runnerList = new List<IRunner>();

        if (runnerGameObjects != null)
        {
            for (int i = 0; i < runnerGameObjects.Length; i++)
            {
                // Each entry must be non-null, and one GameObject can contribute several IRunner
                // components.
                runnerList.AddRange(runnerGameObjects[i].GetComponents<IRunner>());
            }
        }

        runners = runnerList.ToArray();
    }

    public override void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress)
    {
        if (action == ARFaceAction.OpenMouth)
        {
            // With threshold 0.5 the mouth counts as open above 37.5 degrees (midway between 15
            // and 60); Mathf.Lerp clamps threshold to 0..1.
            bool mouthOpened = faceInfo.mouthOpenAngle > Mathf.Lerp(MIN_MOUTHOPEN_ANGLE, MAX_MOUTHOPEN_ANGLE, threshold);

            if (mouthOpened)
            {
                if (runners != null)
                {
                    for (int i = 0; i < runners.Length; i++)
                    {
                        runners[i].Running();
                    }
                }
            }
        }
        else if (action == ARFaceAction.OpenRightEye)
        {
            // With threshold 0.5 the eye counts as open above 90 degrees.
            bool rightEyeOpened = faceInfo.rightEyeOpenAngle > Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);

            if (rightEyeOpened)
            {
                if (runners != null)
                {
                    for (int i = 0; i < runners.Length; i++)
                    {
                        runners[i].Running();
                    }
                }
            }
        }
        else if (action == ARFaceAction.OpenLeftEye)
        {
            bool leftEyeOpened = faceInfo.leftEyeOpenAngle > Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);

            if (leftEyeOpened)
            {
                if (runners != null)
                {
                    for (int i = 0; i < runners.Length; i++)
                    {
                        runners[i].Running();
                    }
                }
            }
        }
        else if (action == ARFaceAction.OpenBothEyes)
        {
            bool rightEyeOpened = faceInfo.rightEyeOpenAngle > Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);
            bool leftEyeOpened = faceInfo.leftEyeOpenAngle > Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);

            // Both eyes must pass; one eye below the threshold suppresses the call.
            if (rightEyeOpened && leftEyeOpened)
            {
                if (runners != null)
                {
                    for (int i = 0; i < runners.Length; i++)
                    {
                        runners[i].Running();
                    }
                }
            }
        }
    }
}
