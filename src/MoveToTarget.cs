/*
 * StartMoving saves the start position and rotation, then lerps the object to TargetPosition plus
 * Offset over Duration seconds in a MovementEffects coroutine. BackToStartPos lerps it back and
 * restores the saved pose. Both coroutines share the moving flag, which makes StartMoving return
 * early while either one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// Script for moving an object towards a target
/// </summary>
public class MoveToTarget : MonoBehaviour 
{
	public Transform Target;
	public Vector3 TargetPosition;
	public Vector3 Offset;
	public bool LookAtTarget;
	public float Duration;

	bool moving, reachEnd;
	float startTime;
	Vector3 startPosition;
	Quaternion startRotation;

	Vector3 Destination
	{
		get { return TargetPosition + Offset; }
	}

	public void StartMoving()
	{
		if(moving)
			return;

		if(Target != null)
		{
			// A set Target replaces TargetPosition with its position at this moment only, so later
			// target motion is not followed.
			TargetPosition = Target.position;
		}		

		startPosition = transform.position;
		startRotation = transform.rotation;

		Timing.RunCoroutine(MovingCoroutine());
	}

	public void BackToStartPos()
	{
		Timing.RunCoroutine(MoveBackCoroutine());
	}

	IEnumerator<float> MovingCoroutine()
	{
		moving = true;
		startTime = Time.time;
		while(moving)
		{			
			// The lerp fraction is clamped at 1; e.g. with Duration 2 the object is halfway at 1
			// s. The loop stops once it is within 0.2 units of Destination.
			transform.position = Vector3.Lerp(startPosition, Destination, (Time.time - startTime) / Duration);
			if(LookAtTarget)
			{
				transform.LookAt(TargetPosition);
			}
			if(Vector3.Distance(transform.position, Destination) <= 0.2f)
			{
				moving = false;
			}
			yield return 0f;
		}
	}

	IEnumerator<float> MoveBackCoroutine()
	{
		moving = true;
		startTime = Time.time;
		while(moving)
		{			
			transform.position = Vector3.Lerp(Destination, startPosition, (Time.time - startTime) / Duration);
			if(LookAtTarget)
			{
				transform.LookAt(TargetPosition);
			}
			if(Vector3.Distance(transform.position, startPosition) <= 0.2f)
			{
				moving = false;
			}
			yield return 0f;
		}
		// Snaps across the last 0.2 units and undoes any rotation that LookAtTarget applied.
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
}
