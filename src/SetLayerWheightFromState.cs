/*
 * Animator state behaviour that drives one layer's weight toward Weight, either at once on state
 * entry when SetAtTheStart is set or by easing on each update when SetOverTime is set.
 */
using UnityEngine;

public class SetLayerWheightFromState : StateMachineBehaviour {

	public bool SetOverTime;

	public int Layer = 1;
	public float Weight = 1;

	public float LerpingSpeed = 1;

	public bool SetAtTheStart = true;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(SetAtTheStart)
			animator.SetLayerWeight (Layer, Weight);
	}

	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Each update closes a deltaTime*LerpingSpeed share of the gap; at speed 1 and 60 fps,
		// weight goes from 0 to about 0.017 toward 1.
		if(SetOverTime)
			animator.SetLayerWeight (Layer, Mathf.Lerp(animator.GetLayerWeight(Layer), Weight, Time.deltaTime * LerpingSpeed));
	}
}
