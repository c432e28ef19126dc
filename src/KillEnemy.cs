using UnityEngine;

/// <summary>
/// Animator state behaviour that holds an Explosion reference.
/// </summary>
public class KillEnemy : StateMachineBehaviour
{

  public GameObject Explosion;


  // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    
  }
}
