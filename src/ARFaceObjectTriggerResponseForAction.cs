/*
 * Calls every ITrigger gathered in Awake once per entry into a face action, limited by a cooldown.
 * For the mouth and eye actions, firing needs the condition true, remainCD at 0 and isReset set.
 * Firing clears isReset, which returns only once the condition goes false, so holding an action
 * fires once. Update drains remainCD every frame, independent of UpdateData. The sequence action
 * hands the face rotation to SequenceDetermineAction.Updata and uses only the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ARFaceObjectTriggerResponseForAction : ARFaceObject
{
    public enum ARFaceAction
    {
        OpenMouth,
        CloseLeftEye,
        CloseRightEye,
        CloseBothEyes,
        SequenceDetermineAction,
    }

    public interface ITrigger
    {
        void Trigger();
    }

    public ARFaceAction action;

    /// <summary>
    /// Only read when action is SequenceDetermineAction.
    /// </summary>
    public SequenceDetermineAction sequenceDetermingAction;

    public GameObject[] triggerGameObjects;
    private ITrigger[] triggers;

    //角度は実験から導き出す
    private const float MIN_MOUTHOPEN_ANGLE = 15;
    private const float MAX_MOUTHOPEN_ANGLE = 60;
    private const float MIN_EYEOPEN_ANGLE = 0;
    private const float MAX_EYEOPEN_ANGLE = 180;

    public float threshold = 0.5f;

    /// <summary>
    /// Seconds between fires. remainCD is set to this value on firing and counted down in Update.
    /// </summary>
    public float CD = 2;
    /// <summary>
    /// Starts at 0, so the first detection can fire at once. The == 0 tests work because Update
    /// clamps to exactly 0 with Mathf.Max.
    /// </summary>
    private float remainCD;

    /// <summary>
    /// Cleared on each fire of the mouth or eye actions and set again once the watched condition is
    /// false.
    /// </summary>
    private bool isReset = true;

    protected void Awake()
    {
        base.Awake();

        List<ITrigger> triggerList = new List<ITrigger>();

        if (triggerGameObjects != null)
        {
            for (int i = 0; i < triggerGameObjects.Length; i++)
            {
                triggerList.AddRange(triggerGameObjects[i].GetComponents<ITrigger>());
            }
        }

        triggers = triggerList.ToArray();
    }

    public override void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress)
    {
        if (action == ARFaceAction.OpenMouth)
        {
            bool mouthOpened = faceInfo.mouthOpenAngle > Mathf.Lerp(MIN_MOUTHOPEN_ANGLE, MAX_MOUTHOPEN_ANGLE, threshold);

            // Example with CD 2: opening the mouth fires and sets remainCD to 2. Holding it open
            // fires nothing more. A closed frame sets isReset, and reopening fires only once
            // remainCD has reached 0.
            if (mouthOpened && remainCD == 0 && isReset)
            {
                remainCD = CD;
                isReset = false;
                if (triggers != null)
                {                    
                    for (int i = 0; i < triggers.Length; i++)
                    {
                        triggers[i].Trigger();
                    }
                }
            }
            else if (!mouthOpened)
            {
                // Reached only when the condition is false. A true condition blocked by the
                // cooldown leaves isReset as it was.
                isReset = true;
            }
        }
        else if (action == ARFaceAction.CloseLeftEye)
        {
            // The angle is below the threshold, 90 degrees at threshold 0.5.
            bool leftEyeClosed = faceInfo.leftEyeOpenAngle < Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);

            if (leftEyeClosed && remainCD == 0 && isReset)
            {
                remainCD = CD;
                isReset = false;
                if (triggers != null)
                {                    
                    for (int i = 0; i < triggers.Length; i++)
                    {
                        triggers[i].Trigger();
                    }
                }
            }
            else if (!leftEyeClosed)
            {
                isReset = true;
            }
        }
        else if (action == ARFaceAction.CloseRightEye)
        {
            bool rightEyeClosed = faceInfo.rightEyeOpenAngle < Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);
            
            if (rightEyeClosed && remainCD == 0 && isReset)
            {
                remainCD = CD;
                isReset = false;
                if (triggers != null)
                {
                    for (int i = 0; i < triggers.Length; i++)
                    {
                        triggers[i].Trigger();
                    }
                }
            }
            else if (!rightEyeClosed)
            {
                isReset = true;
            }
        }
        else if (action == ARFaceAction.CloseBothEyes)
        {
            bool leftEyeClosed = faceInfo.leftEyeOpenAngle < Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);
            bool rightEyeClosed = faceInfo.rightEyeOpenAngle < Mathf.Lerp(MIN_EYEOPEN_ANGLE, MAX_EYEOPEN_ANGLE, threshold);

            if (rightEyeClosed && leftEyeClosed && remainCD == 0 && isReset)
            {
                remainCD = CD;
                isReset = false;
                if (triggers != null)
                {
                    for (int i = 0; i < triggers.Length; i++)
                    {
                        triggers[i].Trigger();
                    }
                }
            }
            else if (!rightEyeClosed && !leftEyeClosed)
            {
                // Re-arming needs both eyes above the threshold. One eye open and one closed
                // leaves isReset unchanged.
                isReset = true;
            }
        }
        else if (action == ARFaceAction.SequenceDetermineAction)
        {
            if (sequenceDetermingAction != null)
            {
                // Updata is called on every update regardless of cooldown. A detection that
                // arrives while remainCD is above 0 is dropped.
                bool isDetected = sequenceDetermingAction.Updata(faceInfo.rotation);
                if (isDetected && remainCD == 0)
                {
                    remainCD = CD;
                    if (triggers != null)
                    {
                        for (int i = 0; i < triggers.Length; i++)
                        {
                            triggers[i].Trigger();
                        }
                    }
                }
            }            
        }
    }

    /// <summary>
    /// Driven by Unity's Update, not by UpdateData, so the cooldown drains even when no face data
    /// arrives.
    /// </summary>
    private void Update()
    {
        remainCD -= Time.deltaTime;
        remainCD = Mathf.Max(remainCD, 0);
    }

    


}
