/*
 * Drives a ground enemy through numbered actions on each physics step: chase the player, attack,
 * or recover from a parry break. FixedUpdate runs the current action first. It then fades the hit
 * shake, recomputes the flat direction and distance to the player, and casts the ground and wall
 * rays, so each action reads the values left from the previous step. The shared count field is
 * each action's step clock, and the actions switch among themselves only through ChangeAction,
 * which zeroes it. Hitbox triggers lower Health.HP, and the object is destroyed once HP is zero or
 * below.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GorEnemy_States : MonoBehaviour
{
    //Object Refferences
    public EnemyHealth Health;
    private Rigidbody rigid;
    public Animator Anim;

    /// <summary>
    /// Chooses the FixedUpdate branch: 0 is chase, 1 is attack and 2 is parried; any other value
    /// runs only the shared checks that follow the switch.
    /// </summary>
    public int Action { get; set; }

    // ConditionVariable
    private int OnCollisionCounter;
    /// <summary>
    /// Set by a parry-breaking hit. FixedUpdate then switches to action 2, and ChangeAction clears
    /// the flag.
    /// </summary>
    private bool perfectParryied;

    private float dot;
    private float Dist;
    public float MinDistance = 15f, DestroyDistance = 300f;
    private int r;

    private Vector3 dir;
    private int count;
    private float shakelayer;
    private Vector3 Target;


    //Move Action Variables
    public Vector2 ActionRange;
    public int[] ActionList;
    private int ActionIndex;


    //Raycast Check

    private bool wall;
    private bool grounded;
    private float mag;
    public Transform RayPos;
    public LayerMask RayMask;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        Action = 0;
    }

    void FixedUpdate()
    {
        OnCollisionCounter--;

        //Actions
        switch (Action)
        {
            case 0:
                Action00_Move();
                break;

            case 1:
                Action01_Attacks();
                break;

            case 2:
                Action02_Parried();
                break;

            default:
                break;

        }

        if (Health.HP <= 0)
        {
            KillBot();
        }

        // Clamping, applying and then decrementing means a hit that sets 1 fades to 0 over 20
        // steps of 0.05.
        shakelayer = Mathf.Clamp01(shakelayer);
        Anim.SetLayerWeight(1, shakelayer);
        shakelayer -= 0.05f;


        //Distance and Rotation
        Target = PlayerBhysics.GetPlayerTranform().position;
        Target.y = transform.position.y;
        dir = (Target - transform.position).normalized;
        dot = Vector3.Dot(transform.forward, dir);
        Dist = Vector3.Distance(Target, transform.position);



        //when perfect parried

        if (perfectParryied)
        {
            ResetAll();
            ChangeAction(2f, true);
        }

        //When too far away kill him
        if (Dist > DestroyDistance)
        {
            // The HP check has already run this step, so KillBot follows on the next step.
            Health.HP = -1;
        }

        //Wall Check

        mag = rigid.velocity.sqrMagnitude;

        if (Physics.Raycast(RayPos.position, Vector3.down, 5f, RayMask))
        {
            grounded = true;
        }
        else
        {
            grounded = false;
        }

        // While this ray hits, every step clears all animator parameters and fires Jump again.
        if (Physics.Raycast(RayPos.position, -RayPos.up, 4f, RayMask))
        {
            ResetAll();
            wall = true;
            Anim.SetTrigger("Jump");

        }
        else
        {
            wall = false;
        }



        //Gravity
        rigid.AddForce(Vector3.down * 30f, ForceMode.Acceleration);


        //Is on ground?
        Anim.SetBool("Ground", grounded);
    }

    /// <summary>
    /// count comes in at 0, so the first step fires Back and makes it 1. Each later step within
    /// MinDistance, with layer 1 in its idle or walk state, adds one. After four such steps the
    /// horizontal velocity is stopped and an attack starts.
    /// </summary>
    void Action00_Move()
    {
        if (count == 0)
        {
            Anim.SetTrigger("Back");
            count++;
        }

        Move();

        if (Dist < MinDistance)
        {
            if (Anim.GetCurrentAnimatorStateInfo(1).IsName("POLI_IDLE[i]"))
            {
                count++;
            }

            else if (Anim.GetCurrentAnimatorStateInfo(1).IsName("POLI_WALK[i]"))
            {
                count++;
            }

        }
        if (count >= 5)
        {
            Anim.SetFloat("Speed", 0f);
            Vector3 v = Vector3.zero;
            v.y = rigid.velocity.y;
            rigid.velocity = v;

            ChangeAction(1f, true);
        }
    }

    /// <summary>
    /// Turns 5% of the remaining angle toward the player per call. Forward speed 25, with the
    /// vertical speed kept, is set only when grounded and chasing, so during attacks this only
    /// turns the enemy.
    /// </summary>
    void Move()
    {

        Quaternion r = Quaternion.LookRotation(dir, Vector3.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, r, 0.05f);

        Vector3 v;
        Anim.SetFloat("Speed", 1f);

        if (grounded && Action == 0)
        {
            v = transform.forward * 25f;
            v.y = rigid.velocity.y;
            rigid.velocity = v;
        }
    }

    /// <summary>
    /// count enters at 0, so the first step only raises it, and the second step picks r and fires
    /// the matching trigger. With two increments per step, count is 3 after the pick, and r 0
    /// returns to chasing once count passes 200.
    /// </summary>
    void Action01_Attacks()
    {
        if (count == 1)
        {
            r = Random.Range(0, 2);

            if (r == 0)
            {
                Anim.SetTrigger("Attack00");
            }

            else if (r == 1)
            {
                Anim.SetTrigger("Attack01");
            }


            else if (r == 2)
            {
                Anim.SetTrigger("Attack02");
            }

            else if (r == 3)
            {
                Anim.SetTrigger("Attack01");
            }

            count++;
        }


        Anim.SetFloat("Speed", 0f);

        if (r == 1)
        {
            Move();
        }


        if (count > 200 && r == 0)
        {
            ChangeAction(0f, true);
        }

        else if (count > 150 && r == 1)
        {
            ChangeAction(1f, true);
        }

        else if (count > 70 && r == 2)

        {
            ChangeAction(0f, true);
        }
        else if (count > 70 && r == 3)

        {
            ChangeAction(0f, true);
        }


        count++;
    }

    /// <summary>
    /// Each step clears all parameters and fires Parryed again. After 200 steps the enemy returns
    /// to attacking.
    /// </summary>
    void Action02_Parried()
    {
        ResetAll();
        Anim.SetFloat("Speed", 0f);
        Anim.SetTrigger("Parryed");
        count++;
        if (count > 200)
        {
            ChangeAction(1f, true);
        }
    }

    void ResetAll()
    {
        foreach (AnimatorControllerParameter i in Anim.parameters)
        {
            Anim.SetFloat(i.name, 0f);
            Anim.SetBool(i.name, false);
            Anim.ResetTrigger(i.name);
        }
    }

    void KillBot()
    {
        ResetAll();
        Anim.SetTrigger("Dead");
        Destroy(gameObject);
    }

    public void AddForceUp()
    {

    }


    /// <summary>
    /// Zeroing count is needed because each action counts its own steps from 0. With specificSet
    /// false, a random value between ActionRange.x and ActionRange.y is rounded to the nearest
    /// integer to give the action.
    /// </summary>
    void ChangeAction(float action, bool specificSet)
    {
        count = 0;
        Action = Mathf.RoundToInt(action);
        perfectParryied = false;

        Anim.SetTrigger("Back");

        if (specificSet)
        {
            Action = Mathf.RoundToInt(action);
        }
        else
        {
            Action = Mathf.RoundToInt(Random.Range(ActionRange.x, ActionRange.y));
        }
    }

    /// <summary>
    /// Only ID 1 hitboxes have any effect. The enemy flashes if it has FlatColorShine, the shake
    /// layer goes to full, camera shake and player energy rise, and HP drops by the damage
    /// AttackEvents returns.
    /// </summary>
    void ApplyHitRyno(HitBoxInfo h)
    {
        if (h.ID == 1)
        {
            if(GetComponent<FlatColorShine>() != null) { 
            GetComponent<FlatColorShine>().Shine(true);
            }

            shakelayer = 1f;

            if (h.isParryBreak)
            {
                perfectParryied = true;
            }

            HedgeCamera.Shakeforce += 0.05f;
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }
    }


    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Pit")
        {
            // This runs on every physics step spent inside the pit, so the amount is subtracted
            // once per step.
            Health.HP -= 110000;
        }

    }


    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox")
        {
            if (OnCollisionCounter <= 0)
            {




                // Checks the collider, then its parents, then its children, and applies the first
                // HitBoxInfo found.
                HitBoxInfo h;
                if (col.GetComponent<HitBoxInfo>())
                {
                    ApplyHitRyno(h = col.GetComponent<HitBoxInfo>());
                }
                else if (col.GetComponentInParent<HitBoxInfo>())
                {
                    ApplyHitRyno(h = col.GetComponentInParent<HitBoxInfo>());
                }
                else if (col.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(h = col.GetComponentInChildren<HitBoxInfo>());
                }

            }

        }

    }

    void OnDrawGizmos()
    {

        // Each ray is drawn one unit long, red along the wall ray's direction and blue along the
        // ground ray's.
        Gizmos.color = Color.red;
        Gizmos.DrawRay(RayPos.position, -RayPos.up);

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(RayPos.position, Vector3.down);

    }
}
