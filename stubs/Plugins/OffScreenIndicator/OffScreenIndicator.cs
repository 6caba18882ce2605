// Stand-in for the Off Screen Indicator library (OffScreenIndicator, Indicator): the indicator component only
// records that tracking started (no arrows are drawn).
using UnityEngine;

public class OffScreenIndicator : MonoBehaviour
{
    public static OffScreenIndicator Instance { get; private set; }
    public bool TrackingStarted { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void StartTrackingObject()
    {
        TrackingStarted = true;
    }
}

public class Indicator
{
}
