/*
 * Turns off the player's move gestures while this object is enabled, and turns them back on when
 * it is disabled.
 */
using UnityEngine;

public class DisablePlayerGestures : MonoBehaviour 
{
	void OnEnable()
	{
		if(BehaviourController.Instance != null)
		{
			BehaviourController.Instance.DisableMoveGestures();
		}
	}

	void OnDisable()
	{
		if(BehaviourController.Instance != null)
		{
			BehaviourController.Instance.EnableMoveGestures();
		}
	}
}
