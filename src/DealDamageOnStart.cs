/*
 * On each entry into its animator state, subtracts Damage from the EnemyHealth on the animator's
 * object, if there is one.
 */
using UnityEngine;

public class DealDamageOnStart : StateMachineBehaviour
{
    public float Damage = 10;
    bool damaged;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<EnemyHealth>())
        {
            animator.GetComponent<EnemyHealth>().HP -= Damage;
        }
    }
}
