using UnityEngine;

/// <summary>
/// Melee enemy: approaches, attacks NumbOfAttacks times, backs off for DistanceItselfDuration
/// steps, and enters hurt states -1 and -2 on knockback.
/// </summary>
public class RW_StateMachine : MonoBehaviour
{
    /// <summary> Exposed physics for enemies</summary>
    private EnemyBhysics Physics;
    /// <summary> Exposed Health for enemies used for knockbacks also</summary>
    private EnemyHealth Health;
    /// <summary> Exposed animator for states like ANimAction=0 anim transition debug only</summary>
    public Animator Anim;
    //Player Components
    /// <summary> Exposed boss Camera component</summary>
    private HedgeCamera Cam;
    /// <summary> Exposed Player Physics like velocity</summary>
    private PlayerBhysics PlayerPhysics;

    /// <summary> Action of this specific boss</summary>
    public int Action { get; set; }

    //Initial position info to go back to if loop is ends
    private Transform Player;
    private Vector3 InitialPosition;
    //The overall Target of the BOSS could be a sprintpad althought that option is not used anymore
    public Vector3 Target { get; set; }

    [Header("Action 00")]
    //Distance variable betwenn player and boss to react to different cases
    public float MinDistance = 10;
    public float MaxDistance = 100;
    //Time between attack frame and attack frame
    public float AttackTime = 60;
    public float NumbOfAttacks = 3;
    //Boss Rotation velocity
    public float LookRot00 = 2;
    public float Drag = 1.1f;

    [Header("Action 01")]
    //Distance to set player to the point that wont let boss attack him
    public float DistanceItelfAmm = 20;
    //How long should the boss action last
    public float DistanceItselfDuration = 200;
    //Boss Rotation velocity
    public float LookRot01 = 2;

    [Header("Damaged")]
    

    public float KockBackDistance = 3;

    private float count;
    private float count2;
    private float GroundSpeed;
    private int r;
    //Attack incoming
    private HitBoxInfo hit;

    void Awake()
    {
        Cam = GameObject.FindWithTag("MainCamera").GetComponent<HedgeCamera>();
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        PlayerPhysics = Player.GetComponent<PlayerBhysics>();

        Physics = GetComponent<EnemyBhysics>();
        Health = GetComponent<EnemyHealth>();
        InitialPosition = transform.position;
        Target = InitialPosition;
    }

    void FixedUpdate()
    {
        // Updated every step before the action switch, so hurt animations also see the grounded
        // state.
        Anim.SetBool("Grounded", Physics.Grounded);
        switch (Action)
        {
            case -2:
                //Gourd
                Action_n02_HurtFly();
                break;
            case -1:
                //Gourd
                Action_n01_Hurt();
                break;
            case 0:
                Action_00_SeekAndAttack();
                break;
            case 1:
                Action_01_GoAwayForWhile();
                break;
            case 2:

                break;
        }
    }

    #region GourdFunctions

    /// <summary> Just ends when 1 is send by the animator variable Action</summary>
    private void Action_n02_HurtFly()
    {
        // The animator writes Action = 1 to signal that the airborne hurt has ended; it is reset
        // to 0 here so it does not trigger again.
        if(Anim.GetInteger("Action") == 1)
        {
            Anim.SetInteger("Action", 0);
            ChangeAction(0);
        }
    }

    /// <summary> Ends And return to action 0 after certain ammount of frames</summary>
    private void Action_n01_Hurt()
    {
        // Ground hurt lasts 16 physics steps before seeking again.
        count++;
        if(count > 15)
        {
            ChangeAction(0);
        }
    }
    #endregion

    #region BossFunctions

    /// <summary> Boss that get close and start attacking, can't attack if far from player</summary>
    private void Action_00_SeekAndAttack()
    {
        Target = Player.transform.position;
        float PlayerDist = Vector3.Distance(Player.transform.position, transform.position);
        Anim.SetFloat("GroundSpeed", Physics.SpeedMagnitude);

        if(Physics.Grounded)
        {
            Physics.ApplyGroundDrag(Drag);
        }

        //If not too close, not too far, then get close, if close try to attack
        if (PlayerDist < MaxDistance && PlayerDist > MinDistance)
        {

            // Movement only happens before the first attack; once count2 > 0 it stays put until
            // the retreat.
            if(count2 == 0)
            {
                LookPlayer(LookRot00);
                // Moves along -forward because LookPlayer turns the back of the model toward the
                // target.
                Physics.AddVelocity(-transform.forward * Physics.MoveAccell);
            }
            
        }
        else if(PlayerDist < MinDistance-2)
        {
            count++;
            // The integer overload of Random.Range(0,1) always returns 0, so the wait is exactly
            // AttackTime.
            if(count >= AttackTime + Random.Range(0,1))
            {
                if (count2 == 0)
                {
                    Anim.SetTrigger("DoAttack01");
                }

                // Only the first two attacks have triggers; later counts just advance toward
                // NumbOfAttacks.
                if(count2 == 1)
                {
                    Anim.SetTrigger("DoAttack02");
                }

                
                // A negative reset adds 20 to 70 extra steps before the next attack; with
                // AttackTime 60 the gap is 80 to 129 steps.
                count = Random.Range(-20, -70);
                count2++;
            }
        }

        if(count2 >= NumbOfAttacks)
        {
            ChangeAction(1);
        }
    }

    /// <summary> Boss Go away of player for long time</summary>
    private void Action_01_GoAwayForWhile()
    {
        Target = Player.transform.position;
        float PlayerDist = Vector3.Distance(Player.transform.position, transform.position);

        // Moves along +forward, opposite to the approach, while facing the player, so it walks
        // backwards away.
        Physics.AddVelocity(transform.forward * Physics.MoveAccell);
        if (Physics.Grounded)
        {
            Physics.ApplyGroundDrag(Drag);
        }

        //Boss lookat the player
        LookPlayer(LookRot01);
        count++;

        //boss still faces the player but still go away from him until boss reach this distance
        if (PlayerDist > DistanceItelfAmm)
        {
            GroundSpeed -= 0.1f;
            NullSpeed(true, false, true);
        }

        //after all this time boss CD will be over and will try to attack again
        if (count > DistanceItselfDuration)
        {
            ChangeAction(0);
        }
    }

    #endregion

    #region Movement
    /// <summary> This func make the boss rotates to player but can rotate only in Y </summary>
    public void LookPlayer(float speed)
    {
        Vector3 Dir = Target - transform.position;
        Dir.y = 0;
        Quaternion Rot = Quaternion.LookRotation(-Dir, transform.up);
        // Time.deltaTime inside FixedUpdate gives the fixed step, so the turn rate is
        // frame-independent.
        Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, Rot, Time.deltaTime * speed);
    }
    #endregion

    #region FuctionBasics

    /// <summary> This allow the mcamera to know the boss and also implments reset so dont act glitchy</summary>
    public void ChangeAction(int action)
    {
        // Clears both counters so the next state starts its timing and attack count from zero.
        count = 0;
        count2 = 0;
        r = 0;
        
        Action = action;
    }

    /// <summary> In beatween send 0,0 in every speed</summary>
    private void NullSpeed(bool x, bool y, bool z)
    {
        Vector3 Vel = Physics.Rigid.velocity;
        if (x == true) { Vel.x = 0; }
        if (z == true) { Vel.z = 0; }
        if (y == true) { Vel.y = 0; }
        Physics.Rigid.velocity = Vel;
    }

    /// <summary> Just override all boss speed</summary>
    private void SetSpeed(float x, float y, float z)
    {
        Vector3 Speed = new Vector3(x, y, z);
        Physics.Rigid.velocity = Speed;
    }

    private void SetSpeedRelative(float x, float y, float z, Vector3 dir)
    {
        Vector3 Speed = new Vector3(x, y, z);
        Physics.Rigid.velocity = Vector3.Scale(dir, Speed);
    }

    /// <summary> Applly the knock back finally are was destroyed and another var that change the anim</summary>
    public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
    {
        // Knockback only applies once armor is gone; until then a hit only lowers armor.
        if (Health.Armor <= 0)
        {
            if (Knock == 0)
            {
                // Hit again while airborne: velocity is damped and both enemy and player are
                // launched up, keeping a juggle going.
                if (Action == -2)
                {
                    Physics.Rigid.velocity = Physics.Rigid.velocity / 1.1f;
                    PlayerPhysics.SetSpeedRelative(0, 10, 0, transform.up);
                    SetSpeedRelative(0, 20, 0, transform.up);
                    Anim.SetTrigger("DamageAir");
                }
                else
                {
                    Anim.SetTrigger("Damage");
                    Anim.SetInteger("Action", 0);
                    ChangeAction(-1);
                }
            }
            else if (Knock == 1)
            {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);
                // The knockback direction keeps its horizontal part, and the vertical part is
                // replaced with a fixed launch speed.
                dir.y = 35;
                Physics.AddVelocity(dir);
            }
            else if (Knock == 2)
            {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);
                // Knock 2 and 3 divide the horizontal push by 10 and launch mostly straight up;
                // knock 4 divides by 5 and launches lower.
                dir = dir/10;
                dir.y = 50;
                Physics.AddVelocity(dir);
            }
            else if (Knock == 3)
            {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);
                dir = dir / 10;
                dir.y = 50;
                Physics.AddVelocity(dir);
            }
            else if (Knock == 4)
            {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);
                dir = dir / 5;
                dir.y = 30;
                Physics.AddVelocity(dir);
            }
        }
        else
        {
            Health.Armor -= ArmourDamage;
        }
    }

    /// <summary> Override for special attacks </summary>
    public void ForcedKnock(Vector3 dir)
    {
        Anim.SetTrigger("Damage");
        Anim.SetInteger("Action", -2);
        ChangeAction(-2);
        dir.y = 35;
        Physics.AddVelocity(dir);
    }
    #endregion

    //EnemyApplyHit----------------------------------------------
    private void ApplyHit(HitBoxInfo h)
    {

        if(h.ID == 1)
        {
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            // Only hitboxes with ID 1 damage this enemy.
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);

            if (h.isParryBreak)
            {
                // A parry break strips armor before the knockback call, so this same hit already
                // knocks back.
                Health.Armor = 0;
            }

            //Knockbacks
            if(h.ForcedKnockback)
            {
                // A forced knockback always uses type 2 regardless of the hitbox's own knockback
                // type.
                ManageKnockBack(2, h.Direction * KockBackDistance, h.KnockBackPower);
                TimeControl.HitLag(0.03f);
                Debug.Log("RwForcedKnockBack");
            }
            else
            {
                ManageKnockBack(h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower);
            }
        }
    }

    public void OnTriggerStay(Collider col)
    {
        
        if(col.tag == "Pit")
        {
            // Applied every step while touching a pit, so the damage accumulates over time.
            Health.HP -= (100);
        }
        
        
    }
    public void OnTriggerEnter(Collider col)
    {
        //If Player hurt me-----------------------------------------------
        if (col.tag == "HitBox")
        {
            if (col.transform.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.GetComponent<HitBoxInfo>());
            }

            else if (col.transform.parent && col.transform.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.GetComponent<HitBoxInfo>());
            }

            else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.GetComponent<HitBoxInfo>());
            }

            else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.parent.GetComponent<HitBoxInfo>());
            }

            else if (col.transform.GetComponent<HitBoxInfo>() == null)
            {
                for (int i = 0; i < col.transform.childCount; i++)
                {
                    if (col.transform.GetChild(i).GetComponent<HitBoxInfo>())
                    {
                        ApplyHit(col.transform.GetChild(i).GetComponent<HitBoxInfo>());
                    }
                }
            }
        }
        
    }
}
