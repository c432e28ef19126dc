/*
 * Drives an enemy that keeps away from the player and fires at it from range. FixedUpdate runs the
 * action picked by Action, then refreshes the player's flattened direction and distance. Those
 * values, not the actions, switch it to fleeing (2) or back to moving (0), while Action00_Move and
 * Action01_Attacks hand off to each other through ChangeAction, which clears the shared step
 * counter count. Player hits only play shield effects, so pits, HP checks and the distance limit
 * are what remove it.
 */
using UnityEngine;

public class RunnerAway_States : MonoBehaviour
{

    public EnemyHealth Health;
    
    /// <summary> Minimum distance to player</summary>
    public float MinDistance = 15f;
    /// <summary> Objct is destroyed if Player is this distance from the object</summary>
    public float DestroyDistance = 300f;

    private Rigidbody rigid;
    public Animator Anim;
    public int Action { get; set; }

    //[USED IN ONTRIGGERENTER]
    private int OnCollisionCounter;
    private bool perfectParryied;

    //player position info
    private float Dist;
    private Vector3 dir;


    private int count;
    private Vector3 Target;
    private Transform Player;

    public ParticleSystem Shield;

    public ParticleSystem PrepParti;
    public GameObject FireObject;
    public Transform ReleasePos;
    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        Action = 0;
        Player = PlayerBhysics.GetPlayerTranform();

    }

    void FixedUpdate()
    {
        // Counts down the hit guard set in OnTriggerEnter, so a new hit is accepted again on the
        // step after one lands.
        OnCollisionCounter--;

        switch (Action)
        {
            case 0: 
                Action00_Move();
                break;
            case 1:
                Action01_Attacks();
                break;
            case 2:
                Action02_Scare();
                break;
        }

        if (Health.HP <= 0)
        {
            KillBot();
        }
        // Dist and dir are refreshed after the action has run, so each action sees the values from
        // the previous step.
        Target = PlayerBhysics.GetPlayerTranform().position;
        Target.y = transform.position.y;
        dir = (Target - transform.position).normalized;
        Dist = Vector3.Distance(transform.position, Player.position);


        if (perfectParryied)
        {
            ResetAll();
            ChangeAction(2, true);
        }

        // Distance alone picks fleeing: closer than MinDistance forces action 2 from any action,
        // even mid-attack, and leaving that range returns to 0; the Action checks keep count from
        // being reset every step.
        if (Dist < MinDistance)
        {
            if (Action != 2) { ChangeAction(2, true); }
        }
        else
        {
            if (Action == 2) { ChangeAction(0, true); }
        }

        // An out-of-range bot falling faster than 5 units per second goes through KillBot instead
        // of being destroyed outright.
        if (Dist > DestroyDistance)
        {
            if (rigid.velocity.y < -5)
            {
                KillBot();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        rigid.AddForce(Vector3.down * 140, ForceMode.Acceleration);

        Quaternion lookRotation = Quaternion.LookRotation(dir, Vector3.up);
        Vector3 euler = new Vector3(0, 90, 0);
        // The 90 degree yaw makes transform.right point away from the player once the blend
        // settles, which is the direction Action02_Scare flees along; each step covers 10 percent
        // of the remaining turn.
        transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation * Quaternion.Euler(euler), 0.1f);
    }

    private void Action00_Move()
    {
        // Trace with the player out of range: count goes 0 to 1 on the Back trigger and then to 2
        // on the same step, then 3, 4 and 5, so the attack starts on the fourth step.
        if (count == 0)
        {
            Anim.SetTrigger("Back");
            count++;
        }

        if(Dist > MinDistance)
        {
            count++;
        }

        if (count >= 5)
        {
            ChangeAction(1, true);
        }
    }

    private void Action01_Attacks()
    {
        count++;
        if(count == 1)
        {
            Anim.SetTrigger("Fire");
            PrepParti.Play();
            PrepParti.GetComponent<AudioSource>().Play();
        }

        // The projectile spawns 29 steps after the Fire trigger, and the action returns to moving
        // at step 81, which triggers Back again.
        if(count == 30)
        {
            Instantiate(FireObject, ReleasePos.position, ReleasePos.rotation);
        }

        if (count > 80) { ChangeAction(0, false);  }
    }

    private void Action02_Scare()
    {
        // ChangeAction resets count to 0, so the trigger fires on the first fleeing step.
        count++;
        if (count == 1)
        {
            Anim.SetTrigger("Scare");
        }

        // Vertical velocity is kept, since y is divided by 10 and the vector scaled by 10, so a
        // fall of -20 stays -20 while horizontal speed becomes 10 away from the player.
        Vector3 HoriDir = transform.right;
        HoriDir.y = rigid.velocity.y/10;
        rigid.velocity = HoriDir*10;
    }


    /// <summary>
    /// Clears every animator parameter by writing it as a float, a bool and a trigger in turn.
    /// </summary>
    private void ResetAll()
    {
        foreach (AnimatorControllerParameter parameter in Anim.parameters)
        {
            Anim.SetFloat(parameter.name, 0);
            Anim.SetBool(parameter.name, false);
            Anim.ResetTrigger(parameter.name);

        }
    }

    private void KillBot()
    {
        // FixedUpdate calls this whenever HP is at or below zero, so HP is held at -10 from then
        // on.
        Health.HP = -10;
    }

    private void ChangeAction(float action, bool specificSet)
    {
        count = 0;
        Action = Mathf.RoundToInt(action);
        perfectParryied = false;

        if (specificSet) { Action = Mathf.RoundToInt(action); }
    }


    /// <summary>
    /// The hit data is not read; a hit only plays the shield particles and their sound, without
    /// changing Health.
    /// </summary>
    private void ApplyHitRyno(HitBoxInfo h)
    {
        Shield.Play();
        Shield.GetComponent<AudioSource>().Play();
    }

    public void OnTriggerStay(Collider col)
    {

        if (col.tag == "Pit")
        {
            // Applied on every physics step the bot stays inside a pit.
            Health.HP -= (110000);
        }


    }
    public void OnTriggerEnter(Collider col)
    {
        // The HitBoxInfo is looked up among the children of the collider's parent; setting the
        // guard to 1 blocks further hits until FixedUpdate counts it back down.
        if (col.tag == "HitBox" && OnCollisionCounter <= 0 && col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
        {
            ApplyHitRyno(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
            OnCollisionCounter = 1;
        }
    }

}
