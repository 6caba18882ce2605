/*
 * Multiplies a running factor by LeanTouch's pinch scale, clamps it to Minimum..Maximum and
 * applies it as uniform local scale.
 */
using UnityEngine;
using Lean;

public class Zoom : MonoBehaviour
{
    public float Minimum = 0.2f;

    public float Maximum = 5.0f;

    private float scaleFactor = 1.0f;
    
    protected virtual void Start()
    {
        scaleFactor = 1.0f;
    }

    protected virtual void LateUpdate()
    {
        if (LeanTouch.PinchScale > 0.0f)
        {
            scaleFactor *= LeanTouch.PinchScale;
            scaleFactor = Mathf.Clamp(scaleFactor, Minimum, Maximum);
            transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        }
    }

    /// <summary>
    /// Only the factor is reset; the transform keeps its scale until a pinch is applied.
    /// </summary>
    public void Reset()
    {
        scaleFactor = 1;
    }
}
