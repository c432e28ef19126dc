using UnityEngine;

public class PlayParticleOnState : StateMachineBehaviour
{
    public ParticleSystem[] Particles;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        for (int i = 0; i < Particles.Length; i++)
        {
            Particles[i].Play();
        }
        
    }
}
