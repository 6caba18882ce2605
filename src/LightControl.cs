/*
 * When CloseLight is set, enabling this object switches the main light off and disabling it
 * switches the light back on.
 */
using UnityEngine;

public class LightControl : MonoBehaviour {

    public bool CloseLight;

    void OnEnable()
    {
        if(CloseLight)
        LightManager.SwitchOff();
    }

    void OnDisable()
    {
        if (CloseLight)
            LightManager.SwitchOn();
    }
}
