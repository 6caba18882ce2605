/*
 * Sends named messages through SendMessage to each listed Behaviour whenever Trigger is called.
 * With isPingpang off, every call sends the play messages. With it on, calls alternate between
 * play and stop, starting with play. Parameters are parsed per entry from strings according to
 * ParamType, using arrays parallel to behaviours.
 */
using UnityEngine;

public class BehaviourTrigger : MonoBehaviour, ARFaceObjectTriggerResponseForAction.ITrigger
{
    public enum ParamType
    {
        String,
        Float,
        Int,
        None,
    }

    public Behaviour[] behaviours;

    public string[] playMethodName;
    public string[] playParam;
    public ParamType[] playType;

    public string[] stopMethodName;
    public string[] stopParam;
    public ParamType[] stopType;

    /// <summary>
    /// Example with isPingpang on: calls 1, 2 and 3 send play, stop and play.
    /// </summary>
    public bool isPingpang = false;
    /// <summary>
    /// Only read and changed in pingpang mode. Toggling isPingpang does not reset it.
    /// </summary>
    private bool needToPlay = true;

    public void Trigger()
    {
        // Calls in this mode leave needToPlay untouched.
        if (isPingpang == false)
        {
            if (behaviours != null)
            {
                // Index i also reads playType, playMethodName and playParam, so each needs
                // behaviours.Length entries. A shorter array throws partway, after earlier
                // messages were already sent.
                for (int i = 0; i < behaviours.Length; i++)
                {
                    Behaviour b = behaviours[i];

                    if (playType[i] == ParamType.Float)
                    {
                        b.SendMessage(playMethodName[i], float.Parse(playParam[i]));
                    }
                    else if (playType[i] == ParamType.Int)
                    {
                        b.SendMessage(playMethodName[i], int.Parse(playParam[i]));
                    }
                    else if (playType[i] == ParamType.String)
                    {
                        b.SendMessage(playMethodName[i], playParam[i]);
                    }
                    else if (playType[i] == ParamType.None)
                    {
                        b.SendMessage(playMethodName[i]);
                    }
                }
            }
        }
        else if (needToPlay)
        {
            // Flipped before sending, so the next call sends stop even if a message here throws.
            needToPlay = false;

            if (behaviours != null)
            {
                for (int i = 0; i < behaviours.Length; i++)
                {
                    Behaviour b = behaviours[i];

                    if (playType[i] == ParamType.Float)
                    {
                        b.SendMessage(playMethodName[i], float.Parse(playParam[i]));
                    }
                    else if (playType[i] == ParamType.Int)
                    {
                        b.SendMessage(playMethodName[i], int.Parse(playParam[i]));
                    }
                    else if (playType[i] == ParamType.String)
                    {
                        b.SendMessage(playMethodName[i], playParam[i]);
                    }
                    else if (playType[i] == ParamType.None)
                    {
                        b.SendMessage(playMethodName[i]);
                    }
                }
            }
        }
        else
        {
            // Flipped before sending, so the next call sends play again.
            needToPlay = true;

            if (behaviours != null)
            {
                for (int i = 0; i < behaviours.Length; i++)
                {
                    Behaviour b = behaviours[i];

                    // The stop arrays are read only here, and they need behaviours.Length entries.
                    if (stopType[i] == ParamType.Float)
                    {
                        b.SendMessage(stopMethodName[i], float.Parse(stopParam[i]));
                    }
                    else if (stopType[i] == ParamType.Int)
                    {
                        b.SendMessage(stopMethodName[i], int.Parse(stopParam[i]));
                    }
                    else if (stopType[i] == ParamType.String)
                    {
                        b.SendMessage(stopMethodName[i], stopParam[i]);
                    }
                    else if (stopType[i] == ParamType.None)
                    {
                        b.SendMessage(stopMethodName[i]);
                    }
                }
            }
        }
    }
}
