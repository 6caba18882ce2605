/*
 * Grows a UI graphic from zero scale toward MaxSize while fading it from opaque StartColor to
 * transparent EndColor, then destroys its object; the MaskableGraphic must be on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ripple : MonoBehaviour {

    public float Speed;
    public float MaxSize;
    public Color StartColor;
    public Color EndColor;

    UnityEngine.UI.MaskableGraphic graphic;

    // Use this for initialization
    void Start () {
        this.transform.localScale = new Vector3(0,0,0);
        graphic = GetComponent<UnityEngine.UI.MaskableGraphic>();
        graphic.color = new Color(StartColor.r,StartColor.g,StartColor.b,1);
    }
	
	// Update is called once per frame
	void Update () {
        this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(MaxSize, MaxSize, MaxSize), Time.deltaTime * Speed);
        graphic.color = Color.Lerp(graphic.color, new Color(EndColor.r, EndColor.g, EndColor.b, 0), Time.deltaTime * Speed);
        
        // Each Lerp closes only a Speed*deltaTime fraction of the remaining gap, so the scale
        // never reaches MaxSize exactly; stopping at 99.5% ends the ripple.
        if (this.transform.localScale.x >= MaxSize * 0.995f)
        {
            Destroy(this.gameObject);
        }

    }
}
