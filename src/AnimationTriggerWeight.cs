/*
 * Serializable pairing of an animation trigger name with an integer weight.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimationTriggerWeight{
	public string TriggerName;
	public int TriggerWeight;
}
