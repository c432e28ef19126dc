/*
 * Drives a boss enemy as a state machine that is stepped once per physics step. FixedUpdate
 * dispatches on Action to one routine, which counts steps in the shared count field, fires
 * Animator triggers at set counts and calls ChangeAction when its time is up. ChangeAction resets
 * count and the parry flag, then sets the given action or picks the next one at random or from
 * ActionList. Hits arrive through OnTriggerEnter, which finds a HitBoxInfo up to three parents up
 * and lowers HP. Below RageThreshold the enemy replays its intro, lights its materials and
 * shortens several attacks; at zero HP it switches to a death routine that spawns explosions.
 */
using UnityEngine;

public class RynoRemake_States : MonoBehaviour
{
    public EnemyHealth Health;
    public Animator Anim;
    /// <summary>
    /// Hit cooldown: FixedUpdate lowers it every step and OnTriggerEnter sets it to 1, so at most
    /// one hit is accepted between two physics steps.
    /// </summary>
    int OnCollisionCounter;
    /// <summary>
    /// Set by a parry-break hit. Actions 1, 2, 4 and 5 check it to cut to GetDown, while actions 3
    /// and 6 and ChangeAction clear it.
    /// </summary>
    bool perfectParryied;

    /// <summary>
    /// Projection of the direction to the player on the enemy's right axis: near 0 when the player
    /// is straight ahead or straight behind.
    /// </summary>
    float dot;
    float Dist;
    /// <summary>
    /// Steps spent in the current action; ChangeAction sets it to 0.
    /// </summary>
    int count;
    /// <summary>
    /// Weight of Animator layer 1. A hit sets it to 1 and it fades by 0.05 per step, so it takes 20
    /// steps to reach zero.
    /// </summary>
    float shakelayer;

    Vector3 Target;

    public Vector2 ActionRange;
    public int[] ActionList;
    int ActionIndex;
    public bool UseList;

    public SkinnedMeshRenderer[] Meshes;
    public ParticleSystem[] RageParticles;
    bool rage;
    bool rageAttacked;

    [Header("DieActions")]
    public GameObject Explosion;
    public Transform DieExploPosition;
    public float Range;
    int dieCount;

    float MoveZ;

    [Header("RageVariables")]
    public float RageThreshold = 200;

    public int Action
    {
        get; set;
    }

    public float MinDistance = 50;
    void Start()
    {
        // The fight opens in the rage action, which plays the intro for 80 steps before moving.
        Action = -1;
    }

    void FixedUpdate()
    {
        OnCollisionCounter--;

        switch (Action)
        {
            case -1:
                ActionN01_Rage();
                break;

            case 0:
                Action00_Move();
                break;

            case 1:
                Action01_KickClose();
                break;

            case 2:
                Action02_KickAway();
                break;

            case 3:
                Action03_JumpStill();
                break;

            case 4:
                Action04_FloppySlash();
                break;

            case 5:
                Action05_MultiPound();
                break;

            case 6:
                Action06_JumpBack();
                break;

            case 99:
                Action99_GetDown();
                break;

            default:
                break;
        }

        // Runs after the switch. -99 matches no case, so from here on only Action20_Die advances
        // each step, its count starting from 0.
        if(Health.HP<=0)
        {
            if(Action != -99)
            {
                count = 0;
            }
            Action = -99;
            Action20_Die();
        }

        // rage is still false when this runs, so it reroutes to action -1 once. On the next step
        // ActionN01_Rage sets rage, which stops this from repeating.
        if(!rage&&Health.HP<RageThreshold)
        {
            Anim.SetFloat("Speed", 2);
            ChangeAction(-1, true);
        }

        shakelayer -= 0.05f;
        shakelayer = Mathf.Clamp01(shakelayer);
        Anim.SetLayerWeight(1, shakelayer);
    }
    /// <summary>
    /// Plays Intro on the first step and hands over to Move after 80 steps. StartRage runs on the
    /// first step whose HP is below RageThreshold, so an opening at full health only plays the
    /// intro.
    /// </summary>
    void ActionN01_Rage()
    {
        if(count==0)
        {
            Anim.Play("Intro");
        }

        if(count>=80)
        {
            ChangeAction(0, true);
        }

        count++;
        rageAttacked = false;

        if (Health.HP< RageThreshold&&!rage)
        {
            StartRage(1.5f, true);
            rage = true;
        }
    }
    /// <summary>
    /// Waits until the player has stood within MinDistance, roughly on the forward axis, for four
    /// more steps, then lets ChangeAction pick an attack. Example: count is 1 after the first step,
    /// then 2, 3, 4 and 5 on four qualifying steps, and 5 ends the action. dot and Dist are
    /// refreshed only below, so each check uses the previous step's values.
    /// </summary>
    void Action00_Move()
    {
        if(count==0)
        {
            Anim.SetTrigger("BackToNormal");
            count++;
        }

        if(Dist<MinDistance)
        {
            if(dot>-0.4f&&dot<0.4f)
            {
                count++;
            }
        }

        if (count >= 5)
        {
            ChangeAction(0, false);
        }

        Target = PlayerBhysics.GetPlayerTranform().position;

        Vector3 DirToTarget = (Target - transform.position).normalized;
        dot = Vector3.Dot(transform.right, DirToTarget);
        Dist = Vector3.Distance(Target, transform.position);

        // Turn blend, for example dot 0.2 gives -3.
        Anim.SetFloat("TurnValue", dot*-15);
        MoveDir();
    }

    /// <summary>
    /// ChangeAction leaves count at 0 and only count 1 fires the trigger, so DoAttack01 plays on
    /// the second step. The action lasts past 80 steps with rage and 120 without.
    /// </summary>
    void Action01_KickClose()
    {
        if(count==1)
        {
            count++;
            Anim.SetTrigger("DoAttack01");
        }

        if(perfectParryied)
        {
            Anim.SetTrigger("Parry");
            // ChangeAction resets count to 0 and the count++ below still runs, so GetDown begins
            // with count 1.
            ChangeAction(99, true);
        }

        count++;

        if(rage&&count>80)
        {
            ChangeAction(0, true);
        }

        if(count>120)
        {
            ChangeAction(0, true);
        }
    }
    /// <summary>
    /// Same start as action 1. Ends past 130 steps with rage, 300 without.
    /// </summary>
    void Action02_KickAway()
    {
        if (count == 1)
        {
            count++;
            Anim.SetTrigger("DoAttack02");
        }
        if (perfectParryied)
        {
            Anim.SetTrigger("Parry");
            ChangeAction(99, true);
        }

        count++;

        if(rage&&count>130)
        {
            ChangeAction(0, true);
        }

        if (count > 300)
        {
            if(!rage)
            {
                ChangeAction(0, true);
            }

            else
            {
                ChangeAction(1, true);
            }
        }
    }
    /// <summary>
    /// Clears the parry flag every step, so this attack is never turned into GetDown. With rage it
    /// repeats DoAttack03 at step 90 and ends at 180; without rage it ends past 200.
    /// </summary>
    void Action03_JumpStill()
    {
        if (count == 1)
        {
            count++;
            Anim.SetTrigger("DoAttack03");
        }

        perfectParryied = false;

        count++;
        rageAttacked = false;
        if (rage&&count==90)
        {
            Anim.SetTrigger("DoAttack03");
        }
        if (rage&&count>=180)
        {
            ChangeAction(0, true);
        }
        if (!rage && count > 200)
        {
            if (!rage)
            {
                ChangeAction(0, true);
            }

            else
            {
                ChangeAction(6, true);
            }
        }
    }
    /// <summary>
    /// Ends past 120 steps with rage and 200 without. A parry cuts to GetDown as in action 1.
    /// </summary>
    void Action04_FloppySlash()
    {
        if (count == 1)
        {
            count++;
            Anim.SetTrigger("DoAttack04");
        }
        if (perfectParryied)
        {
            Anim.SetTrigger("Parry");
            ChangeAction(99, true);
        }

        count++;

        rageAttacked = false;
        if (rage && count > 120)
        {
            ChangeAction(0, true);
        }

        if (count > 200)
        {
            ChangeAction(0, true);
        }
    }
    /// <summary>
    /// Checks count 0, so the trigger fires on the first step. After 140 steps ChangeAction picks
    /// the next action without rage; with rage it chains into JumpStill.
    /// </summary>
    void Action05_MultiPound()
    {
        if (count == 0)
        {
            count++;
            Anim.SetTrigger("DoAttack05");
        }
        if (perfectParryied)
        {
            Anim.SetTrigger("Parry");
            ChangeAction(99, true);
        }

        count++;

        rageAttacked = false;

        if (count > 140)
        {
            if (!rage)
            {
                ChangeAction(0, false);
            }

            else
            {
                ChangeAction(3, true);
            }
        }
    }
    /// <summary>
    /// Triggers on the first step, clears any parry every step and returns to Move past 120 steps.
    /// </summary>
    void Action06_JumpBack()
    {
        if (count == 0)
        {
            count++;
            Anim.SetTrigger("JumpBack");
        }

        perfectParryied = false;

        count++;

        if(count>120)
        {
            ChangeAction(0, true);
        }
    }
    /// <summary>
    /// FixedUpdate sets count to 0 on entry. The Die trigger is set every step and time is slowed
    /// at step 30. dieCount rises only while count is under 400, and an explosion spawns whenever
    /// it passes 5. That gives one explosion every sixth step until step 399, and none after.
    /// </summary>
    void Action20_Die()
    {
        if(count==30)
        {
            TimeControl.SlowDown(2, 0.01f);
        }
        Anim.SetTrigger("Die");
        count++;

        if(count<400)
        {
            dieCount++;
        }

        if(dieCount>5)
        {
            CreateDeathExplo();
            dieCount = 0;
        }
    }

    /// <summary>
    /// After 120 steps ChangeAction picks the next action from the list or at random.
    /// </summary>
    void Action99_GetDown()
    {
        count++;

        if (count > 120)
        {
            ChangeAction(0, false);
        }
        rageAttacked = false;
    }
    /// <summary>
    /// MoveZ is a 0 to 1 throttle sent as Movespeed 0 to 10. It grows by 0.05 per step only while
    /// the player is beyond both MinDistance and 30 and dot is within ±0.35, so full speed takes 20
    /// steps. Otherwise it drops by 0.1 and reaches 0 in 10 steps. Between MinDistance and 30 while
    /// facing, it keeps its value.
    /// </summary>
    void MoveDir()
    {
        if(Dist>MinDistance)
        {
            if (dot > -0.35f && dot < 0.35f)
            {
                if (Dist > 30) { MoveZ += 0.05f; }
                MoveZ = Mathf.Clamp(MoveZ, 0, 1);
            }
            else
            {
                MoveZ -= 0.1f;
                MoveZ = Mathf.Clamp(MoveZ, 0, 1);
            }
        }
        else
        {
            MoveZ -= 0.1f;
            MoveZ = Mathf.Clamp(MoveZ, 0, 1);
        }

        Anim.SetFloat("Movespeed", MoveZ * 10);
    }
    /// <summary>
    /// Sets _GlowColorAmm on every material of every mesh. It then starts each rage particle system
    /// and any AudioSource on it, or stops them when playParticle is false. Both paths slow time
    /// and set the camera shake to 0.3.
    /// </summary>
    void StartRage(float glowIntensity, bool playParticle)
    {
        for (int i = 0; i < Meshes.Length; i++)
        {
            for (int q = 0; q < Meshes[i].materials.Length; q++)
            {
                Meshes[i].materials[q].SetFloat("_GlowColorAmm", glowIntensity);
            }
        }

        if (playParticle)
        {
            for (int i = 0; i < RageParticles.Length; i++)
            {
                RageParticles[i].Play();

                if(RageParticles[i].GetComponent<AudioSource>())
                {
                    RageParticles[i].GetComponent<AudioSource>().Play();
                }
            }
        }
        else
        {
            for (int i = 0; i < RageParticles.Length; i++)
            {
                RageParticles[i].Stop();
            }
        }

        TimeControl.SlowDown(1, 0.01f);
        HedgeCamera.Shakeforce = 0.3f;
    }
    /// <summary>
    /// Offsets each axis by a random value within ±Range around DieExploPosition. The camera shake
    /// adds up with each explosion.
    /// </summary>
    void CreateDeathExplo()
    {
        Vector3 ExploPos = DieExploPosition.position;
        ExploPos += new Vector3(Random.Range(-Range, Range), Random.Range(-Range, Range), Random.Range(-Range, Range));
        Instantiate<GameObject>(Explosion, ExploPos, Quaternion.identity);
        HedgeCamera.Shakeforce += 0.05f;
    }
    /// <summary>
    /// The action argument is used only when specificSet is true; otherwise the action comes from
    /// ActionRange at random or from ActionList in order, wrapping to the start. The float from
    /// Random.Range is rounded, so the two end values get half the odds of inner ones: range (1,5)
    /// gives 1 and 5 each 1/8 and 2 to 4 each 1/4. UseList needs a non-empty ActionList, since
    /// index 0 is read after wrapping.
    /// </summary>
    void ChangeAction(float action, bool specificSet)
    {
        count = 0;
        Action = Mathf.RoundToInt(action);

        perfectParryied = false;
        Anim.SetFloat("TurnValue", 0);
        Anim.SetFloat("Movespeed", 0);

        if (specificSet)
        {
            Action = Mathf.RoundToInt(action);
        }
        else if(!UseList)
        {
            Action = Mathf.RoundToInt(Random.Range(ActionRange.x, ActionRange.y));
        }

        else
        {
            if(ActionIndex>=ActionList.Length)
            {
                ActionIndex = 0;
            }

            Action = ActionList[ActionIndex];

            ActionIndex++;
        }
    }
    /// <summary>
    /// Only hits with ID 1 count. Besides damage, a hit sets the shake layer to full, gives the
    /// player energy and nudges the camera shake. A parry-break hit raises the flag that the attack
    /// actions turn into GetDown on the next step.
    /// </summary>
    void ApplyHitRyno(HitBoxInfo h)
    {
        if (h.ID == 1)
        {
            if (GetComponent<FlatColorShine>())
            {
                GetComponent<FlatColorShine>().Shine(true);
            }
            shakelayer = 1;
            if (h.isParryBreak)
            {
                perfectParryied = true;
            }
            HedgeCamera.Shakeforce += 0.05f;
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }
    }
    /// <summary>
    /// Deals 110000 damage on every physics step the enemy stays in a Pit trigger.
    /// </summary>
    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Pit")
        {
            Health.HP -= 110000;
        }
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox"&&OnCollisionCounter<=0)
        {
            // Searches the parent, then the grandparent, then the great-grandparent for a
            // HitBoxInfo; GetComponentInChildren includes the object itself. The first level that
            // has one supplies the hit, and only one hit is applied.
            if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
            {
                ApplyHitRyno(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter = 1;
            }
            else
            {
                //Secound tier
                if(col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter = 1;
                }
                //third tier
                else if(col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHitRyno(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter = 1;
                }
            }
        }
    }
}
