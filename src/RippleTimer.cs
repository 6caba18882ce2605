/*
 * Every Rate seconds asks the UIRipple on this object to create a ripple at Offset, then gives
 * that UIRipple its next StartColor and EndColor from Colors.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIRipple))]
public class RippleTimer : MonoBehaviour {

    public Vector2 Offset;
    public float Rate;
    public List<Color> Colors = new List<Color>();

    private float T;
    private int ColorIndex;

	void Update () 
    {
        if (Time.time - T >= Rate)
        {
            GetComponent<UIRipple>().CreateRipple(Offset);
            T = Time.time;
           

            if (Colors.Count > 0)
            {
                GetComponent<UIRipple>().StartColor = Colors[ColorIndex];
                GetComponent<UIRipple>().EndColor = Colors[ColorIndex];
                ColorIndex++;
                // Wraps the index, e.g. with 3 colors index 2 becomes 3, then 0.
                ColorIndex = ColorIndex % Colors.Count;


            }
        }
       

    }
}
