/*
 * Groups the face objects bound to one face index, passes each update on with a progress measured
 * from the previous update, and removes itself from its owner's list when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ARFaceObjectFaceIndexGroup : MonoBehaviour
{
    #region Variables & Initialize

    //   physical link with the face
    [HideInInspector]
    public int correspondingIndex;
    [HideInInspector]
    public List<ARFaceObjectFaceIndexGroup> parentList;
    [HideInInspector]
    public List<ARFaceObject> childList;

    private float lastUpdateTime;
    private const float MAX_LIFE_TIME = 1;

    private Transform pureTrans;

    private void Awake()
    {
        pureTrans = transform;

        childList = new List<ARFaceObject>();
    }

    #endregion Variables & Initialize

    #region Public Methods

    public void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo)
    {
        // Seconds since the last update over a one-second lifetime, unclamped: calls 0.5 s apart
        // give 0.5, a 3 s gap gives 3, and the first call uses Time.time itself.
        float progress = (Time.time - lastUpdateTime) / MAX_LIFE_TIME;

        // Stored only after progress is computed, so the next call measures from this one.
        lastUpdateTime = Time.time;



        for (int i = 0; i < childList.Count; i++)
        {
            childList[i].UpdateData(faceInfo, progress);
        }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (parentList == null)
        {
            print("ParentList can not be null");
            return;
        }

        // Unlinks this group so the owner's list keeps no destroyed entries.
        parentList.Remove(this);
    }
    #endregion Public Methods
}
