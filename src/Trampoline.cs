/*
 * On player contact, plays the hit animation and sound and launches the player upward while
 * scaling horizontal speed. It also resets the player to action 0 with the double jump restored.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour
{
    Animator Anim;
    Rigidbody PlayerRigid;

    public float Yspeed = 110f;
    public float SpeedMultiplier = 1.05f;


    // Use this for initialization
    void Start()
    {
        Anim = GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // The rigidbody is looked up on each hit through PlayerBhysics rather than taken from
            // the collider.
            PlayerRigid = PlayerBhysics.GetPlayerTranform().GetComponent<Rigidbody>();
            Do();
        }
    }

    void Do()
    {
        ActionManager actions = PlayerRigid.GetComponent<ActionManager>();

        // Forces the player back to the base action with the double jump available, so the player
        // can jump again mid-air after the bounce.
        actions.Action00.CharacterAnimator.SetInteger("Action", 0);
        actions.Action01.DoubleJumpAvailable = true;
        actions.ChangeAction(0);
        actions.Action00.DoubleJumpEnabledAction0 = true;
        Anim.SetTrigger("Hit");
        GetComponent<AudioSource>().Play();
        // Vertical speed is replaced, not added: a velocity of (10, -5, 20) becomes (10.5, 110,
        // 21) with the defaults.
        Vector3 RigidVel = PlayerRigid.velocity;
        RigidVel.x *= SpeedMultiplier;
        RigidVel.z *= SpeedMultiplier;
        RigidVel.y = Yspeed;
        PlayerRigid.velocity = RigidVel;
        PlayerBhysics.GetPlayerTranform().GetComponent<Action01_Jump>().DoubleJumpAvailable = true;
    }
}
