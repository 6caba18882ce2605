/*
 * Defines face-driven objects that receive face data plus a progress value; a group forwards each
 * call to its children in array order, and since a group is itself one, groups can nest.
 */
using UnityEngine;

public abstract class ARFaceObject : MonoBehaviour
{
    #region Variables

    public abstract void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress);

    [HideInInspector]
    public Transform pureTrans;
    #endregion Variables

    #region Initialize

    protected void Awake()
    {
        pureTrans = transform;
    }

    #endregion Initialize
}

public class ARFaceObjectGroup : ARFaceObject
{
    public ARFaceObject[] childs;

    #region Public Methods

    public override void UpdateData(ARFaceObjectsManager.FaceInfo faceInfo, float progress)
    {
        // An unassigned array makes the update a no-op.
        if(childs!=null)
        {
            for(int i = 0; i < childs.Length; i++)
            {
                childs[i].UpdateData(faceInfo, progress);
            }
        }
    }
    #endregion Public Methods

}
