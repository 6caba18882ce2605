using UnityEngine;

/// <summary>
/// Derives from UnityEngine.Object rather than MonoBehaviour, so subclasses are not components and
/// get no Update calls.
/// </summary>
public abstract class ArrowIndicator : Object
{
    public Indicator indicator;
    public int indicatorID;
    public Transform target;
    public GameObject arrow;

    public Vector3 VR_scale;

    protected bool _onScreen = false;//When point is not actually onScreen off-screen position could be wrong, because the point is behind the user this is why we need a variable to store this information
    protected bool _onScreenNextValue = false;
    protected Color transColor;

    public abstract bool onScreen
    {
        get;
        set;
    }

    protected bool fadingToOn = false;
    protected bool fadingToOff = false;
    protected bool fadingUp = false;
    protected float timeStartLerp;
    protected float elapsedTime;
    protected float lerpAmount;

    public abstract void UpdateEffects();
}
