/*
 * Sets the Animator's playback speed once at start, either to AnimatorSpeed or to a random value
 * between RandomValues x and y, using the Animator on this object when none is assigned.
 */
using Rewired;
using UnityEngine;

public class SetAnimatorSpeed : MonoBehaviour {

	public Animator Anim;
	public float AnimatorSpeed = 1;
	public bool UseRandom;
	public Vector2 RandomValues;

	void Start () {
		if (Anim == null) {
			Anim = GetComponent<Animator> ();
			if (Anim != null)
				enabled = false;
		}
		if (UseRandom) {
			Anim.speed = Random.Range (RandomValues.x, RandomValues.y);
		} else {
			Anim.speed = AnimatorSpeed;
		}
	}
}
