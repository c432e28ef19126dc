/*
 * Attached to animator states: on entering a state it forces the Action parameter and the state
 * machine found on the animator's object back to action 0. Each of the five known enemy state
 * machine types is checked in turn, and each one present gets ChangeAction(0).
 */
using UnityEngine;

public class StateCheck : StateMachineBehaviour
{
    //We use this to just wee force the back the player to state 0 when leaving Grind or homing states.
    override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // The animator parameter is reset even when none of the state machine components is
        // present.
        animator.SetInteger("Action", 0);


        if (animator.gameObject.GetComponent<RW_StateMachine>())
        {
            animator.gameObject.GetComponent<RW_StateMachine>().ChangeAction(0);
        }

        if (animator.gameObject.GetComponent<Samu_StateMachine>())
        {
            animator.gameObject.GetComponent<Samu_StateMachine>().ChangeAction(0);
        }

        if (animator.gameObject.GetComponent<BlasterWheeler_StateMachine>())
        {
            animator.gameObject.GetComponent<BlasterWheeler_StateMachine>().ChangeAction(0);
        }

        if (animator.gameObject.GetComponent<Ratex_StateMachine>())
        {
            animator.gameObject.GetComponent<Ratex_StateMachine>().ChangeAction(0);
        }

        if (animator.gameObject.GetComponent<Trilder_StateMachine>())
        {
            animator.gameObject.GetComponent<Trilder_StateMachine>().ChangeAction(0);
        }
    }
}
