/*
 * Runs a boss that cycles through a list of attacks, shows hit shake and parry reactions, and
 * plays a timed death sequence. FixedUpdate fires the current action's trigger once the animator's
 * IsIdle bool is set. It counts idle steps, and after IdleDuration it clears IsIdle and takes the
 * next action from ActionList. Hits arrive through the Hit flags, which are cleared once read. At
 * zero HP the first step plays the Kill burst, and later steps run DeadActions until the stage end
 * flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GorilStateMachine : MonoBehaviour
{
    // Object references

    private int Counter;
    public int IdleDuration = 128;
    public Animator Anim;
    public int ShakeLayer;

    bool StateStarted;

    // Action decideing Variables

    public int Action;
    int Index;
    public int[] ActionList;
    public EnemyHealth HpScript;



    //Action Variables
    bool dead;
    public GameObject Explosion;
    int ExploCount;
    public float AnimatorSpeed = 0.7f;
    public int ExplosionFreq = 4;
    public int DeadCount;
    public Transform ExplosionPos;


    //End Stage/Die Variables
    public float ExplosionRange = 5f;

    public HitEnemyVariables Hit { get; set; }
    // Start is called before the first frame update
    void Start()
    {
        Hit = new HitEnemyVariables();
        Counter = 0;
        Anim.speed = AnimatorSpeed;
    }

    void FixedUpdate()
    {
        // StateStarted lets each action fire its trigger only once; NextAction clears it again.
        if (!StateStarted)
        {
            if (Anim.GetBool("IsIdle"))
            {
                DoState();
            }
        }

        if (Anim.GetBool("IsIdle"))
        {
            IdleState();
        }

        // Fades the shake layer by 0.05 per step, and a hit sets it back to 1.
        Anim.SetLayerWeight(ShakeLayer, Anim.GetLayerWeight(ShakeLayer) - 0.05f);
        if (Hit.Hit)
        {
            Hit.Hit = false;
            Anim.SetLayerWeight(ShakeLayer, 1f);
            if (Hit.Parryed)
            {
                Anim.SetTrigger("Parry");
                TimeControl.HitLag(0.2f);

            }
        }

        if (HpScript.HP <= 0)
        {
            // dead makes the one-time death effects run on the first step only.
            if (!dead)
            {
                TimeControl.SlowDown(1.0f, 0.1f);
                Anim.SetTrigger("Die");
                dead = true;
                Kill();
            }
            else
            {
                DeadActions();
            }
        }


    }
    /// <summary>
    /// ExploCount and DeadCount rise together, and ExploCount resets at ExplosionFreq. With a
    /// frequency of 4, explosions spawn at DeadCount 4, 8 and so on up to 116, 29 in all. Once
    /// DeadCount passes 300, EndStage is set on every step.
    /// </summary>
    void DeadActions()
    {
        ExploCount++;
        DeadCount++;
        if (ExploCount >= ExplosionFreq && DeadCount < 120)
        {
            Vector3 Pos = GuardianStateMachine.RandomPositionWithRange(ExplosionPos, ExplosionRange);
            GameObject Exp = Instantiate(Explosion, Pos, Quaternion.identity);
            Exp.transform.localScale *= 10;
            HedgeCamera.Shakeforce = 4.0f;
            ExploCount = 0;
        }

        if (DeadCount > 300)
        {
            BossFightBehaviour.EndStage = true;
        }

    }
    void IdleState()
    {
        Counter++;
        if (Counter >= IdleDuration)
        {
            Anim.SetBool("IsIdle", false);
            NextAction();
        }

    }

    void DoState()
    {
        StateStarted = true;
        switch (Action)
        {
            case 0:

                Anim.SetTrigger("HA_PunchF");
                break;
            case 1:
                Anim.SetTrigger("HA_PunchS");
                break;
            case 2:
                Anim.SetTrigger("HA_LazerSide");
                break;
            case 3:
                Anim.SetTrigger("HA_LazerForward");
                break;
            case 4:
                Anim.SetTrigger("HA_PunchHard");
                break;



            // An unknown action value sets IsIdle at once, so the boss idles for IdleDuration and
            // then moves on.
            default:
                Anim.SetBool("IsIdle", true);
                break;


        }
    }
    void NextAction()
    {
        // ActionList needs at least one entry, because the wrap reads index 0.
        Counter = 0;
        StateStarted = false;
        Anim.ResetTrigger("Parry");
        // Past the end of the list, it starts over with its first entry.
        if (Index < ActionList.Length)
        {
            Action = ActionList[Index];
            Index++;
        }
        else
        {
            Action = ActionList[0];
            Index = 1;
        }
    }

    void Kill()
    {
        // Spawns ten explosions around the boss at ten times their scale. Each one's sound is set
        // to 0.1 volume, on the prefab root or on a child.
        for (int i = 0; i < 10; i++)
        {

            Vector3 Pos = GuardianStateMachine.RandomPositionWithRange(transform, ExplosionRange);
            GameObject Exp = Instantiate(Explosion, Pos, ExplosionPos.rotation);

            Exp.transform.localScale *= 10;
            if (Exp.GetComponent<AudioSource>())
            {
                Exp.GetComponent<AudioSource>().volume = 0.1f;
            }

            else
            {
                Exp.GetComponentInChildren<AudioSource>().volume = 0.1f;

            }
            HedgeCamera.Shakeforce = 2.0f;

        }
    }
}

/// <summary>
/// A plain holder for hit state that GorilStateMachine polls on every step and clears after
/// reading.
/// </summary>
public class HitEnemyVariables : MonoBehaviour
{
    public float HitAmmount;
    public bool Hit;
    public bool Parryed;
}
