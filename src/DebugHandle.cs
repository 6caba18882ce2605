/*
 * Writes text to the Unity log, prefixed by its tag in brackets.
 */
using UnityEngine;

public class DebugHandle
{
    public static readonly DebugHandle Instance = new DebugHandle();

    public void DebugLine(string text, string tag)
    {
        Debug.Log("[" + tag + "] " + text);
    }
}
