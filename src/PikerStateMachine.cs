/*
 * Runs an enemy as a state machine keyed by Action and stepped in FixedUpdate: 0 chases the player
 * and strafes near it, 1 attacks for a fixed time, -1 and -2 are the hurt and knocked-airborne
 * reactions, and 2 does nothing. count times each state, and random01 is the strafe length, drawn
 * from EndActionRange again on every state change. Hits come in through OnTriggerEnter and
 * ApplyHit and go to ManageKnockBack, where armor absorbs hits until it is empty and later hits
 * then choose a hurt state and a launch velocity. Update destroys the enemy once the player is
 * beyond DestroyDistance.
 */
using UnityEngine;

public class PikerStateMachine : MonoBehaviour {
    EnemyBhysics Physics;
    EnemyHealth Health;
    public Animator Anim;
    HedgeCamera Cam;

    PlayerBhysics PlayerPhysics;
    Transform Player;
    Vector3 InitialPosition;
    int count;
    float random01;
    public Vector2 EndActionRange;
    int AttackType;

    public float DestroyDistance;

    HitBoxInfo hit;
    float OnCollisionCounter;

    float Dist;

    public int Action { get; set; }
    public Vector3 Target { get; set; }

    [Header("Action 00 - Strafe")]
    public float StrafeDistance = 5;
    public float MaxDistance = 200;

    [Header("Damaged")]
    public float KockBackDistance = 2;

    void Awake() {
        Cam = HedgeCamera.GetHedgeCamera();
        Player = PlayerBhysics.GetPlayerTranform();
        this.PlayerPhysics = Player.GetComponent<PlayerBhysics>();
        Physics = GetComponent<EnemyBhysics>();
        this.Health = GetComponent<EnemyHealth>();
        InitialPosition = transform.position;
        Target = InitialPosition;

        // Strafe length in physics steps for the first approach, drawn between EndActionRange.x
        // and EndActionRange.y.
        random01 = Random.Range(EndActionRange.x, EndActionRange.y);

    }

    void FixedUpdate() {

        Anim.SetBool("Grounded", Physics.Grounded);

        switch (Action) {
            case -2:
                Action_n02_HurtFly();
                break;
            case -1:
                Action_n01_Hurt();
                break;
            case 0:
                Action_00_FollowAndStrafe();
                break;
            case 1:
                Action_01_Attacking();
                break;
            case 2:

                break;


        }

        // Reset every step, so OnTriggerEnter accepts at most one hit per physics step.
        OnCollisionCounter = 0;
    }

    private void Update() {

        Dist = Vector3.Distance(Player.transform.position, transform.position);

        if (Dist > DestroyDistance) {
            Destroy(this.gameObject);
        }

    }

    void Action_n02_HurtFly() {

        // Stays in airborne animation -2 until grounded, then leaves after more than 15 grounded
        // steps.
        if (Physics.Grounded) {
            Anim.SetInteger("Action", -3);

            count += 1;

            if (count > 15) {
                ChangeAction(0);
            }

        }
        else {
            Anim.SetInteger("Action", -2);
        }


    }
    void Action_n01_Hurt() {
        count += 1;
        if (count == 1) {
            Anim.SetInteger("Action", -1);
            Anim.SetTrigger("TakeDamage");

        }
        else if (count > 60) {
            ChangeAction(0);
        }


    }
    void Action_00_FollowAndStrafe() {

        Target = Player.transform.position;
        float PlayerDistance = Vector3.Distance(Player.transform.position, transform.position);
        Anim.SetFloat("GroundSpeed", Physics.SpeedMagnitude);

        // Between StrafeDistance and MaxDistance the enemy runs forward; within StrafeDistance + 1
        // it strafes left at half acceleration, so both apply inside that one-unit band, for
        // example at 5.5 with StrafeDistance 5.
        if (PlayerDistance < MaxDistance && PlayerDistance > StrafeDistance) {
            LookPlayer(8);

            Physics.AddVelocity(transform.forward * Physics.MoveAccell);
            Anim.SetInteger("Action", 0);
        }

        if (PlayerDistance < StrafeDistance + 1) {
            LookPlayer(8);

            Physics.AddVelocity((-transform.right * Physics.MoveAccell) / 2);
            Anim.SetInteger("Action", 1);
            // Only strafing steps count toward random01, so the attack starts after that many
            // steps spent close to the player.
            count += 1;
        }

        if (count > random01) {
            ChangeAction(1, true);
        }

    }

    void Action_01_Attacking() {
        count += 1;

        Anim.SetInteger("Action", 2);
        // AttackType is chosen at the end of the previous attack, so this attack uses that earlier
        // roll; the first attack uses 0.
        Anim.SetInteger("AttackNumber", AttackType);
        if (count > 60) {
            ChangeAction(0);
            // A float between 0 and 1, rounded, so attack type 0 or 1.
            AttackType = Mathf.RoundToInt(Random.Range(0f, 1f));
            Physics.AddVelocity(-transform.forward * Physics.MoveAccell);
        }

    }


    //-----



    public void LookPlayer(float speed) {
        Vector3 ChangeDirTowards = Target - transform.position;
        ChangeDirTowards.y = 0;
        // Rotates only the Animator's transform, with the height difference removed; in
        // FixedUpdate Time.deltaTime is the fixed step, so a 0.02 step with speed 8 lerps 16% of
        // the way per call.
        Quaternion lookRot = Quaternion.LookRotation(ChangeDirTowards, transform.up);
        Anim.transform.rotation = Quaternion.Lerp(
            Anim.transform.rotation,
            lookRot,
            Time.deltaTime * speed
            );
    }
    public void ChangeAction(int action) {
        count = 0;
        random01 = Random.Range(EndActionRange.x, EndActionRange.y);
        Action = action;
    }
    /// <summary>
    /// Neither argument changes the result: Random.Range with integers excludes the maximum, so
    /// Action is always 1, and the DoAttack trigger fires.
    /// </summary>
    public void ChangeAction(int action, bool change) {
        count = 0;
        random01 = Random.Range(EndActionRange.x, EndActionRange.y);

        Action = Random.Range(1, 2);

        Anim.SetTrigger("DoAttack");
    }
    public void ChangeActionForced() {
        count = 0;
        random01 = Random.Range(EndActionRange.x, EndActionRange.y);
        // Always 1, the attack; action 2 is an idle state in FixedUpdate.
        Action = Random.Range(1, 2);
        Anim.SetTrigger("DoAttack");
    }


    void NullSpeed(bool x, bool y, bool z) {
        Vector3 zeroSpeed = Physics.Rigid.velocity;

        if (x) {
            zeroSpeed.x = 0;
        }
        if (z) {
            zeroSpeed.z = 0;
        }
        if (y) {
            zeroSpeed.y = 0;
        }

        Physics.Rigid.velocity = zeroSpeed;



    }
    void SetSpeed(float x, float y, float z) {
        Vector3 newSpeed = new Vector3(x, y, z);
        Physics.Rigid.velocity = newSpeed;
    }
    void SetSpeedRelative(float x, float y, float z, Vector3 dir) {
        Vector3 newSpeed = new Vector3(x, y, z);

        Physics.Rigid.velocity = Vector3.Scale(dir, newSpeed);
    }



    //Combat------

    public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage) {

        // Velocity is zeroed on every call, armor hits included, so any launch below starts from
        // rest.
        NullSpeed(true, true, true);

        
        //Is KO?
        if(Health.Armor <= 0) { 
            if (Knock == 0) {
                Anim.SetTrigger("Damage");
                ChangeAction(-1);

                if (!Physics.Grounded) {
                    dir.y = 10;
                    Physics.AddVelocity(dir);
                }

            }
            // Knock 0 adds dir with 10 up only when airborne; knock 1 ignores dir and launches 75
            // backward from the facing and 85 up; knock 2 keeps dir's horizontal part with 110 up;
            // any other value changes no state.
            if (Knock == 1) {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);

                dir = transform.forward * -75;
                dir.y = 85;
                Physics.AddVelocity(dir);
            }

            if (Knock == 2) {
                Anim.SetTrigger("Damage");
                Anim.SetInteger("Action", -2);
                ChangeAction(-2);

                dir.y = 110;
                Physics.AddVelocity(dir);
            }

        }
        else { //Armor hit
   


            Health.Armor -= ArmourDamage;
        }
    }


    /// <summary>
    /// Launches into the airborne hurt state with 35 upward, whatever the armor.
    /// </summary>
    public void ForcedKnock(Vector3 dir) {
        Anim.SetTrigger("Damage");
        Anim.SetInteger("Action", -2);
        ChangeAction(-2);

        dir.y = 35;
        Physics.AddVelocity(dir);
    }


    private void ApplyHit(HitBoxInfo h) {

        if (h.ID == 1) {

            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);

            // Zeroing armor here, before ManageKnockBack, makes a parry break knock back on this
            // same hit.
            if (h.isParryBreak) {
                    Health.Armor = 0;
            }


            if (h.ForcedKnockback) {
                // Forced knockback always uses level 2 and adds 0.1 of hit lag; in both branches
                // KnockBackPower is passed as the armor damage.
                ManageKnockBack(2, h.Direction * KockBackDistance, h.KnockBackPower);
                TimeControl.HitLag(0.1f);
            } else {
                ManageKnockBack(h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower);
            }

            
        }

        
    }





    //-------------------------------

    public void OnTriggerStay(Collider col) {
        if (col.tag == "Pit") {
            // Removes 100 HP on every physics step spent inside a Pit.
            Health.HP -= 100;
        }
    }

    public void OnTriggerEnter(Collider col) {

        if (col.tag == "HitBox" && OnCollisionCounter == 0) {

            if (col.GetComponentInParent<HitBoxInfo>()) {
                ApplyHit(col.GetComponentInParent<HitBoxInfo>());
                OnCollisionCounter += 1;
            }
            else if (col.GetComponentInChildren<HitBoxInfo>()) {
                ApplyHit(col.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter += 1;
            }
        }

    }

}
