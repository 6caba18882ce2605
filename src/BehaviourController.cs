/*
 * Keeps a static handle to the last instance to wake and turns every Behaviour in MoveGestures on
 * or off together. MoveGestures must be assigned before either method is called.
 */
using UnityEngine;

public class BehaviourController : MonoBehaviour
{
    public static BehaviourController Instance;
    public Behaviour[] MoveGestures;

    void Awake()
    {
        Instance = this;
    }

    public void DisableMoveGestures()
    {
        for (int i = 0; i < MoveGestures.Length; i++)
        {
            MoveGestures[i].enabled = false;
        }
    }

    public void EnableMoveGestures()
    {
        for (int i = 0; i < MoveGestures.Length; i++)
        {
            MoveGestures[i].enabled = true;
        }
    }
}
