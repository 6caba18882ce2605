using UnityEngine;

/// <summary>
/// A reference point for the AutoPointMovers.
/// </summary>
public class Point : MonoBehaviour
{
    [HideInInspector]
    public Transform pureTrans;

    void Awake()
    {
        pureTrans = transform;
    }
}
