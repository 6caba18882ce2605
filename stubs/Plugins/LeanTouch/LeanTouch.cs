// Stand-in for the Lean Touch library (Lean.LeanTouch): the pinch scale of the current touches.
using UnityEngine;

namespace Lean
{
    public static class LeanTouch
    {
        // Distance of the first two touches now over their distance the frame before; 1 otherwise.
        public static float PinchScale
        {
            get
            {
                if (Input.touchCount < 2)
                    return 1.0f;
                Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
                float before = Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
                if (before <= 0.0f)
                    return 1.0f;
                return Vector2.Distance(a.position, b.position) / before;
            }
        }
    }
}
