/*
 * Stops a ball and starts its explosion when it collides, ignoring collisions in its first two
 * physics ticks. The collision zeroes the animator's MoveSpeed and fires its Start trigger.
 */
using UnityEngine;

public class FloatExploBallControl : MonoBehaviour {
    public Animator Anim;
    int physicsTicks;
    private void FixedUpdate()
    {

        physicsTicks++;
    }

    private void OnCollisionEnter(Collision col)
    {
       
        if (physicsTicks>2)
        {
            DoThing();
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        
    }

    void DoThing()
    {
        Anim.SetFloat("MoveSpeed", 0);
        Anim.SetTrigger("Start");
    }

}
