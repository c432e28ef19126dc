/*
 * Drives an enemy as an integer state machine: FixedUpdate dispatches on Action to one method per
 * state, each state counts physics ticks in count, and each state leaves through ChangeAction,
 * which zeroes the counters before switching. In seek (0) the enemy closes on the player and, once
 * near, builds count up to a random threshold drawn from EndActionRange, then picks attack 1 or 2.
 * Hits arrive through OnTriggerEnter and ApplyHit. While ShieldUp, damage goes to ShieldHealth and
 * forces block (4), and repeated blocks escalate to counter (5); without the shield, HP drops and
 * ManageKnockBack picks a hurt state (-1 or -2). Update runs per frame to fade the shake layer,
 * despawn far from the player, drain ShieldHits and tint or break the shield.
 */
using UnityEngine;

public class Trilder_StateMachine : MonoBehaviour {
    //########################################
    //Attributes
    //Components
    private EnemyBhysics Physics;
    private EnemyHealth Health;
    public Animator Anim;
    private HedgeCamera Cam;
    private PlayerBhysics PlayerPhysics;
    private Transform Player;
    
    //Position reset
    private Vector3 InitialPosition;

    /// <summary>
    /// count is the tick counter every state method reads; only ChangeAction resets it (and count2)
    /// to zero.
    /// </summary>
    private float count, count2;
    
    /// <summary>
    /// FixedUpdate handles -2 hurt-fly, -1 hurt, 0 seek, 1 and 2 attacks, 3 (redirected to 1), 4
    /// block and 5 counter; any other value idles.
    /// </summary>
    public int Action { get; set; }
    /// <summary>
    /// random01 is the count that seek must exceed before it attacks; it is redrawn after each
    /// attack choice.
    /// </summary>
    private float random01, GroundSpeed;
    private int AttackType, r;

    /// <summary>
    /// x and y are the minimum and maximum given to Random.Range for random01.
    /// </summary>
    public Vector2 EndActionRange;
    public Vector3 Target { get; set; }
    /// <summary>
    /// shake is the weight of animator layer 2; Update lowers it by ShakeAnimationReduction per
    /// second of frame time.
    /// </summary>
    private float shake;
    public float ShakeAnimationReduction;
    
    private HitBoxInfo hit;
    /// <summary>
    /// Set to 1 once a hit is applied and cleared at the end of each FixedUpdate, so at most one
    /// HitBox hit lands per physics step.
    /// </summary>
    private float OnCollisionCounter;

    [Header("Action 00")]
    public float MinDistance = 10f;
    public float MaxDistance = 100f;
    public float AttackTime = 60f;
    public float NumbOfAttacks = 3f;

    public float LookRot00 = 2f;
    public float Drag = 1.1f;
    [Header("Additions")]
    public bool DivideAttackByAmmountOfEnemies;

    [Header("Action 01")]

    public float DistanceItelfAmm = 20f;
    public float DistanceItselfDuration = 200f;
    public float LookRot01 = 2f;
    /// <summary>
    /// Update destroys the enemy once the player is farther than this.
    /// </summary>
    public float DestroyDistance;
    private float Dist;

    [Header("Damaged")]
    public float KockBackDistance = 3;

    [Header("Shield")]
    public GameObject Shield;
    public float ShieldFacingAmmount = 0.5f;
    public float ShieldHealth = 250;
    /// <summary>
    /// Once ShieldHits exceeds this during a block, the block turns into a counter.
    /// </summary>
    public float ShieldResistance = 10;
    public bool ShieldUp { get; set; }
    public MeshRenderer ShieldMesh;
    public Gradient ShieldHealthGradient;
    public ParticleSystem ShieldDestroyParticle;
    /// <summary>
    /// The starting ShieldHealth, captured in Awake, used as the denominator for the shield tint.
    /// </summary>
    private float ShieldMax;
    public GameObject HitFX;
    public GameObject ParryFx;
    /// <summary>
    /// Raised by one when a block or a counter starts, drained by 0.3 per frame outside block, and
    /// clamped to 0..ShieldResistance+1.
    /// </summary>
    private float ShieldHits;
    public AudioSource EnemyCry;
    public float AmmountOfEnemiesEffect = 1;
    //########################################
    void Awake ()
    {
        Player = PlayerBhysics.GetPlayerTranform();
        Cam = HedgeCamera.GetHedgeCamera();
        ShieldMax = ShieldHealth; 
        PlayerPhysics = Player.GetComponent<PlayerBhysics>();
        Physics = GetComponent<EnemyBhysics>();
        Health = GetComponent<EnemyHealth>();
        InitialPosition = transform.position;
        Target = InitialPosition;
        // The first attack threshold is drawn here, so the first wait in seek is already random.
        random01 = Random.Range(EndActionRange.x, EndActionRange.y);
        ShieldUp = true;
    }


    private void FixedUpdate()
    {
        // Animator parameters are refreshed on every physics tick before the state runs.
        Anim.SetBool("Grounded", Physics.Grounded);
        Anim.SetFloat("GroundSpeed", Physics.SpeedMagnitude);
        switch (Action)
        {
            case -2:
                Action_n02_HurtFly();
                break;
            case -1:
                Action_n01_Hurt();
                break;
            case 0:
                Action_00_SeekAndAttack();
                break;
            case 1:
                Action_01_AttackingNormal();
                break;
            case 2:
                Action_02_AttackingNormal();
                break;
            // Sets Action directly instead of through ChangeAction, so the counters are not reset
            // at this point.
            case 3:
                Action = 1;
                break;
            case 4:
                Action_04_Block();
                break;
            case 5:
                Action_05_Counter ();
                break;
            default:
                //Idle
                break;

        }
        // Cleared after the state step so that the next physics step can accept one new hit.
        OnCollisionCounter = 0;
    }//Fixed U


    void Update()
    {
        Anim.SetLayerWeight(2, shake);
        shake -= ShakeAnimationReduction * Time.deltaTime;

        // This field is only used for despawning; seek computes its own local distance.
        Dist = Vector3.Distance(Player.transform.position, transform.position);
        //Despawn

        if(Dist > DestroyDistance)
        {
            Destroy(gameObject);
        }

        // Outside block ShieldHits loses 0.3 per frame; with ShieldResistance 10 the cap is 11,
        // which drains to 0 in about 37 frames.
        if (Action != 4)
        {
            ShieldHits -= 0.3f;
            ShieldHits = Mathf.Clamp(ShieldHits, 0, ShieldResistance + 1);
        }
        if (ShieldUp == true)
        {
            Shield.SetActive(true);
        }
        else
        {
            Shield.SetActive(false);
        }

        // At 125 of 250 health the tint samples the gradient at 0.5. Below 1, the shield breaks,
        // and the ShieldUp check makes DestroyShield run once.
        if (ShieldHealth >= 1)
        {
            Color Healthbar = ShieldHealthGradient.Evaluate(ShieldHealth / ShieldMax);
            ShieldMesh.materials[0].SetColor("_TintColor", Healthbar);
        }
        else
        {
            if (ShieldUp == true) { DestroyShield(); }
        }
    }//Update

    //##################################################################################
    //##################################################################################
    void Action_n02_HurtFly()
    {
        // The hurt-fly state ends when the animator writes Action back to 1, or StateCheck on the
        // get-up state calls ChangeAction(0), not on a timer.
        if (Anim.GetInteger("Action") == 1)
        {
            //Reset animation action
            Anim.SetInteger("Action",0);
            ChangeAction(0);
        }
    }//Action_n02

    void Action_n01_Hurt()
    {
        count++;
        // count reaches 16 on the sixteenth tick, so the hurt state lasts 16 physics steps before
        // returning to seek.
        if (count > 15)
        {
            ChangeAction(0);
        }
    }//Action_n01

    void Action_00_SeekAndAttack()
    {


        // Target is set to the player so that LookPlayer turns toward them.
        Target = Player.transform.position;
        float Dist = Vector3.Distance(Player.transform.position, transform.position);

        // LookPlayer may run up to three times in one tick at different speeds, and each call
        // closes more of the remaining angle.
        LookPlayer(10);

        // Thrust is MoveAccell per tick along the root transform's forward axis.
        if (Dist < MaxDistance && Dist > MinDistance)
        {

            LookPlayer(8);
            Physics.AddVelocity(transform.forward * Physics.MoveAccell);

        }


        // The count band overlaps the approach band: between MinDistance and MinDistance + 1 the
        // enemy both accelerates and counts toward an attack.
        if(Dist < MinDistance + 1)   
        {
                LookPlayer(LookRot00);
                if (DivideAttackByAmmountOfEnemies && HedgeCamera.EnemiesAround > 0)
                {
                    count += 1 / (HedgeCamera.EnemiesAround * AmmountOfEnemiesEffect);
                }
                else
                {
                    count++;
                }
        }

            // Checked on every seek tick, but count grows only while the enemy is in range.
            if (count > random01)
            {
            //Change Random number for evade
            random01 = Random.Range(EndActionRange.x, EndActionRange.y);

            // The integer Random.Range excludes its maximum, so AttackType is 1 or 2.
            AttackType = Random.Range(1, 3);

            ChangeAction(AttackType);
        }

    }//Action_00_SeekAndAttack

    void Action_01_AttackingNormal()
    {
        count++;

        // count is 0 after ChangeAction, so this branch fires on the first tick only; the attack
        // ends after 151 ticks.
        if (count == 1)
        {
            Anim.SetTrigger("DoAttack01");
        }

        if (count > 150)
        {
            Anim.SetTrigger("BackToMoving");
            ChangeAction(0);
        }
    }//Action_01

    void Action_02_AttackingNormal()
    {
        count++;

        if (count == 1)
        {
            Anim.SetTrigger("DoAttack02");
        }

        // The second attack lunges forward by adding velocity 10 on tick 70.
        if (count == 70)
        {
            Physics.AddVelocity(transform.forward * 10);
        }

        if (count > 150)
        {
            Anim.SetTrigger("BackToMoving");
            ChangeAction(0);
        }
    }//Action_02
    //Action_04 - block
    void Action_04_Block()
    {
        // ApplyHit calls ChangeAction(4) on every shielded hit, which resets count, so each new
        // hit restarts BLOCK and adds one to ShieldHits. With no further hits, the block returns
        // to seek after 61 ticks.
        count++;
        LookPlayer(80);

        if (count == 1)
        {
            ShieldHits++;
            Anim.SetTrigger("BLOCK");
        }


        if(ShieldHits > ShieldResistance)
        {
            ChangeAction(5);
        }

        if (count > 60)
        {
            Anim.SetTrigger("BackToMoving");
            ChangeAction(0);
        }
    }
    //Action_05 - Counter
    void Action_05_Counter ()
    {
        // The counter adds one more to ShieldHits, swaps BLOCK for COUNTER, slows time on tick 15,
        // and after 101 ticks goes to attack 1 instead of seek.
        count++;
        LookPlayer(200);
        if (count == 1)
        {
            ShieldHits++;
            Anim.ResetTrigger("BLOCK");
            Anim.SetTrigger("COUNTER");
        }
        if (count == 15)
        {
            TimeControl.SlowDown(0.5f, 0.05f);
        }

        if (count > 100)
        {
            Anim.SetTrigger("BackToMoving");
            ChangeAction(1);
        }
    }
    //##################################################################3
    //Functions


    //Look At Player
    //####################################################################33
    public void LookPlayer(float speed)
    {
        //Look Target with up
        Vector3 relativePos = Target - transform.position;
        // Zeroing y keeps the turn horizontal. speed × deltaTime is the Lerp fraction: 10 at 0.02
        // s closes 20% per call, and 80 gives 1.6, which Lerp clamps to 1, an instant snap.
        relativePos.y = 0;

        Quaternion rotation = Quaternion.LookRotation(relativePos, transform.up);
        // The Anim transform turns, not the root, so transform.forward used for movement does not
        // follow this rotation.
        Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, rotation, Time.deltaTime * speed);
    }//Look player end
    /// <summary>
    /// The state methods rely on count starting at 0 so that their count == 1 branches fire on the
    /// first tick.
    /// </summary>
    public void ChangeAction (int action)
    {
        count = 0;
        count2 = 0;
        Action = action;
    }//Change Action



    void NullSpeed(bool x, bool y, bool z)
    {

        // Clears the chosen horizontal axes; a true y sets vertical velocity to 1.
        Vector3 newVelocity = Physics.Rigid.velocity;

        if (x)
        {
            newVelocity.x = 0;
        }
        if (z)
        {
            newVelocity.z = 0;
        }
        if (y)
        {
            newVelocity.y = 1;
        }


        Physics.Rigid.velocity = newVelocity;


    }//NullSpeed 
    void SetSpeed(float x, float y, float z)
    {
        Vector3 newVelocity = new Vector3(x, y, z);
        Physics.Rigid.velocity = newVelocity;
    }//SetSpeed

    void SetSpeedRelative(float x, float y, float z, Vector3 dir)
    {
        Vector3 newVelocity = new Vector3(x, y, z);
        // The velocity is the product of dir and (x, y, z) taken per component: dir (2, 0, 1) with
        // (3, 5, 4) gives (6, 0, 4).
        Physics.Rigid.velocity = Vector3.Scale(dir, newVelocity);


    }//Set Speed Relative
     //Manage Shield
    void DestroyShield()
    {
        
        // After this, Update hides the Shield object and stops calling this method, since it only
        // calls it while ShieldUp.
        ShieldUp = false;
        ShieldDestroyParticle.Play();
        ShieldDestroyParticle.GetComponent<AudioSource>().Play();
        HedgeCamera.Shakeforce = 0.1f;
        TimeControl.HitLag(0.03f);
    }//Destroy Shield

    //Knock back
    public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
    {

        // Velocity is cleared first, with vertical velocity left at 1. While Armor is above 0, the
        // hit only reduces Armor by ArmourDamage and the state is unchanged.
        NullSpeed(true, true, true);
        if (Health.Armor <= 0)
        {
            if(EnemyCry)
            {
                EnemyCry.Play();
                EnemyCry.pitch = PlayerHealthAndStats.Pitch * 0.9f;
            }

            //Knock 0 = Normal knockback
            if (Knock == 0)
            {
                Anim.SetTrigger("Damage");
                ChangeAction(-1);
                // Knock 0 only launches the enemy when it is airborne, using dir with y replaced
                // by 10.
                if (!Physics.Grounded)
                {
                    dir.y = 10f;
                    Physics.AddVelocity(dir);
                }
            }//Knock 0 end

            //Knock 1 - Knock Up, kinda slow, but big..
            if (Knock == 1)
            {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);
                // Knock 1 ignores the given dir and launches back along -forward at 75 and up at
                // 85.
                dir = transform.forward * -75;
                dir.y = 85;
                Physics.AddVelocity(dir);

            }//Knock 1 end
            //Knock 2 - knock up - uhm, it is just higher
            if (Knock == 2)
            {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);
                // Knock 2 keeps the horizontal part of dir and sets the vertical part to 110.
                dir.y = 110f;
                Physics.AddVelocity(dir);

            }
        }
        else
        {
            Health.Armor -= ArmourDamage;
        }

    }//ManageKnockBack


    //FORCE KNock-UP
    public void ForcedKnock(Vector3 dir)
    {
        // Skips the armor check, so the enemy always enters hurt-fly with an upward 35.
        Anim.SetTrigger("Damage");
        Anim.SetInteger("Action", -2);
        ChangeAction(-2);
        dir.y = 35f;
        Physics.AddVelocity(dir);

    }

    void ApplyHit(HitBoxInfo h)
    {
        // Only hits with ID 1 have any effect; all others are ignored.
        if (h.ID == 1)
        {
            if (ShieldUp == false)
            {
                

                if (GetComponent<FlatColorShine>() != null)
                {
                    GetComponent<FlatColorShine>().Shine(true);
                }

                GameObject HitP = Instantiate(HitFX, transform.position, transform.rotation, transform.transform);
                PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);


                // HP drops by the amount that AttackEvents.GetDamageToDeal returns for this hit's
                // Damage and ID.
                Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
                if (h.ForcedKnockback == true)
                {
                    // Zeroing Armor sends ManageKnockBack into its reaction path, with Knock 2.
                    Health.Armor = 0;
                    ManageKnockBack(2, h.Direction * KockBackDistance, h.KnockBackPower);
                    TimeControl.HitLag(0.03f);
                }
                else { ManageKnockBack(h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower); }
            }
            else
            {
                // While the shield is up, HP is untouched; Update breaks the shield once
                // ShieldHealth falls below 1.
                ShieldHealth -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);

                // A hit during a counter does not cancel it.
                if (Action != 5)
                {
                    ChangeAction(4);
                }

                GameObject Fx = Instantiate(ParryFx, ShieldMesh.transform.GetChild(0).position, transform.rotation, transform.transform);

                // A parry-break hit breaks the shield at once, whatever health it has left.
                if (h.isParryBreak == true)
                {
                    DestroyShield();

                    if (Health.IgnoreScore == false)
                    {
                        ScoreManager.AddStageScore(1000, "Shield Broken!!!");
                    }

                }


            }

        }
    }//Attacked


    public void OnTriggerStay(Collider col)
    {
        //Instant Kill
        if (col.tag == "Pit")
        {
            // Removes 110000 HP on every physics step spent inside a Pit.
            Health.HP -= 110000;
        }


    }//On Trigger stay

    public void OnTriggerEnter(Collider col)
    {



        //Damage
        if (col.tag == "HitBox")
        {
            if (OnCollisionCounter == 0)
            {
                // Looks for HitBoxInfo under the collider's parent, then its grandparent, then its
                // great-grandparent; the first match is used.
                if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHit(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHit(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
                else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
                {
                    ApplyHit(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
                    OnCollisionCounter++;
                }
            }
        }//Damage
    }//On trigger enter
}//End the code here
