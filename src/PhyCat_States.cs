/*
 * Steps a ground enemy through an integer state kept in Action, once per FixedUpdate: 0 approaches
 * the player and fills an attack meter, 1 plays one of four attacks, 2 destroys the enemy and 3
 * plays a hurt reaction. The count field is both the per-state step timer and the meter, and
 * ChangeAction zeroes it on each switch. After the switch, each step turns the enemy toward the
 * player on the horizontal plane, eases its height toward the player's and destroys it beyond
 * DestroyDistance. OnTriggerEnter passes hits to ApplyHitRyno, whose parry-break flag FixedUpdate
 * turns into the parry animation and state 2.
 */
using UnityEngine;

public class PhyCat_States : MonoBehaviour {

    //--------------EXTERN---------------------
    public EnemyHealth Health;
    Rigidbody rigid;
    public Animator Anim;
    /// <summary>
    /// Hit lockout: it is set to 1 on a hit and decremented each FixedUpdate, so OnTriggerEnter
    /// accepts at most one hit per physics step.
    /// </summary>
    private int OnCollisionCounter;

    //--Local-----------
    private bool perfectParryied;

    float dot;
    float Dist;
    int r;
    Vector3 dir;
    float count;
    float shakelayer;

    Vector3 Target;


    public Vector2 ActionRange;
    public int Action { get; set; }

    //---Additions

    public int[] ActionList;
    int ActionIndex;

    public AudioSource EnemyCry;
    public bool DivideAttackByAmmountOfEnemies;
    public float MinDistance = 50;
    public float MaxDistance = 100;
    public float DestroyDistance = 300;
    [Header("Additions")]
    public bool AllowAttack = true;
    public float AmmountOfEnemiesEffect = 1;



    void Start() {
        rigid = GetComponent<Rigidbody>();
        Action = 0;
    }

    void FixedUpdate() {

        OnCollisionCounter--;

        switch (Action) {
            case 0:
                Action00_Move();
                break;
            case 1:
                Action01_Attacks();
                break;
            case 2:
            KillBot();
                break;
            case 3:
                DamageActions();
                break;
        }



        // This runs after the switch, so an enemy at zero HP still acts for this step; Destroy
        // only takes effect at the end of the frame.
        if(Health.HP <= 0) {
            KillBot();
        }



        // Direction and distance are computed after the switch, so the states act on the values
        // from the previous step.
        Target = PlayerBhysics.GetPlayerTranform().position;
        Target.y = transform.position.y;
        dir = (Target - transform.position).normalized;

        dot = Vector3.Dot(transform.forward, dir);
        Dist = Vector3.Distance(Target, transform.position);

        Quaternion newRot = Quaternion.LookRotation(dir, Vector3.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, newRot, 0.05f);




        // Set by a parry break in ApplyHitRyno; state 2 then destroys the enemy on the next step.
        if (perfectParryied) {
            Anim.SetTrigger("Parry");
            ChangeAction(2, true);
        }


        if (Dist < MaxDistance) {
            Vector3 FixY = transform.position;
            FixY.y = PlayerBhysics.GetPlayerTranform().position.y;
            transform.position = Vector3.Lerp(transform.position, FixY, 0.02f);
        }
        if (Dist > DestroyDistance) {
            Destroy(this.gameObject);
        }


    }

    void Action00_Move() {


        // On the first step after a state change count goes from 0 to 1, so the threshold of 5
        // needs four more close-range increments.
        if (count == 0) {
            count += 1;
        }

        if (Dist < MaxDistance && Dist > MinDistance) {
            Move();
        }

        if (Dist <= MinDistance) {

            if (DivideAttackByAmmountOfEnemies && HedgeCamera.EnemiesAround > 0) {
                // With several enemies each one fills its meter more slowly: two enemies and an
                // effect of 1 add 0.5 per step, so going from 1 to 5 takes eight steps instead of
                // four.
                count += 1f / (HedgeCamera.EnemiesAround * AmmountOfEnemiesEffect);
            }
            else {
                count += 1;
            }
        }

        if (count >= 5 && AllowAttack) {
            ChangeAction(1, true);
        }


    }
    void Move() {
        rigid.AddForce(transform.forward * 100, ForceMode.Acceleration);
    }
    void Action01_Attacks() {

        // ChangeAction leaves count at 0, so this block runs on the state's second step; r is
        // drawn once per attack, and the exclusive upper bound gives 0 to 3.
        if (count == 1) {
            r = Random.Range(0, 4);

            if (r == 0) {
                Anim.SetTrigger("Attack00");
            }
            else if (r == 1) {
                Anim.SetTrigger("Attack01");
            }
            else if (r == 2) {
                Anim.SetTrigger("Attack02");
            }
            else if (r == 3) {
                Anim.SetTrigger("Attack03");
            }


            count += 1;
        }

        if (r == 1) {
            Move();
        }
        // count is 3 on the step after the trigger, so attack 3 gets one backward push there,
        // while attack 1 moves forward on every step.
        if (r >= 3 && count == 3) {
            rigid.AddForce(transform.forward * -5000, ForceMode.Acceleration);
        }


        if (count > 120) {
            ChangeAction(0, true);
        }
        count += 1;

    }
    void DamageActions() {
        // Incrementing first makes the DMG trigger fire on the first step; the state ends after 60
        // steps.
        count += 1;

        if (count == 1) {
            Anim.SetTrigger("DMG");
        }

        if (count > 60) {
            ChangeAction(0, true);
        }

    }


    void KillBot() {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Always resets count and clears the parry flag; with specificSet false, the state is instead
    /// drawn between ActionRange.x and ActionRange.y and rounded.
    /// </summary>
    void ChangeAction(float action, bool specificSet) {
        count = 0;
        Action = Mathf.RoundToInt(action);
        perfectParryied = false;

        if (specificSet) {
            Action = Mathf.RoundToInt(action);
        }
        else
        {
            Action = Mathf.RoundToInt(Random.Range(ActionRange.x, ActionRange.y));
        }

    }

    private void ApplyHitRyno(HitBoxInfo h) {

        if (h.ID == 1) {
            Health.Armor -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
            if (GetComponent<FlatColorShine>() != null) {
                GetComponent<FlatColorShine>().Shine(true);
            }
            shakelayer = 1;

            if (h.isParryBreak) {
                Health.Armor = 0;
                perfectParryied = true;

            }


            // Armor is checked after this hit's damage, so the hit that empties it already
            // triggers the cry, the hurt state and the knockback.
            if (Health.Armor <= 0) {
                if (EnemyCry) {
                    EnemyCry.Play();
                    EnemyCry.pitch = PlayerHealthAndStats.Pitch * 0.9f;
                }

                // A parry break keeps its flag for FixedUpdate's parry action instead.
                if (!perfectParryied) {
                    ChangeAction(3, true);
                }

                //--------Movement 
                if (h.KnockBack <= 0) {
                    rigid.AddForce(transform.forward * -5, ForceMode.VelocityChange);
                }
                else if (h.KnockBack == 1) {
                    rigid.AddForce(transform.forward * -10, ForceMode.VelocityChange);
                }
                else if (h.KnockBack == 2) {
                    rigid.AddForce(transform.forward * -50, ForceMode.VelocityChange);
                }


            }


            HedgeCamera.Shakeforce += 0.05f;
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }

    }



    //-------------------------------




    public void OnTriggerStay(Collider col) {
        if (col.tag == "Pit") {
            KillBot();
        }
    }
    public void OnTriggerEnter(Collider col) {

        if (col.tag == "HitBox" && OnCollisionCounter <= 0) {

            if (col.GetComponentInParent<HitBoxInfo>()) {
                ApplyHitRyno(col.GetComponentInParent<HitBoxInfo>());
                OnCollisionCounter = 1;
            }
            else if (col.GetComponentInChildren<HitBoxInfo>()) {
                ApplyHitRyno(col.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter = 1;
            }
        }

    }




}
