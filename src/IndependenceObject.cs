using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A copy that IndependenceObjectCreatorOnTrigger spawns; it is listed in its manager's
/// independenceObjectGroupList, so the manager destroys it with itself.
/// </summary>
public class IndependenceObject : MonoBehaviour
{
	[HideInInspector]
	public List<IndependenceObject> managerList;
	// Not serialized, so a new copy of a marked object starts unmarked.
	bool isClone;

	public void MarkClone ()
	{
		isClone = true;
	}

	/// <summary>
	/// Only a clone is activated; the template stays hidden.
	/// </summary>
	public void Run ()
	{
		if (isClone) {
			gameObject.SetActive (true);
		}
	}

	void OnDestroy ()
	{
		if (isClone) {
			managerList.Remove (this);
		}
	}
}
