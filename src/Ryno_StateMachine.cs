using UnityEngine;

/// <summary>
/// Melee enemy that waits near the player, fires a random attack, and can be stunned by parry hits.
/// </summary>
public class Ryno_StateMachine : MonoBehaviour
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
    private float random01;
    private float GroundSpeed;
    private int AttackType;
    private int r;
    public Vector2 EndActionRange;
    private float shake;

    public float ShakeAnimationReduction;
    //Attack incoming
    private HitBoxInfo hit;
    private float OnCollisionCounter;

    public float DestroyDistance;
    //Player distance to actor
    private float Dist;

    public AudioSource StunAudio;

    void Awake()
    {
        Cam = GameObject.FindWithTag("MainCamera").GetComponent<HedgeCamera>();
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        PlayerPhysics = Player.GetComponent<PlayerBhysics>();

        Physics = GetComponent<EnemyBhysics>();
        Health = GetComponent<EnemyHealth>();
        InitialPosition = transform.position;
        Target = InitialPosition;

        // Rolled once in Awake from EndActionRange; x and y are the min and max.
        random01 = Random.Range(EndActionRange.x, EndActionRange.y);
    }

    void FixedUpdate()
    {
        Anim.SetBool("Grounded", Physics.Grounded);
        Anim.SetFloat("GroundSpeed", Physics.SpeedMagnitude);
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
                Action_01_AttackingNormal();
                break;
            // Unknown actions fall back to seeking.
            default:
                Action = 0;
                break;
        }
        // Cleared every physics step, so at most one hit is accepted per step.
        OnCollisionCounter = 0;
    }

    private void Update()
    {
        // Layer 3 weight shows the hit shake, set to 1 on hit and fading by
        // ShakeAnimationReduction per second.
        Anim.SetLayerWeight(3, shake);
        shake -= ShakeAnimationReduction * Time.deltaTime;

        Dist = Vector3.Distance(Player.transform.position, transform.position);
        if (Dist > DestroyDistance) { Destroy(gameObject); }
    }

    #region GourdFunctions

    /// <summary> Just ends when 1 is send by the animator variable Action</summary>
    private void Action_n02_HurtFly()
    {
        if(Anim.GetInteger("Action") == 1)
        {
            Anim.SetInteger("Action", 0);
            ChangeAction(0);
        }
    }

    /// <summary> Ends And return to action 0 after certain ammount of frames</summary>
    private void Action_n01_Hurt()
    {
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
        Vector3 PlayerDir = (Target - transform.position).normalized;
        // Dot with right is about 0 when the player is straight ahead or behind; the sign tells
        // left from right.
        float PlayerDirDot = Vector3.Dot(PlayerDir, transform.right);
        float PlayerDist = Vector3.Distance(Player.transform.position, transform.position);

        Anim.SetFloat("LookDir", PlayerDirDot);



        float MoveZ = Anim.GetFloat("MoveZ");

       if (PlayerDist > MinDistance)
       {
            // Only advances the walk blend when the player is within about 11.5 degrees of the
            // forward axis and farther than 30 units.
            if (PlayerDirDot > -0.2f && PlayerDirDot < 0.2f)
            {
                if(PlayerDist > 30) { MoveZ += 0.05f; }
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

        Anim.SetFloat("MoveZ", MoveZ);

        //If close enough, wait and then pick a random attack
        if (PlayerDist < MinDistance)
        {
            count++;
            // Waits 120 steps inside MinDistance before choosing an attack.
            if(count >= 120)
            {
                // The integer overload excludes 4, so the default case does not run.
                switch (Random.Range(0, 4))
                {
                    case 0:
                        Anim.SetTrigger("DoAttack01");
                        break;
                    case 1:
                        Anim.SetTrigger("DoAttack02");
                        break;
                    case 2:
                        Anim.SetTrigger("DoAttack03");
                        break;
                    case 3:
                        Anim.SetTrigger("DoAttack04");
                        break;
                    default:
                        Anim.SetTrigger("DoAttack03");
                        break;

                }
                ChangeAction(1);
            }
        }
    }

    /// <summary> Waits until the attack animation is back in the move state</summary>
    private void Action_01_AttackingNormal()
    {
        // Layer index 1 is polled for a state named "Base.Move".
        if(Anim.GetCurrentAnimatorStateInfo(1).IsName("Base.Move"))
        {
            Debug.Log("R");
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
        Quaternion Rot = Quaternion.LookRotation(Dir, transform.up);
        Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, Rot, Time.deltaTime * speed);
    }
    #endregion

    #region FuctionBasics

    /// <summary> This allow the mcamera to know the boss and also implments reset so dont act glitchy</summary>
    public void ChangeAction(int action)
    {
        count = 0;
        count2 = 0;
        
        Action = action;
    }

    /// <summary> In beatween send 0,0 in every speed</summary>
    private void NullSpeed(bool x, bool y, bool z)
    {
        Vector3 Vel = Physics.Rigid.velocity;
        if (x == true) { Vel.x = 0; }
        if (z == true) { Vel.z = 0; }
        // The y component is set to 1, not 0.
        if (y == true) { Vel.y = 1; }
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

    public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
    {

    }

    /// <summary> Override for special attacks </summary>
    public void ForcedKnock(Vector3 dir)
    {
        Anim.SetTrigger("Damage");
        Anim.SetInteger("Action", -2);
    }
    #endregion

    //EnemyApplyHit----------------------------------------------
    private void ApplyHit(HitBoxInfo h)
    {

        if(h.ID == 1)
        {
            // Restarts the shake layer at full weight.
            shake = 1;
            PlayerHealthAndStats.Energy += PlayerHealthAndStats.EnergyOnHit;

            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);

            if(h.isParryBreak)
            {
                // A parry during any of the three dash states adds HitWhileDash on top of the stun
                // trigger.
                if(Anim.GetCurrentAnimatorStateInfo(1).IsName("Base.Dash"))
                {
                    StunAudio.Play();
                    Anim.SetTrigger("Parryed");
                    Anim.SetTrigger("HitWhileDash");
                }
                else if(Anim.GetCurrentAnimatorStateInfo(1).IsName("Base.Dash 1"))
                {
                    StunAudio.Play();
                    Anim.SetTrigger("Parryed");
                    Anim.SetTrigger("HitWhileDash");
                }
                else if (Anim.GetCurrentAnimatorStateInfo(1).IsName("Base.Dash 0"))
                {
                    StunAudio.Play();
                    Anim.SetTrigger("Parryed");
                    Anim.SetTrigger("HitWhileDash");
                }
                else
                {
                    StunAudio.Play();
                    Anim.SetTrigger("Parryed");
                }
            }


            if (h.ForcedKnockback)
            {
                ManageKnockBack(1, h.Direction * KockBackDistance, h.KnockBackPower);
                TimeControl.HitLag(0.03f);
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
            Health.HP -= (110000);
        }
        
        
    }
    public void OnTriggerEnter(Collider col)
    {
        //If Player hurt me-----------------------------------------------
        if (col.tag == "HitBox" && OnCollisionCounter == 0)
        {
            // Tries the parent, grandparent and great-grandparent in turn, skipping missing ones.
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
        
    }
}
