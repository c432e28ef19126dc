/*
 * Controls a boss through animation-event methods and hit triggers. Public methods such as
 * GoToPlayer, LookAtPlayer, LookAtPlayerSlow and MoveToMidPointTrigger only set countdown timers.
 * Update drains those timers every frame and moves or turns the boss while each one stays at or
 * above 0.01. In double mode, Update also drives a shake layer, the animator speed and the low-HP
 * animator parameters, which it keeps setting until ActivateLowMode sets LowActive. OnTriggerEnter
 * finds a HitBoxInfo near the touching collider, and ApplyHit turns it into damage, energy, shake
 * and animator triggers. The Flint methods hide and reshow the boss and save and restore the
 * boss-fight camera settings in between.
 */
using UnityEngine;

public class EjBossPattern : MonoBehaviour {

    /// <summary>
    /// Seconds left of turning toward the player at LookSpeed. It starts at 1, so the boss faces
    /// the player during its first second.
    /// </summary>
    float look = 1;
    Animator Anim;
    Rigidbody rigid;

    /// <summary>
    /// Rate for the normal turn; the slow turn uses 3% of this.
    /// </summary>
    public float LookSpeed = 15f;
    public float DistanceToStop = 20f;
    public float MoveSpeed = 4f;
    public float Gravity = 0;
    /// <summary>
    /// Extra downward pull. FixedUpdate multiplies it by the rigidbody mass, so the resulting
    /// acceleration equals GravityPower whatever the mass is.
    /// </summary>
    public float GravityPower = 5;
    /// <summary>
    /// Seconds left of MoveToPlayer. GoToPlayer sets it to 0.1, and coming within DistanceToStop
    /// sets it to zero.
    /// </summary>
    float move;

    /// <summary>
    /// Health below which Update switches on ElectricPolesAnimator; this happens only once, because
    /// the check requires the animator to still be disabled.
    /// </summary>
    public float PolesStart = 1000;
    public Animator ElectricPolesAnimator;

    /// <summary>
    /// When set, Update refills look to 1 every frame, so the normal-speed turn never runs out,
    /// even after LookAtPlayerStop.
    /// </summary>
    public bool AlwaysLookAtPlayer;

    EnemyAttacks Attacks;

    [Header("Double")]
    public bool IsDouble;
    public Transform MiddlePosition;
    public float MoveSpeedMid = 10;
    /// <summary>
    /// Seconds left of MoveToMidPoint; MoveToMidPointTrigger sets it.
    /// </summary>
    float midPointMoveTime;
    /// <summary>
    /// rMid is drawn uniformly between minus and plus this value.
    /// </summary>
    public float MidPointRandomNessPosition = 5;
    public Vector3 LookOffsetEuler;
    /// <summary>
    /// Drains at three times real time. The shake layer weight is shakeTime times 0.3, clamped to
    /// 0..1. For example, ShakeOnHit 0.5 gives a weight of 0.15 that fades to zero in about 0.17
    /// seconds.
    /// </summary>
    float shakeTime;
    public int ShakeLayerId = 1;
    public float ShakeOnHit = 0.5f;




    public float AnimatorSpeed = 1;
    public float AnimatorSpeedAtLow = 1.3f;
    public float LowHpPoint = 1700;
    /// <summary>
    /// ActivateLowMode sets this, which stops Update from setting the Low, OnRage and Rage
    /// parameters again.
    /// </summary>
    bool LowActive;
    public SkinnedMeshRenderer[] BodyParts;

    EnemyHealth HP;
    float smoothedSide;

    /// <summary>
    /// Seconds left of turning at 3% of LookSpeed; LookAtPlayerSlow sets it.
    /// </summary>
    float slowLookTime;
    // Use this for initialization
    void Start () {
        Anim = GetComponent<Animator>();
        Attacks = GetComponent<EnemyAttacks>();
        rigid = GetComponent<Rigidbody>();
        HP = GetComponent<EnemyHealth>();
	}

    /// <summary>
    /// Random offset added to both x and z of the mid-point target. A new value is drawn on each
    /// MoveToMidPointTrigger.
    /// </summary>
    float rMid;
    /// <summary>
    /// ParryState sets this. While it is true, a type-1 hit on a double boss also fires
    /// AttackedParry and resets the reappear counter.
    /// </summary>
    bool parryOn;
    public float DistanceToReapear = 0.5f;
    /// <summary>
    /// Player position captured by GoToPlayer in double mode. MoveToPlayer then chases this fixed
    /// point instead of the live position.
    /// </summary>
    Vector3 playerPosRecord;
    // Update is called once per frame
    void Update()
    {
        // Each timer is decremented before it is tested. A timer set to 0.1 therefore acts for
        // about 0.09 seconds of frames, and a timer at zero stays negative until something resets
        // it.
        move -= Time.deltaTime;
        look -= Time.deltaTime;
        if (move >= 0.01f)
        {
            MoveToPlayer();
        }
        if (look >= 0.01f)
        {
            LookPlayer(LookSpeed);
        }
        if (IsDouble)
        {
            midPointMoveTime -= Time.deltaTime;
            shakeTime -= Time.deltaTime * 3;
            slowLookTime -= Time.deltaTime;
            if (midPointMoveTime >= 0.01f)
            {
                MoveToMidPoint();
            }
            if (slowLookTime >= 0.01f)
            {
                LookPlayer(LookSpeed * 0.03f);
            }
            Anim.SetLayerWeight(ShakeLayerId, Mathf.Clamp01(shakeTime*0.3f));

            if (!IsFlint)
            Anim.speed = AnimatorSpeed;

            // Non-Flint bosses set the Low bool, while Flint sets OnRage and fires the Rage
            // trigger. Either way this repeats every frame until LowActive becomes true.
            if (!IsFlint)
            {
                if (HP != null &&HP.HP < LowHpPoint && !LowActive)
                {
                    Anim.SetBool("Low", true);
                }
            }
            else
            {
                if (HP != null && HP.HP < LowHpPoint && !LowActive)
                {
                    Anim.SetBool("OnRage", true);
                    Anim.SetTrigger("Rage");
                }
            }
              
        }

        if (AlwaysLookAtPlayer)
            look = 1;

        Vector3 toPlayer = (PlayerBhysics.GetPlayerTranform().position - transform.position).normalized;
           // LL is the cosine between the direction to the player and the boss's right axis. It is
           // 1 when the player is straight to the right, -1 straight to the left, and 0 when the
           // player is ahead or behind; the animator receives this unsmoothed value.
           float LL = Vector3.Dot(toPlayer, transform.right);

        smoothedSide = Mathf.Lerp(smoothedSide, LL, Time.deltaTime * 1.1f);

        Anim.SetFloat("LL", LL);

        if (ElectricPolesAnimator != null && HP.HP < PolesStart && ElectricPolesAnimator.enabled == false)
        {
            ElectricPolesAnimator.enabled = true;
        }
    }
    void FixedUpdate()
    {
        rigid.AddForce(-Vector3.up * (GravityPower * rigid.mass));
    }

    

    public void LookAtPlayerStop()
    {
        look = 0;
    }
    /// <summary>
    /// A value of 0 is treated as 1, and the result is then doubled. So LookAtPlayer(1.5) turns for
    /// 3 seconds and LookAtPlayer(0) turns for 2 seconds.
    /// </summary>
    public void LookAtPlayer(float seconds)
    {
        if (seconds == 0)
            seconds = 1;
        seconds *= 2;
        look = seconds;
    }
    /// <summary>
    /// Unlike LookAtPlayer, the time is not doubled: LookAtPlayerSlow(0) turns slowly for 1 second.
    /// </summary>
    public void LookAtPlayerSlow(float seconds)
    {
        if (seconds == 0)
            seconds = 1;
        slowLookTime = seconds;
    }



    public void EndBossFightForReal()
    {
        BossFightBehaviour.EndStage = true;
    }
    /// <summary>
    /// A single boss fires integrated hit box 4 and chases the live player position. A double boss
    /// records where the player is now and chases that point. Both start the 0.1-second move timer.
    /// </summary>
    public void GoToPlayer()
    {
        if (IsDouble == false)
        {
            Attacks.Enemy_IntegratedHitBoxFire(4);
        }
        else
        {
            playerPosRecord = PlayerBhysics.GetPlayerTranform().position;
        }
        move = 0.1f;
    }
    void MoveToPlayer()
    {
        Vector3 playerpos = PlayerBhysics.GetPlayerTranform().position;

        if (IsDouble)
        {
            playerpos = playerPosRecord;
        }

        // Copying the boss's own height means the distance check and the lerp work only in the
        // horizontal plane.
        playerpos.y = transform.position.y;
        // Runs up to four lerp steps per frame, rechecking the distance before each step. With
        // MoveSpeed 4 at 60 fps, each step closes about 6.7% of the gap, or about 24% per frame.
        // Once the boss is within DistanceToStop, the timer is cleared.
        for (int i = 0; i < 4; i++)
        {
            float distance = Vector3.Distance(transform.position, playerpos);
            if (distance > DistanceToStop)
            {
                transform.position = Vector3.Lerp(transform.position, playerpos, Time.deltaTime *MoveSpeed);
            }
            else
            {
                move = 0;
                break;
            }
        }


    }
    /// <summary>
    /// Rotates the Animator's transform, which is this object's own transform, toward the player on
    /// the horizontal plane. It then adds a fixed 90-degree yaw for a single boss, or
    /// LookOffsetEuler for a double boss, and eases there by deltaTime times speed.
    /// </summary>
    void LookPlayer(float speed)
    {
        Vector3 leRot = PlayerBhysics.PlayerTransform.position - transform.position;
        leRot.y = 0;
        Quaternion look;
        if (IsDouble == false)
        {
             look = Quaternion.LookRotation(leRot, transform.up) * Quaternion.Euler(0, 90, 0);
        }
        else
            look = Quaternion.LookRotation(leRot, transform.up) * Quaternion.Euler(LookOffsetEuler);
        Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, look, Time.deltaTime * speed);
    }

    void MoveToMidPoint()
    {
        Vector3 pos = MiddlePosition.position;

        pos.y = transform.position.y;

        // The same rMid goes on x and z, so the target slides along the diagonal: an rMid of 2
        // shifts it by (2, 0, 2).
        pos.x += rMid;
        pos.z += rMid;

        if (Vector3.Distance(transform.position, MiddlePosition.position) > 0.3f)
        {
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * MoveSpeedMid);
        }
    }

    public void MoveToMidPointTrigger(int seconds)
    {
        // A value of 0 becomes 1 second; any other whole number of seconds is used as given.
        if (seconds == 0)
            seconds = 1;
        midPointMoveTime = seconds;

        rMid = UnityEngine.Random.Range(-MidPointRandomNessPosition, MidPointRandomNessPosition);
    }

    public void ParryState(int b)
    {
        // Only 1 turns parry on; every other value turns it off.
        if (b == 1)
        {
            parryOn = true;
        }
        else
            parryOn = false;
    }

    public void SlowDown(float t)
    {
        TimeControl.SlowDown(1, t);
    }

    public void ActivateLowMode()
    {
        StageMusicControl.PlayVoxTrack = true;

        for (int i = 0; i < BodyParts.Length; i++)
        {
            // Reading materials gives each renderer its own material instances, so the glow value
            // changes only on these body parts.
            for (int a = 0; a < BodyParts[i].materials.Length; a++)
            {
                BodyParts[i].materials[a].SetFloat("_GlowColorAmm", 15);
            }
        }
        // Flint already fires Rage from Update, so here only non-Flint double bosses fire it.
        if (IsDouble && !IsFlint)
            Anim.SetTrigger("Rage");

        Anim.SetBool("Low", false);
        Anim.SetBool("OnRage", true);
        LowActive = true;
        // Update also writes Anim.speed every frame for non-Flint double bosses.
        Anim.speed = AnimatorSpeedAtLow;

        HedgeCamera.Shakeforce = 0.3f;
    }

    public GameObject DissapearParticleIHB;
    public GameObject ApearParticleIHB;
    public Collider[] MainCollider;
    public Collider[] MainBigBox;
    public BossFightBehaviour BossFightScript;

    
    [Header("IsFlint")]
    public bool IsFlint;
    /// <summary>
    /// Hides the boss. It spawns the disappear particle hit box, disables every listed collider,
    /// deactivates the FlatColorShine mesh objects and clears the homing target. It then unlocks
    /// the camera from the boss, back to its initial distance and height in mode 0.
    /// </summary>
    public void DissapearFlint()
    {
        var atk = GetComponent<EnemyAttacks>();
        atk.Enemy_IntegratedHitBoxFireObject(DissapearParticleIHB);
        for (int i = 0; i < MainCollider.Length; i++)
        {
            MainCollider[i].enabled = false;
        }
        for (int i = 0; i < MainBigBox.Length; i++)
        {
            MainBigBox[i].enabled = false;
        }
        SkinnedEnableToggle(GetComponent<FlatColorShine>().Meshes, false);
        HomingAttackControl.TargetObject = null;

        // Saves the fight camera's distance and height so ReapearFlint can restore them. If
        // ReapearFlint runs first, it restores the fields' default of zero.
        camDistRecord= BossFightScript.CamDistanceNormal;
        camHeightRecord = BossFightScript.CamHeight;
        BossFightScript.LockCameraStuck = false;
        BossFightScript.LockCameraToBoss = false;

        BossFightScript.Cam.CameraMaxDistance= BossFightScript.Cam.CameraMaxDistanceInitial;
        BossFightScript.Cam.Height = BossFightScript.Cam.iniHeightValue;
        BossFightScript.Cam.Mode = 0;
    }
    public int ReapearTimes = 2;
    int dissap;
    int dissapType;
    /// <summary>
    /// With dissapType 0, calls cycle through the triggers reap0 up to reap(ReapearTimes-1) and
    /// then donereap before starting over. With ReapearTimes 2, the order is reap0, reap1,
    /// donereap, reap0. A nonzero type fires reap plus that number and leaves the counter
    /// untouched.
    /// </summary>
    public void ReapearFlint()
    {
        if (dissapType == 0)
        {
            if (dissap < ReapearTimes)
            {
                Anim.SetTrigger("reap" + dissap);
                dissap++;
            }
            else
            {
                Anim.SetTrigger("donereap");
                dissap = 0;
            }
        }
        else
            Anim.SetTrigger("reap" + dissapType);


        // Clears momentum, then places the boss at the player's x and z, at MiddlePosition's
        // height, shifted DistanceToReapear along world +Z whatever the player's facing.
        rigid.velocity= Vector3.zero;

        Vector3 tochangePlayer = PlayerBhysics.GetPlayerTranform().position;
        tochangePlayer.y = MiddlePosition.position.y;
        tochangePlayer += Vector3.forward * DistanceToReapear;
        transform.position = tochangePlayer;

        var atk = GetComponent<EnemyAttacks>();
        atk.Enemy_IntegratedHitBoxFireObject(ApearParticleIHB);
        for (int i = 0; i < MainCollider.Length; i++)
        {
            MainCollider[i].enabled = true;
        }
        for (int i = 0; i < MainBigBox.Length; i++)
        {
            MainBigBox[i].enabled = true;
        }
        SkinnedEnableToggle(GetComponent<FlatColorShine>().Meshes, true);
        HomingAttackControl.TargetObject = null;
        BossFightScript.LockCameraStuck = true;
        BossFightScript.LockCameraToBoss = true;


        
        // Restores the values saved by DissapearFlint. The saved distance is applied as both the
        // normal and the locked camera distance.
        BossFightScript.CamDistanceNormal = camDistRecord;
        BossFightScript.LockedCameraDistance = camDistRecord;
        BossFightScript.CamHeight = camHeightRecord;
        BossFightScript.Cam.Mode = 1;

    }

    float camDistRecord;
    float camHeightRecord;
    /// <summary>
    /// Type 0 selects the counted reap cycle in ReapearFlint; any other value forces that single
    /// trigger.
    /// </summary>
    public void ReapearType(int type)
    {
        dissapType = type;
    }

    /// <summary>
    /// Switches the renderers' whole GameObjects on or off, so any children of those objects are
    /// hidden or shown with them.
    /// </summary>
    void SkinnedEnableToggle(SkinnedMeshRenderer[] skin, bool On)
    {
        for (int i = 0; i < skin.Length; i++)
        {
            skin[i].gameObject.SetActive(On);
        }
    }

    /// <summary>
    /// Places the boss distance units beyond the player, along the line from the boss through the
    /// player, at the boss's current height. For example, a boss at (0,0,0), a player at (0,0,10)
    /// and distance 5 give (0,0,15). The direction is not flattened, so a height difference tilts
    /// it.
    /// </summary>
    public void TeleportToBack(float distance)
    {
        Vector3 toChangePlayerPos = PlayerBhysics.GetPlayerTranform().position;
        toChangePlayerPos.y = transform.position.y;

        Vector3 normalDir = (PlayerBhysics.GetPlayerTranform().position - transform.position).normalized;
        transform.position = toChangePlayerPos + (normalDir * distance);
    }

    /// <summary>
    /// ID 1 makes the boss shine, gives the player energy, applies damage when an EnemyHealth
    /// exists and starts a shake. On a double boss it also fires Attacked, plus AttackedParry and a
    /// counter reset while parryOn is true. ID 0 only applies damage and shake. Any ID that carries
    /// isParryBreak also fires Parry and doubles the shake.
    /// </summary>
    void ApplyHit(HitBoxInfo h)
    {
        if (h.ID == 1)
        {
            if (GetComponent<FlatColorShine>())
            {
                GetComponent<FlatColorShine>().Shine(true);
            }
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            if (HP != null)
            {
                GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
            }
            shakeTime = ShakeOnHit;

            if (IsDouble)
            {

                Anim.SetTrigger("Attacked");
                if (parryOn == true)
                {

                    Anim.SetTrigger("AttackedParry");
                    dissap = 0;
                }
            }
        }
        else if (h.ID == 0)
        {
            GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
            shakeTime = ShakeOnHit;
        }

        if (h != null && Anim != null && h.isParryBreak)
        {
            Anim.SetTrigger("Parry");
            shakeTime = ShakeOnHit * 2;
        }
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox")
        {

            // Looks for HitBoxInfo on the collider, then on its parent, grandparent and
            // great-grandparent, then on its direct children. Every child that has one is applied, so
            // the same hit can land more than once.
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
            else if (!col.transform.GetComponent<HitBoxInfo>())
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
