/*
 * Controls both forms of a boss from one component, switched by IsMan. The first form faces the
 * player and drifts to random MovePositions while its animator reports idle. Once HP falls below
 * 700, it triggers Change and disables the component. The second form eases toward short-lived
 * targets that its public methods set, turns toward the player unless FloatManLookToggle turns
 * that off, and plays Dead at zero HP. EndFloatBossFight starts the cut-scene in
 * FloatBossProgression, and hits reach ApplyHit through OnTriggerEnter.
 */
using UnityEngine;

public class FloatFemPatternNew : MonoBehaviour
{

    [Header("FloatFemProprieties")]
    public Transform[] ReleaseBlastsPostions;
    public Transform[] MovePositions;
    public EnemyHealth Hp;

    public float MoveSpeed = 2;
    /// <summary>
    /// -1 means no target has been picked yet, and the drift code skips until one is.
    /// </summary>
    int MoveIndex = -1;
    public float LookSpeed = 2;
    private Animator Anim;
    private float lerpCounter;
    public GameObject FollowBlast;
    public GameObject AcendedObject;
    public GameObject MagicSpark;
    bool magic;
    float magicCount;
    float moveCount;
    bool look;

    [Header("FloatManProprieties")]
    public GameObject HyperSlash;
    private float LerpManCount;
    public bool IsMan;
    Vector3 lerpPosMan;
    float lerpManSpeed = 1;
    bool FloatManLook = true;

    public GameObject FloatGroundZone;

    public FloatBossProgression BossScript;

    // Use this for initialization
    void Start()
    {
        Anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsMan)
        {
            LookPlayer(LookSpeed * Time.deltaTime);
            if (Anim.GetBool("IDLE") == true)
            {
                moveCount += Time.deltaTime;
                if (moveCount > .5f)
                {
                    // Setting moveCount to -1 means the next pick needs 1.5 more idle seconds.
                    // lerpCounter is zeroed only on non-idle frames, so each idle stretch drifts
                    // only during its first half second, toward whichever index was current then.
                    MoveIndex = Random.Range(0, MovePositions.Length);
                    moveCount = -1;
                }
            }
            else
            {
                lerpCounter = 0;
                moveCount = 0;
            }
            if (MoveIndex != -1)
            {
                if (lerpCounter < .5f)
                {
                    lerpCounter += Time.deltaTime;
                    transform.position = Vector3.Lerp(transform.position, MovePositions[MoveIndex].position, Time.deltaTime * MoveSpeed);
                }
            }

            // The component disables itself in the same frame, so the slowdown, the shake and the
            // Change trigger fire once.
            if (Hp.HP < 700)
            {

                TimeControl.SlowDown(.6f, .1f);
                HedgeCamera.Shakeforce = 1;
                this.enabled = false;
                Anim.SetTrigger("Change");
            }

        }
        else
        {
            // Dead is set again every frame while HP stays at or below zero.
            if (Hp.HP <= 0)
            {
                Anim.SetTrigger("Dead");
                FloatGroundZone.SetActive(false);
                
            }
            // LerpManCount counts down from the 1 that the FloatManMope methods set, giving a
            // one-second easing window.
            LerpManCount -= Time.deltaTime;
            if (LerpManCount > 0)
            {
                transform.position = Vector3.Lerp(transform.position, lerpPosMan, Time.deltaTime * lerpManSpeed);
            }
            if (FloatManLook)
            {
                LookPlayer(LookSpeed * Time.deltaTime);
            }

        }

    }

    private void LateUpdate()
    {
        if (look)
        {
            LookPlayerForce();
        }
    }

    private void FixedUpdate()
    {
        if (magic)
        {
            magicCount++;
            // Counted in physics ticks: sparks spawn at ticks 3, 60 and 120, then the flag and the
            // counter reset for the next StartMagic.
            if (magicCount == 3)
            {
                CreateMagic();
            }
            if (magicCount == 60)
            {
                CreateMagic();
            }

            if (magicCount == 120)
            {
                CreateMagic();
                magic = false;
                magicCount = 0;
            }
        }
    }

    public void Float_CreateBlasts(int i)
    {
        // An index at or past the end of the array spawns nothing. i must not be negative, or the
        // lookup throws.
        if (i < ReleaseBlastsPostions.Length)
        {
            Instantiate(FollowBlast, ReleaseBlastsPostions[i].position, ReleaseBlastsPostions[i].rotation, null);
        }
    }

    void StartMagic()
    {
        magic = true;
        magicCount = 0;
    }

    public void CreateMagic()
    {
        // The spark lands at the player's x and z but at the boss's own height.
        Vector3 v = new Vector3(PlayerBhysics.GetPlayerTranform().position.x, transform.position.y, PlayerBhysics.GetPlayerTranform().position.z);
        Instantiate(MagicSpark, v, Quaternion.identity, null);
    }

    public void FloatManMopeToPlayerFast()
    {
        lerpPosMan = PlayerBhysics.GetPlayerTranform().position;
        // The fast lunge aims 3 units below the player at rate 19. The medium one aims at the
        // player itself at rate 7. Both run for one second.
        lerpPosMan.y -= 3;
        lerpManSpeed = 19;
        LerpManCount = 1;
    }
    public void FloatManMopeToPlayerMed()
    {
        lerpPosMan = PlayerBhysics.GetPlayerTranform().position;
        lerpManSpeed = 7;
        LerpManCount = 1;
    }

    public void FloatManLookToggle(int trueOrFalse)
    {
        // 0 turns off facing the player; any other value turns it on.
        if (trueOrFalse == 0)
        {
            FloatManLook = false;
        }
        else
        {
            FloatManLook = true;
        }
    }

    public void CreateAcencion()
    {
        Instantiate(AcendedObject, transform.position, Quaternion.Euler(-90, 0, 0), null);
    }
    public void CreateHyperSlash()
    {
        Instantiate(HyperSlash, transform.position, transform.rotation, null);
    }

    public void ActivateFloatZone()
    {
        FloatGroundZone.SetActive(true);
    }

    public void EndFloatBossFightEffects()
    {
        TimeControl.SlowDown(1, .1f);
        HedgeCamera.Shakeforce = 1;
    }

    public void EndFloatBossFight(int t)
    {
        // Only t == 0 starts the transition; other values do nothing.
        if (t == 0)
        {
            BossScript.StartTransition();
        }
    }

    public void EndFloatBossFightForReal()
    {
        BossFightBehaviour.EndStage = true;
    }

    public void LookPlayer(float speed)
    {
        Vector3 TargetDiff = PlayerBhysics.PlayerTransform.position - transform.position;
        TargetDiff.y = 0;
        Quaternion IdealRotation = Quaternion.LookRotation(TargetDiff, transform.up) * Quaternion.Euler(0, 0, 0);

        // speed is used directly as the lerp fraction, so callers pass a per-frame value such as
        // LookSpeed*deltaTime. It rotates the Animator's transform, and only in yaw because y is
        // flattened.
        Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, IdealRotation, speed);
    }

    public void LookPlayerForce()
    {
        Vector3 TargetDiff = PlayerBhysics.PlayerTransform.position - transform.position;
        TargetDiff.y = 0;
        Quaternion IdealRotation = Quaternion.LookRotation(TargetDiff, transform.up) * Quaternion.Euler(0, 0, 0);

        // A fraction of 1 snaps straight to the target rotation.
        Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, IdealRotation, 1);
    }
    void ApplyHit(HitBoxInfo h)
    {
        // ID 1 hits also give the player energy, and ID 0 hits only deal damage. Other IDs deal
        // nothing, but a parry break still fires Parry.
        if (h.ID == 1)
        {
            if (GetComponent<FlatColorShine>()!=null)
            {
                GetComponent<FlatColorShine>().Shine(true);
            }
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }
        else if (h.ID == 0)
        {
            if (GetComponent<FlatColorShine>() != null)
            {
                GetComponent<FlatColorShine>().Shine(true);
            }
            GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }
        if (h.isParryBreak)
        {
            Anim.SetTrigger("Parry");
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        // Only colliders tagged HitBox count. The first HitBoxInfo found on the collider or on up
        // to three ancestors is applied. Failing that, every direct child that has one applies a
        // hit, so one trigger can deal several.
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
