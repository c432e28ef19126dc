/*
 * Animator state behaviour that writes the RunningMulti float on every update of its state. It
 * writes EdgyMulti when CharcterAnimatorChange.Character is 2, and 1 in every other case,
 * including character 4 with either boost amount.
 */
using UnityEngine;

public class EdgySpeed : StateMachineBehaviour
{
    public float EdgyMulti;
    public float BikeMulti;
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
     

        if (CharcterAnimatorChange.Character == 2)
        {
            animator.SetFloat("RunningMulti", EdgyMulti);
        }
        else if (CharcterAnimatorChange.Character == 4)
        {
            if (Action00_Regular.Bike_BoostAmmount > 0)
            {
                animator.SetFloat("RunningMulti", 1);
            }
            else
                animator.SetFloat("RunningMulti", 1);
        }
        else
            animator.SetFloat("RunningMulti", 1);
    }

    /// <summary>
    /// Puts the multiplier back to 1 so EdgyMulti does not carry over into whatever state plays
    /// next.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat("RunningMulti", 1);
    }
}
