/*
 * Exposes a public method that turns off a referenced Animator.
 */
using UnityEngine;
public class DeactivateAnimator : MonoBehaviour
{
	public Animator anim;
	public void DisableAnimator()
	{
		anim.enabled = false;
	}
}
