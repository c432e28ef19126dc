using UnityEngine;

/// <summary>
/// Animator state behaviour that writes Set into the bool parameter named by state on entry, writes
/// it again on every update when Always is set, and sets it to false on exit when ResetOnExit is
/// set.
/// </summary>
public class SetParameterToFalse : StateMachineBehaviour {

	public string state;
	public bool Set;

	public bool Always;
	public bool ResetOnExit;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool (state, Set);
	}

	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Always)
			animator.SetBool (state, Set);
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (ResetOnExit)
			animator.SetBool (state, false);
	}
}
