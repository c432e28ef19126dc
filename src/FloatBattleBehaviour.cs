/*
 * Runs a boss as a step-counted state machine. Each physics step, FixedUpdate calls the routine
 * for the current Action. Most routines time moves and animator triggers with count, then call
 * NextAction to take the next entry of ActionList once the animator reports idle. Routines only
 * set a target and a speed; Update eases the position toward that target each frame. Hits arrive
 * through OnTriggerEnter and ApplyHit, which wear down Armor and force the Damaged action and,
 * after enough hurts, the Repel action. HP falling below zero ends the fight once.
 */
using UnityEngine;

public class FloatBattleBehaviour : MonoBehaviour {

    public Animator Anim;

    public EnemyHealth Health;

    public FloatBossFightControl Control;

    public int Action;

    public int[] ActionList;
    int actionListIndex;

    /// <summary>
    /// count is the current action's step counter; NextAction sets it to -20, SetAction zeroes it,
    /// and MoveTo may zero it.
    /// </summary>
    int count;
    /// <summary>
    /// Counts hurts taken without returning to ActionList; more than 10 switches to Repel.
    /// </summary>
    int repelCounter = 0;

    public bool is2D;

    public Direction dir;

    private bool FacingForward = true;

    public float MoveDistanceAnimThreshold = 5;

	// Use this for initialization
	void Start () {
        movepos = transform.position;

        InitialPostion = transform.position;
    }

    private void FixedUpdate()
    {
        switch(Action)
        {
            case 0:
                Idle_Action();
                break;
            case 1:
                SlashAttack_01();
                break;
            case 2:
                ShootBlast_02();
                break;
            case 3:
                SlashGround_03();
                break;
            case 4:
                PolePose_04();
                break;
            case 5:
                Damaged_05();
                break;
            case 6:
                Repel_06();
                break;
            default:
                break;
        }

        // isIdle is set after the action runs, so each action sees the animator state from the
        // previous step.
        if(Anim.GetBool("isIdle"))
        {
            LookPlayer(20);
            isIdle = true;
        }
        else
        {
            isIdle = false;
        }


        if (Health.HP<0 && !done)
        {
            EndBoss();
        }
    }

    void EndBoss()
    {
        TimeControl.SlowDown(1, 0.1f);
        Control.BGParti.Play();
        HedgeCamera.Shakeforce = 1f;
        done = true;
        Anim.SetTrigger("EndBoss");
        Control.NextPhase();
        enabled = false;
    }


    Vector3 movepos;
    float movespeed;

    // Update is called once per frame
    void Update () {

        // Each frame eases deltaTime*movespeed of the remaining gap, about 13 percent at speed 8
        // and 60 fps. movespeed starts at zero, so the boss holds still until the first MoveTo.
        transform.position = Vector3.Lerp(transform.position, movepos, Time.deltaTime * movespeed);
	}

    void Idle_Action()
    {
        count++;
        LookPlayer(5);
        // After NextAction, count runs from -20 to past 80, so idling lasts 101 steps, about 2 s
        // at the default 0.02 s step.
        if(count>80)
        {
            NextAction();
        }
    }

    void SlashAttack_01()
    {
        // After NextAction this runs on the 21st step. The double increment leaves count at 2, so
        // Attack_01 fires three steps later.
        if (count == 0)
        {
            if (FacingForward)
            {
                // Facing forward means the boss is at larger z than the player, so +3.5 z puts it
                // on its own side of the player; SlashGround_03 uses the other side.
                MoveTo(GetPosNearPlayer(new Vector3(0, 0, 3.5f)), 8);
            }
            else
            {
                MoveTo(GetPosNearPlayer(new Vector3(0, 0, -3.5f)), 8);
            }

            count++;
        }

        count++;

        if (count == 5)
        {
            Anim.SetTrigger("Attack_01");
        }

        if(count > 40 && isIdle)
        {
            NextAction();
        }
    }

    void ShootBlast_02()
    {
        if (count == 0)
        {
          MoveTo(InitialPostion, 5);

            count++;
        }

        if(count < 20)
        {
            LookPlayer(40);
        }

        count++;

        if (count == 5)
        {
            Anim.SetTrigger("Attack_02");
        }

        if (count > 40 && isIdle)
        {
            NextAction();
        }
    }

    void SlashGround_03()
    {
        if (count == 0)
        {
            if (FacingForward)
            {
                MoveTo(GetPosNearPlayer(new Vector3(0, 0, -3.5f)), 8);
            }
            else
            {
                MoveTo(GetPosNearPlayer(new Vector3(0, 0, 3.5f)), 8);
            }

            count++;
        }

        count++;

        if (count == 50)
        {
            Anim.SetTrigger("Attack_03");
        }

        if (count > 120 && isIdle)
        {
            NextAction();
        }
    }

    void PolePose_04()
    {
        count++;

        if(count == 5)
        {
            Anim.SetTrigger("Attack_04");
        }

        if (count > 40 && isIdle)
        {
            NextAction();
        }
    }

    void Damaged_05()
    {
        // SetAction leaves count at 0, so the hurt trigger and the repelCounter bump come on the
        // second step.
        if(count == 1)
        {
            repelCounter++;
            Anim.SetTrigger("Hurt");
            count++;
        }

        count++;

        // Repel takes over at the 11th hurt in a row, with Armor refilled to 700;
        // SetAction(6,false) keeps the ActionList position.
        if(repelCounter>10)
        {
            Health.Armor = 700;
            SetAction(6,false);
        }

        if (count >= 35 && isIdle)
        {
            NextAction();
        }
    }

    void Repel_06()
    {
        if(count == 1)
        {
            Anim.SetTrigger("Repel");
        }

        if (count == 5)
        {
            // The push along z happens at count 5; the extra increment makes count jump to 7, so
            // it runs once.
            count++;
            RepelPlayer2D(5,true);
            TimeControl.SlowDown(1, 0.02f);
        }

        // MoveToWithNoReset matters here: a long MoveTo would zero count and restart the repel
        // from its trigger.
        if(count == 50)
        {
            if(FacingForward)
            {
                MoveToWithNoReset(GetPosNearPlayer(new Vector3(0,0,3.5f)),30);
            }
            else
            {
                MoveToWithNoReset(GetPosNearPlayer(new Vector3(0, 0, -3.5f)), 30);
            }
        }

        count++;

        if (count >= 120 && isIdle)
        {
            repelCounter = 0;
            NextAction();
        }
    }



    void NextAction()
    {
        repelCounter = 0;
        actionListIndex ++;
        // Starting count at -20 delays every listed action by 20 steps. The index moves before it
        // is read, so after SetAction with ResetString the next action is ActionList[1], or
        // ActionList[0] for a one-entry list; an empty list cannot be indexed.
        count = -20;
        if (actionListIndex >= ActionList.Length)actionListIndex = 0;
        Action = ActionList[actionListIndex];
    }

    void SetAction(int action, bool ResetString)
    {
        count = 0;
        Action = action;
        if(ResetString)
        {
            actionListIndex = 0;
        }
    }


    Vector3 GetPosNearPlayer(Vector3 offset)
    {
        return PlayerBhysics.PlayerTransform.position + offset;
    }

    public void MoveTo(Vector3 pos, float speed)
    {
        // Only moves longer than MoveDistanceAnimThreshold play MoveFast and reset count.
        if(Vector3.Distance(pos,transform.position) > MoveDistanceAnimThreshold)
        {
            count = 0;
            Anim.SetTrigger("MoveFast");
        }

        movepos = pos;
        movespeed = speed;
    }

    public void MoveToWithNoReset(Vector3 pos, float speed)
    {
        movepos = pos;
        movespeed = speed;
    }

    public void LookPlayer(float speed)
    {
        if (!is2D)
        {
            Vector3 targetRot = (PlayerBhysics.PlayerTransform.position - transform.position);

            targetRot.y = 0;

            Quaternion endRot = Quaternion.LookRotation(targetRot, transform.up);

            // Calls come from FixedUpdate, so the blend uses fixedDeltaTime: speed 20 at a 0.02 s
            // step covers 40 percent of the remaining turn per step.
            transform.rotation = Quaternion.Lerp(transform.rotation, endRot, Time.fixedDeltaTime * speed);
        }
        else
        {
            Vector3 bossPos = transform.position;
            Vector3 playerPos = PlayerBhysics.PlayerTransform.position;

            // In 2D the boss turns toward one of the two directions along the axis. Only the z
            // case updates FacingForward, which x mode leaves at its last value.
            if (dir == Direction.z)
            {
                if (bossPos.z > playerPos.z)
                {
                    FacingForward = true;
                    Quaternion endRot = Quaternion.LookRotation(Vector3.back, transform.up);

                    transform.rotation = Quaternion.Lerp(transform.rotation, endRot, Time.fixedDeltaTime * speed);
                }
                else
                {
                    FacingForward = false;
                    Quaternion endRot = Quaternion.LookRotation(Vector3.forward, transform.up);

                    transform.rotation = Quaternion.Lerp(transform.rotation, endRot, Time.fixedDeltaTime * speed);
                }
            }

            if (dir == Direction.x)
            {
                if (bossPos.x > playerPos.x)
                {
                    Quaternion endRot = Quaternion.LookRotation(-Vector3.right, transform.up);

                    transform.rotation = Quaternion.Lerp(transform.rotation, endRot, Time.deltaTime * speed);
                }
                else
                {
                    Quaternion endRot = Quaternion.LookRotation(Vector3.right, transform.up);

                    transform.rotation = Quaternion.Lerp(transform.rotation, endRot, Time.deltaTime * speed);
                }
            }
        }
    }

    public void RepelPlayer2D(float speed,bool resetState)
    {
        Vector3 bossPos = transform.position;
        Vector3 playerPos = PlayerBhysics.PlayerTransform.position;

        // The push is always along z, whatever dir is set to: a boss at greater z sends the player
        // toward -z.
        if (bossPos.z > playerPos.z)
        {
            PlayerBhysics.PlayerTransform.GetComponent<PlayerBhysics>().AddVelocity(Vector3.back * speed);
        }
        else
        {
            PlayerBhysics.PlayerTransform.GetComponent<PlayerBhysics>().AddVelocity(Vector3.forward * speed);
        }

        if(resetState)
        {
          PlayerBhysics.PlayerTransform.GetComponent<ActionManager>().ChangeAction(0);
        }
    }

    bool isIdle;
    bool done;

    Vector3 InitialPostion;

    private void ApplyHit(HitBoxInfo h)
    {
        // Only hits with ID 1 count. A hit worth d, as GetDamageToDeal returns it, takes d from HP
        // and d from Armor. If Armor is then below zero, HP loses d again and the boss enters
        // Damaged, so with Armor at 10 and d at 15, HP drops by 30.
        if (h.ID == 1)
        {
            PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
            Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
            Health.Armor -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);

            if(h.isParryBreak)
            {
                // A parry break during a Repel forced by hurts drops repelCounter to 7, so four
                // more hurts (8, 9, 10, 11) bring Repel back.
                if(Action == 6 && repelCounter > 10)
                {
                    repelCounter = 7;
                }
                Health.Armor-=999;
            }

            if(Health.Armor<0)
            {
                Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
                SetAction(5, false);
            }
        }
    }

    /// <summary>
    /// Searches for HitBoxInfo on the collider, its parent, grandparent and great-grandparent, then
    /// its children.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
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
            else
            {
                if (!col.transform.GetComponent<HitBoxInfo>())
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
}
