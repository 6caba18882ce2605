using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the ripples: each is a child UI graphic that grows and fades (see Ripple).
/// </summary>
public class UIRipple : MonoBehaviour {

    public Color StartColor = Color.white;
    public Color EndColor = Color.white;
    public float Speed = 1;
    public float MaxSize = 1;

    public void CreateRipple(Vector2 offset)
    {
        GameObject go = new GameObject("Ripple");
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.SetParent(transform, false);
        rt.localPosition = offset;
        go.AddComponent<Image>();
        Ripple ripple = go.AddComponent<Ripple>();
        ripple.Speed = Speed;
        ripple.MaxSize = MaxSize;
        ripple.StartColor = StartColor;
        ripple.EndColor = EndColor;
    }
}
