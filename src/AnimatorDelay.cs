/*
 * Runs the Animator briefly, pauses it, then enables it for good, counting fixed steps.
 */
using UnityEngine;

public class AnimatorDelay : MonoBehaviour
{

    private Animator Anim;
    private int t;
    public int TimeToActivateInFixedFrames=60;
    public int ActivateForAWhile=10;
    void Start()
    {
        Anim = GetComponent<Animator>();
        Anim.enabled = false;
        
    }

    void FixedUpdate()
    {
        // With the defaults it is on for steps 1 to 9, off for 10 to 60, then on for good at step
        // 61, when this script stops.
        t++;
            if (t < ActivateForAWhile)
            {
                Anim.enabled = true;
            }
            else
            {
                Anim.enabled = false;
            }
        if (t > TimeToActivateInFixedFrames)
        {
            Anim.enabled = true;
            enabled = false;
        }
    }
}
