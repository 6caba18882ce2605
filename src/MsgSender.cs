/*
 * Sends a method name to every GameObject in Targets through SendMessage, in array order.
 */
using UnityEngine;

public class MsgSender : MonoBehaviour 
{
    public GameObject[] Targets;

    public void SendMsgs(string methodName)
    {
        for (int i = 0; i < Targets.Length; ++i)
        {
            Targets[i].SendMessage(methodName);
        } 
    }
}
