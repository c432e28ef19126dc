/*
 * Runs an enemy bot as a state machine on the physics step. In move mode it accelerates and turns
 * toward the player, and after enough steps within MinDistance it switches to attack mode. Attack
 * mode triggers an attack animation and fires a hitbox repeatedly, then returns to move mode.
 * Every step it also checks health, refreshes the direction and distance to the player, destroys
 * itself beyond DestroyDistance and adds downward acceleration. Trigger contacts set its health
 * below zero when a nearby hitbox has ID 1, and drain it inside a pit.
 */
using UnityEngine;

public class PoliBot_State : MonoBehaviour
{
    public EnemyHealth Health;

    Rigidbody rigid;

    public Animator Anim;
    Transform Player;
    /// <summary>
    /// Decremented every physics step. A HitBox trigger is handled only when this is at or below
    /// zero, after which it is set to 1, so further hits wait for the next step.
    /// </summary>
    int OnCollisionCounter;
    float dot;
    float Dist;
    int r;
    /// <summary>
    /// Action 0 moves, 1 attacks and 2 forces death; any other value runs only the shared per-step
    /// code.
    /// </summary>
    public int Action { get; set; }

    [Header("Fire")]
    public Transform[] FlamePos;
    public GameObject Fire;

    public float MinDistance = 15;
    public float DestroyDistance = 300;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        Action = 0;
        Player = PlayerBhysics.GetPlayerTranform();
    }

    void FixedUpdate()
    {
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
                KillBot();
                break;
            default:
                break;
        }
        if (Health.HP <= 0)
        {
            KillBot();
        }

        // These values are refreshed after the action runs, so each action uses the previous
        // step's direction and distance. On the first step dir is still zero and Dist is 0, which
        // counts as within MinDistance.
        Target = PlayerBhysics.GetPlayerTranform().position;
        // Flattening the target to the bot's height keeps both turning and movement horizontal.
        Target.y = transform.position.y;
        dir = (Target - transform.position).normalized;
        dot = Vector3.Dot(transform.forward, dir);
        Dist = Vector3.Distance(Player.position, transform.position);

        if (Dist > DestroyDistance)
        {
            Destroy(gameObject);
        }

        if (Action == 0)
        {
            Quaternion lookrotation = Quaternion.LookRotation(dir, Vector3.up);
            // Turns 5% of the remaining angle per step and only in move mode, so the bot keeps its
            // heading while attacking.
            transform.rotation = Quaternion.Lerp(transform.rotation, lookrotation, 0.05f);
        }

        // A constant extra downward acceleration of 140 is applied in every action.
        rigid.AddForce(Vector3.down * 140, ForceMode.Acceleration);
    }

    int count;
    int flameCount;
    void Action00_Move()
    {
        // A fresh count of 0 is raised to 1, so the switch needs four more steps within
        // MinDistance. Those steps do not have to be consecutive.
        if (count == 0)
        {
            count++;
        }

        Move();

        if (Dist < MinDistance)
        {
            count++;
        }

        if (count >= 5)
        {
            ChangeAction(1, true);

        }
    }
    void Move()
    {
        rigid.AddForce(dir * 130, ForceMode.Acceleration);
    }


    /// ACTION 1
    Vector3 Target;
    void Action01_Attacks()
    {
        Move();
        // count is 0 on the first attack step and becomes 1 at the end of it, so the Attack
        // trigger fires on the second step.
        if (count == 1)
        {
            Anim.SetTrigger("Attack");
        }

        // From count 30, flameCount rises every step and the hitbox fires when it passes 10, which
        // is every 11 steps.
        if(count >= 30)
        {
            flameCount++;
        }
        if (flameCount > 10)
        {
            flameCount = 0;
            GetComponent<EnemyAttacks>().Enemy_IntegratedHitBoxFire(0);
        }
        // After about 500 steps of attacking, count is reset by ChangeAction and the bot goes back
        // to moving.
        if (count > 500)
        {
            flameCount = 0;
            ChangeAction(0, true);
        }
        count++;
    }

    void CreateFire()
    {

        // Each flame is spawned with no parent, so it stays where it was placed instead of
        // following the bot.
        for (int i = 0; i < FlamePos.Length; i++)
        {
            GameObject G = Instantiate(Fire,FlamePos[i].position,FlamePos[i].rotation,null);
        }
    }

    void KillBot()
    {
        // Any negative value meets the HP <= 0 check in FixedUpdate.
        Health.HP = -10;
    }


    Vector3 dir;
    /// <summary>
    /// Resets count so each action's timings start over; the float argument is rounded to the
    /// nearest whole action.
    /// </summary>
    void ChangeAction(float action, bool specificSet)
    {
        count = 0;
        Action = Mathf.RoundToInt(action);
        if (specificSet)
        {
            Action = Mathf.RoundToInt(action);
        }
    }


    void ApplyHitRyno(HitBoxInfo h)
    {
        // Only a hitbox with ID 1 affects the bot here; other IDs are ignored.
        if (h.ID == 1)
        {
            KillBot();
        }
    }

    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Pit")
        {
            // Applied on every physics step that the bot stays inside the pit trigger.
            Health.HP -= 110000;
        }
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox")
        {
            if (OnCollisionCounter <= 0)
            {
                // HitBoxInfo is searched under the parent, then the grandparent, then the
                // great-grandparent, and the first level that has one is used.
                // GetComponentInChildren also checks that object itself.
                Transform parent = col.transform.parent;
                if (parent && parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter = 1;
                }
                else if (parent && parent.parent && parent.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter = 1;
                }

                else if (parent && parent.parent && parent.parent.parent && parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter = 1;
                }
            }
        }
    }
}
