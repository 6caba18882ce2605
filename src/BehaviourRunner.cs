/*
 * Turns a stream of Running calls into one play message when the stream starts and one stop
 * message after it ends. Both are sent by name through SendMessage to each listed Behaviour.
 * Running only resets a two-step countdown, and Update sends the messages. The method-name, param
 * and type arrays are indexed alongside behaviours and need at least that many entries.
 */
using UnityEngine;

public class BehaviourRunner : MonoBehaviour, ARFaceObjectRunnerResponseForAction.IRunner
{
    /// <summary>
    /// Float and Int params go through float.Parse and int.Parse, String is passed as is, and None
    /// sends no argument.
    /// </summary>
    public enum ParamType
    {
        String,
        Float,
        Int,
        None,
    }

    public Behaviour [] behaviours;

    public string[] playMethodName;
    public string[] playParam;
    public ParamType[] playType;

    public string[] stopMethodName;
    public string[] stopParam;
    public ParamType[] stopType;

    /// <summary>
    /// 2 right after Running, 1 for one Update after that, 0 when idle.
    /// </summary>
    private int lifeFrameCount;
    private bool isPlaying;

    private void Awake()
    {
        lifeFrameCount = 0;
    }

    public void Running()
    {
        // Sends nothing itself; only the count changes.
        lifeFrameCount = 2;        
    }

    private void Update()
    {
        if (lifeFrameCount == 1)
        {
            lifeFrameCount = 0;
            isPlaying = false;
            if (behaviours != null)
            {
                for (int i = 0; i < behaviours.Length; i++)
                {
                    Behaviour b = behaviours[i];

                    if (stopType[i] == ParamType.Float)
                    {
                        // SendMessage reaches every script on that Behaviour's GameObject with a
                        // matching method. A param that fails to parse throws and skips the
                        // remaining behaviours.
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
        else if (lifeFrameCount == 2)
        {
            // Moves to 1, so the stop branch is reached unless Running refreshes the count; play is
            // sent only when the runner was not already playing.
            lifeFrameCount = 1;
            // A renewed Running while already playing lands here and only keeps the countdown
            // alive.
            if (isPlaying)
            {
                return;
            }
            isPlaying = true;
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
    }
}
