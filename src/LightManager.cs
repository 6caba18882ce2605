/*
 * Keeps the last instance to run Awake so static calls can switch the Mainlight object on or off
 * or read its state. The switch calls do nothing when there is no instance or no light.
 */
using UnityEngine;

public class LightManager : MonoBehaviour {

    static LightManager instance;

    public GameObject Mainlight;

    void Awake()
    {
        instance = this;
    }

    public static void SwitchOff()
    {
        if (instance != null && instance.Mainlight != null)
        { 
            instance.Mainlight.SetActive(false);
        }
    }

    public static void SwitchOn()
    {
        if (instance != null && instance.Mainlight != null)
        { 
            instance.Mainlight.SetActive(true);
        }
    }

    public static bool LightIsOn()
    {
        return instance.Mainlight.gameObject.activeSelf;
    }
}
