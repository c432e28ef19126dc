/*
 * On entering the state, passes Duration and SlowDownAmm to TimeControl.SlowDown.
 */
using UnityEngine;

public class SlowDownOnState : StateMachineBehaviour {

	public float SlowDownAmm = 0.01f;
	public float Duration = 0.01f;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		TimeControl.SlowDown (Duration, SlowDownAmm);
	}
}
