/*
 * Fires a weighted random Animator trigger when OnMouseTouch is called, unless clickToPlay is off.
 * If no Animator is assigned, Awake searches this object and its children, then its parents.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClickToPlayAnimation : MonoBehaviour {
	[SerializeField] public Animator animator;
	[SerializeField] private bool clickToPlay = true;
	public List<AnimationTriggerWeight> Triggers = new List<AnimationTriggerWeight>();

	private void Awake() {
		if (animator != null) {
			return;
		}

		animator = GetComponentInChildren<Animator>();

		if (animator == null) {
			animator = GetComponentInParent<Animator>();
		}
	}

	public void OnMouseTouch() {
		if (!clickToPlay) {
			return;
		}

		if (animator != null) {
			AnimationTriggerWeight trigger = GetRandomAnimationTrigger();
			if (trigger != null) {
				animator.SetTrigger(trigger.TriggerName);
			}
		}
		else {
			Debug.LogError("No animator component attached!");
		}
	}

	public void SetTrigger(string trigger) {
		animator.SetTrigger(trigger);
	}

	private AnimationTriggerWeight GetRandomAnimationTrigger() {
		if (Triggers.Count > 0) {
			if (Triggers.Count == 1) {
				return Triggers[0];
			}

			int totalWeight = 0;
			for (int i = 0; i < Triggers.Count; i++) {
				totalWeight += Triggers[i].TriggerWeight;
			}

			// The integer Random.Range excludes totalWeight, so each trigger takes the band from
			// the remaining total up to the previous total. Example: weights 1 and 3 give total 4,
			// so a roll of 0 picks the first and 1 to 3 the second.
			int random = Random.Range(0, totalWeight);
			for (int i = Triggers.Count - 1; i >= 0; i--) {
				totalWeight -= Triggers[i].TriggerWeight;
				if (random >= totalWeight) {
					return Triggers[i];
				}
			}
		}

		return null;
	}
}
