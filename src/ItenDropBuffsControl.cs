/*
 * Runs timed speed, attack and defense buffs through static state, so other code can grant them
 * with SetBuffs and read the multipliers and flags. Each FixedUpdate counts every timer down by
 * one. BuffManager then turns a positive timer into an active multiplier, particles, a visible
 * icon and a meter fill, or resets the multiplier to 1 and hides the icon. The class also hands
 * out drop prefabs in round-robin order from the list registered at Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItenDropBuffsControl : MonoBehaviour
{

  public static GameObject[] GlobalDropList = null;

  public GameObject[] DropList;

  public PlayerBhysics Player;

  public float SpeedAmm = 1.5f;
  public ParticleSystem SpeedParticle;
  public static float SpeedAmmGlobal;
  public static float SpeedCounter;

  public float AttackAmm = 1.1f;
  public ParticleSystem AttackParticle;
  public static float AttackAmmGlobal;
  public static float AttackCounter;


  public float DefenseAmm = 0.5f;
  public ParticleSystem DefenseParticle;
  public static float DefenseAmmGlobal;
  public static float DefenseCounter;

  public static int ItenDropIndex;



  /// <summary>
  /// Start publishes this instance's drop list and clears every timer and flag. With several
  /// instances, the last one to start wins.
  /// </summary>
  void Start()
  {
    GlobalDropList = DropList;

    SpeedCounter = 0;

    AttackCounter = 0;

    DefenseCounter = 0;


    SpeedBuffed = false;
    DefenseBuffed = false;
    AttackBuffed = false;

  }


  void FixedUpdate()
  {

    // Counters keep falling below zero while inactive; BuffManager only checks whether they are
    // positive.
    SpeedCounter--;
    AttackCounter--;
    DefenseCounter--;

    BuffManager();

  }



  public GameObject SpeedIcon;
  public Image SpeedMetter;

  public GameObject AttackIcon;
  public Image AttackMetter;

  public GameObject DeffenseIcon;
  public Image DeffenseMetter;


  public static bool SpeedBuffed;
  public static bool DefenseBuffed;
  public static bool AttackBuffed;


  void BuffManager()
  {

    if (SpeedCounter > 0)
    {


      // The extra push applies only when the player is grounded, in action 0, and below the buff
      // speed threshold. It adds velocity along the current heading, scaled by the input magnitude
      // and the multiplier.
      if (Player && Player.Grounded && Player.Actions.Action == 0 && Player.SpeedMagnitude < Player.SpeedBuffEffectThreshold)
      {

        float inputAmount = Player.MoveInput.magnitude;

        Vector3 targetVel = Player.rigid.velocity.normalized * inputAmount;

        Player.AddVelocity(targetVel * SpeedAmmGlobal);

      }

      SpeedBuffed = true;
      SpeedParticle.Emit(1);
      SpeedAmmGlobal = SpeedAmm;

      SpeedIcon.SetActive(true);
      // The fill is the remaining share of the 1000-step speed duration, so 250 steps left shows a
      // quarter-full meter.
      SpeedMetter.fillAmount = SpeedCounter / 1000;
    }

    else
    {

      SpeedBuffed = false;

      SpeedAmmGlobal = 1f;
      SpeedIcon.SetActive(false);
    }


    if (AttackCounter > 0)
    {

      AttackBuffed = true;

      AttackParticle.Emit(1);
      AttackAmmGlobal = AttackAmm;

      AttackIcon.SetActive(true);
      // Attack and defense last 2000 steps, so their meters divide by 2000.
      AttackMetter.fillAmount = AttackCounter / 2000;

    }


    else
    {
      AttackBuffed = false;

      AttackAmmGlobal = 1f;
      AttackIcon.SetActive(false);
    }


    if (DefenseCounter > 0)
    {
      DefenseBuffed = true;


      DefenseParticle.Emit(1);
      DefenseAmmGlobal = DefenseAmm;


      DeffenseIcon.SetActive(true);
      DeffenseMetter.fillAmount = DefenseCounter / 2000;

    }

    else
    {
      DefenseBuffed = false;

      DefenseAmmGlobal = 1f;
      DeffenseIcon.SetActive(false);
    }

  }

  /// <summary>
  /// Granting a buff that is already active restarts its timer at full length instead of extending
  /// it.
  /// </summary>
  public static void SetBuffs(bool speed, bool attack, bool defense)
  {

    if (speed)
    {

      SpeedCounter = 1000f;

    }

    if (attack)
    {

      AttackCounter = 2000f;

    }

    if (defense)
    {

      DefenseCounter = 2000f;

    }

  }

  public static GameObject GetDropIten()
  {


    // GlobalDropList must already be set by Start. The index wraps to zero after the last entry,
    // so with three drops the calls return entries 0, 1, 2, 0.
    GameObject drop = GlobalDropList[ItenDropIndex];

    ItenDropIndex++;

    if (ItenDropIndex >= GlobalDropList.Length)
    {
      ItenDropIndex = 0;
    }


    return drop;
  }


}
