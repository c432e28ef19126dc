/*
 * Runs a multi-part boss as a step-counted action machine. FixedUpdate dispatches on Action; each
 * action fires its animator trigger once and, after a fixed number of steps, hands over to
 * NextAction, which walks ActionList in a loop. After the action runs, the same step checks the
 * three EnemyHealth parts. A hand at zero HP breaks its shield side with explosions and forces the
 * damage action, the head's HitEn is enabled only once both shields are off, and head HP at zero
 * forces the dying action that ends in Kill. If the player's HP reaches zero, FullReset restores
 * everything.
 */
using UnityEngine;

#pragma warning disable 649 // Variable '...' is never assigned to, and will always have its default value null


public class GuardianStateMachine : MonoBehaviour {

    //idle,swipe1,swipe2,swipe3

    public Animator Anim;

    public int HandsLayer = 1;
    public int ShakeLayer = 2;
    public int HeadLayer;

    /// <summary>
    /// Action numbers that NextAction plays in order, wrapping to the start. An entry outside 0–7
    /// hits the default case, so Counter never advances; an empty list throws on the first advance.
    /// </summary>
    public int[] ActionList;

    /// <summary>
    /// Divisor that turns the player's offset into head-look animator values.
    /// </summary>
    public float HeadLookForce;

    [Header("HealthStuff")]

    public MeshRenderer Shield_L;
    public MeshRenderer Shield_R;

    public EnemyHealth LeftHand;
    public EnemyHealth RightHand;
    public EnemyHealth Head;

    bool IsDead;
    float DeathCount;

    public Transform ExplosionSpotHand_L;
    public Transform ExplosionSpotHand_R;

    public float ExplosionRange = 1;
    /// <summary>
    /// The dying action spawns one explosion every ExplosionFreq + 1 steps, since the counter must
    /// exceed ExplosionFreq.
    /// </summary>
    float ExplosionCounter;
    public float ExplosionFreq = 10;

    /// <summary>
    /// Intact pieces (L, R) and broken pieces (LF, RF) are swapped when a side breaks, and swapped
    /// back by FullReset.
    /// </summary>
    public Transform Head_Thing_L;
    public Transform Head_Thing_LF;

    public Transform Head_Thing_R;
    public Transform Head_Thing_RF;

    

    public GameObject Explosion;

    public Transform HeadPos;

    /// <summary>
    /// Position in ActionList of the action NextAction will pick next.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Current action number, which FixedUpdate dispatches on each step.
    /// </summary>
    public int Action { get; set; }

    /// <summary>
    /// Fixed steps spent in the current action, cleared on every change; each limit below is a step
    /// count.
    /// </summary>
    public float Counter { get; set; }

    /// <summary>
    /// False right after an action change; the action's first step fires its trigger and sets it to
    /// true.
    /// </summary>
    public bool TrigAction { get; set; }


    public ActivateBoss ActivateScript;

    public Animator DoorAnimator;

    // Use this for initialization
    void Start () {
        TrigAction = false;
        // The head's HitEn starts off, and KillSide turns it on only when both shields are gone.
        Head.GetComponent<HitEn>().enabled = false;
    }
	
	void FixedUpdate () {
        switch(Action)
        {
            case 0:
                Action00_Idle();
                break;

            case 1:
                Action01_Swipe();
                break;

            case 2:
                Action02_SwipeTwice();
                break;

            case 3:
                Action03_LazerSide();
                break;

            case 4:
                Action04_LazerForward();
                break;

            case 5:
                Action05_Explode();
                break;

            case 6:
                Action06_Damage();
                break;

            case 7:
                Action07_Die();
                break;


            default:
                break;
        }

        //check health status

        if (LeftHand.HP <= 0 && Shield_L.enabled)
        {
            // The Shield enabled check makes each side break only once; it stays broken until
            // FullReset turns the shield back on.
            KillSide(true);
        }

        if (RightHand.HP <= 0 && Shield_R.enabled)
        {
            KillSide(false);
        }

        if(Head.HP <= 0 && Action != 7)
        {
            // Checking Action != 7 keeps the forced dying action from restarting its counter on
            // every step.
            ForceAction(7, true);
        }

        SetHeadLook();


        if(PlayerHealthAndStats.PlayerHP <= 0)
        {
            // This runs after the checks above on every step while the player's HP is zero or
            // less, so it overrides any action forced earlier in the same step.
            FullReset(); //you die,reset enemy
        }
    }

    /// <summary>
    /// Undoes KillSide and the head check: both shields go back on with their broken children
    /// hidden, the head's HitEn is off, and the boss idles from the start of ActionList. The intact
    /// head pieces are shown and all three HP values return to MaxHealth. Both ActivateBoss
    /// references then get DoYourThing(false).
    /// </summary>
    void FullReset()
    {
        Shield_L.enabled = true;
        Shield_L.transform.GetChild(0).gameObject.SetActive(false);

        Shield_R.enabled = true;
        Shield_R.transform.GetChild(0).gameObject.SetActive(false);
        Head.GetComponent<HitEn>().enabled = false;

        ForceAction(0, true);

        Head_Thing_L.gameObject.SetActive(true);
        Head_Thing_LF.gameObject.SetActive(false);
        Head_Thing_R.gameObject.SetActive(true);
        Head_Thing_RF.gameObject.SetActive(false);

        RightHand.HP = RightHand.MaxHealth;
        LeftHand.HP = LeftHand.MaxHealth;

        Head.HP = Head.MaxHealth;

        //run the unstart
        ActivateScript.DoYourThing(false);

        GetComponent<ActivateBoss>().DoYourThing(false);
    }

    /// <summary>
    /// Sends the player's world offset on x and y, scaled down; with the player 6 units to the
    /// right and HeadLookForce 3, HeadLookX is 2. A HeadLookForce of 0 gives infinity or NaN.
    /// </summary>
    void SetHeadLook()
    {
        //X
        float X = PlayerBhysics.PlayerTransform.position.x - transform.position.x;

        //Y
        float Y = PlayerBhysics.PlayerTransform.position.y - transform.position.y;


        Anim.SetFloat("HeadLookX", X / HeadLookForce);
        Anim.SetFloat("HeadLookY", Y / HeadLookForce);
    }

    /// <summary>
    /// The two sides differ. The left side ends with a 0.03 hit lag and keeps Index. The right side
    /// adds two EnemyAttacks explosions and resets Index to 0. In both cases the head's HitEn is
    /// updated after the break.
    /// </summary>
    void KillSide(bool isLeft)
    {
        
        if(isLeft)
        {
            if(Shield_L.GetComponent<MeshRenderer>().enabled)
            {
                for(int i = 0; i < 5; i++)
                {
                    GameObject g = Instantiate(Explosion, RandomPositionWithRange(ExplosionSpotHand_L, ExplosionRange), HeadPos.rotation);
                    // The volume goes on the root AudioSource if there is one, otherwise on the
                    // first AudioSource found in the children.
                    if (g.GetComponent<AudioSource>())
                        g.GetComponent<AudioSource>().volume = 0.1f;
                    else
                        g.GetComponentInChildren<AudioSource>().volume = 0.1f;
                }

                for(int i = 0; i < 5; i++)
                {
                    GameObject g = Instantiate(Explosion, RandomPositionWithRange(Head_Thing_L, ExplosionRange), HeadPos.rotation);
                    if (g.GetComponent<AudioSource>())
                        g.GetComponent<AudioSource>().volume = 0.1f;
                    else
                        g.GetComponentInChildren<AudioSource>().volume = 0.1f;
                }

                Head_Thing_L.gameObject.SetActive(false);
                Head_Thing_LF.gameObject.SetActive(true);

                HedgeCamera.Shakeforce = 2f;

                Shield_L.enabled = false;
                Shield_L.transform.GetChild(0).gameObject.SetActive(true);
                // Interrupts the current action with the damage action; false keeps Index, so the
                // list resumes where it was.
                ForceAction(6, false);

                TimeControl.HitLag(0.03f);
            }
        }
        else
        {
            if (Shield_R.GetComponent<MeshRenderer>().enabled)
            {
                for (int i = 0; i < 5; i++)
                {
                    GameObject g = Instantiate(Explosion, RandomPositionWithRange(ExplosionSpotHand_R, ExplosionRange), HeadPos.rotation);
                    if (g.GetComponent<AudioSource>())
                        g.GetComponent<AudioSource>().volume = 0.1f;
                    else
                        g.GetComponentInChildren<AudioSource>().volume = 0.1f;
                }

                for (int i = 0; i < 5; i++)
                {
                    GameObject g = Instantiate(Explosion, RandomPositionWithRange(Head_Thing_R, ExplosionRange), HeadPos.rotation);
                    if (g.GetComponent<AudioSource>())
                        g.GetComponent<AudioSource>().volume = 0.1f;
                    else
                        g.GetComponentInChildren<AudioSource>().volume = 0.1f;
                }

                GetComponent<EnemyAttacks>().CreateExplosionAtTransform(ExplosionSpotHand_R);
                GetComponent<EnemyAttacks>().CreateExplosionAtTransform(Head_Thing_R);

                Head_Thing_R.gameObject.SetActive(false);
                Head_Thing_RF.gameObject.SetActive(true);

                HedgeCamera.Shakeforce = 2f;

                Shield_R.enabled = false;
                Shield_R.transform.GetChild(0).gameObject.SetActive(true);
                // True here sends the list back to its first entry after the damage action.
                ForceAction(6,true);
            }
        }

        // The head opens only when neither shield renderer is enabled, so breaking the second side
        // is what exposes it.
        if(Shield_L.enabled || Shield_R.enabled)
        {
            Head.GetComponent<HitEn>().enabled = false;
        }
        else
        {
            Head.GetComponent<HitEn>().enabled = true;
        }
          
    }



    /// <summary>
    /// Sets TrigAction without any animator trigger, then waits 120 steps, which is 2.4 s with a
    /// 0.02 s fixed step.
    /// </summary>
    void Action00_Idle()
    {
        Counter += 1;


        if(TrigAction == false)
        {
            TrigAction = true;
        }


        if (Counter > 120)
        {
            NextAction();
        }
    }

    /// <summary>
    /// Each action follows the same pattern: the first step after a change fires one trigger, and
    /// NextAction runs when Counter passes the limit, here on step 121.
    /// </summary>
    void Action01_Swipe()
    {
        Counter += 1;


        if (TrigAction == false)
        {
            Anim.SetTrigger("HA_Swipe01");
            TrigAction = true;
        }

        if (Counter > 120)
        {
            NextAction();
        }
    }


    /// <summary>
    /// The shortest action; it hands over on step 61.
    /// </summary>
    void Action02_SwipeTwice()
    {

        Counter += 1;

        if(TrigAction == false)
        {
            Anim.SetTrigger("HA_Swipe02");

            TrigAction = true;
        }

        if(Counter > 60)
        {
            NextAction();
        }
    }

    /// <summary>
    /// Both laser actions and the damage action hand over on step 201.
    /// </summary>
    void Action03_LazerSide()
    {
        Counter += 1;

        if(TrigAction == false)
        {
            Anim.SetTrigger("HA_LazerSide");

            TrigAction = true;
        }


        if(Counter>200)
        {
            NextAction();
        }
    }


    void Action04_LazerForward()
    {
        Counter += 1;

        if (TrigAction == false)
        {
            Anim.SetTrigger("HA_LazerForward");

            TrigAction = true;
        }

        if (Counter > 200)
        {
            NextAction();
        }
    }

    void Action05_Explode()
    {
        Counter += 1;

        if(TrigAction == false)
        {
            Anim.SetTrigger("HA_Explode");

            TrigAction = true;
        }

        if(Counter>120)
        {
            NextAction();
        }
    }

    /// <summary>
    /// Entered through ForceAction from KillSide; after 201 steps NextAction resumes the list at
    /// the current Index.
    /// </summary>
    void Action06_Damage()
    {
        Counter += 1;


        if(TrigAction == false)
        {
            Anim.SetTrigger("HA_Damage");
            TrigAction = true;
        }


        if (Counter > 200)
        {
            NextAction();
        }
    }

    /// <summary>
    /// Fires the damage and cry triggers and a 0.5 hit lag once. It then spawns a double-size
    /// explosion every ExplosionFreq + 1 steps; with 10 that is steps 11, 22, up to 198, 18 in all.
    /// On step 201 it opens the door and calls Kill.
    /// </summary>
    void Action07_Die()
    {
        Counter += 1;

        if(TrigAction == false)
        {
            Anim.SetTrigger("HA_Damage");
            Anim.SetTrigger("Head_Cry");

            TrigAction = true;

            TimeControl.HitLag(0.5f);
        }

        DeathCount += 1;
        ExplosionCounter += 1;

        if(ExplosionCounter > ExplosionFreq)
        {
            ExplosionCounter = 0;
            //make LotsOf EXPLOOOOOOOOOSIONS
            GameObject g = Instantiate(Explosion,RandomPositionWithRange(this.transform, ExplosionRange), HeadPos.rotation);
            g.transform.localScale *= 2f;
            HedgeCamera.Shakeforce = 0.3f;
        }

        if (Counter > 200)
        {
            DoorAnimator.SetTrigger("Start");
            Kill();
        }
    }


    /// <summary>
    /// Jumps straight to an action. ResetActions true also rewinds Index, so the next NextAction
    /// picks ActionList[0].
    /// </summary>
    void ForceAction(int action, bool ResetActions)
    {
        Action = action;
        Counter = 0;
        TrigAction = false;

        if(ResetActions)
        Index = 0;
    }

    /// <summary>
    /// With ActionList {1, 3, 0}, Index 0 gives 1, then 3, then 0. At Index 3 it wraps to 1 and
    /// sets Index to 1, so 3 follows next.
    /// </summary>
    void NextAction()
    {
        Counter = 0;
        TrigAction = false;

        // When the list is used up, it starts over with its first entry.
        if(Index < ActionList.Length)
        {
            Action = ActionList[Index];
            Index += 1;
        }
        else
        {
            Action = ActionList[0];
            Index = 1;
        }
    }

    /// <summary>
    /// Offsets pos.position by an independent random value in [-Range, Range] on each axis, so the
    /// points fall in a cube rather than a sphere.
    /// </summary>
    public static Vector3 RandomPositionWithRange(Transform pos, float Range)
    {
        float x = Random.Range(-Range, Range);
        float y = Random.Range(-Range, Range);
        float z = Random.Range(-Range, Range);

        Vector3 v = new Vector3(x, y, z);

        return v + pos.position;
    }

    /// <summary>
    /// Spawns 10 explosions at four times scale with volume 0.1 and shake 2, then destroys the
    /// whole boss object.
    /// </summary>
    void Kill()
    {
        //make more EXPLOSION

        for(int i = 0; i < 10; i++)
        {
            GameObject g = Instantiate(Explosion, RandomPositionWithRange(this.transform, ExplosionRange), HeadPos.rotation);
            g.transform.localScale *= 4f;

            if (g.GetComponent<AudioSource>())
                g.GetComponent<AudioSource>().volume = 0.1f;
            else
                g.GetComponentInChildren<AudioSource>().volume = 0.1f;

            HedgeCamera.Shakeforce = 2f;
        }

        Destroy(this.gameObject);
    }
}
