/*
 * Runs a timed horizontal dash that pushes the character each physics step until a step count runs
 * out, or until the trigger is released after a minimum time. OnEnable picks the direction and
 * whether speed is applied. FixedUpdate counts steps, steers, turns the model and hands control
 * back through ActionManager. Character 5 scales duration and power through multipliers that
 * FixedUpdate refreshes every step.
 */
using UnityEngine;

public class Action06_Dash : MonoBehaviour
{
 private PlayerBhysics Player;
 private PlayerBinput Inp;
 private ActionManager Actions;

public Vector3 StartSpeed{ get; set; }
public Vector3 MoveDir{ get; set; }
 
 

 public bool CameraFollow;
    
    private Quaternion CharRot;
    
 public Color DashColor;
 public float ColorIntensity;
 
 public ParticleSystem DashParticle;
 public AudioSource DashSource;

 [Header("Regular Dash")]
 public float DashDuration;
 public float DashPower;
 public float DashReleaseTime;

 private int Counter = 0;

 [Header("Armor Multipliers")]
 public float ArmorDashDurationMultiplier;
 public float ArmorDashPowerMultiplier;
 public ParticleSystem[] ArmorBoosters;

 [Header("Advanced")]
 public float MoveDuringDashAmm = 0.03f;

 private float dashDurationMulti = 1;
 private float dashPowerMulti = 1;


 void Awake()
 {
  Player = GetComponent<PlayerBhysics>();
  Inp = GetComponent<PlayerBinput>();
  Actions = GetComponent<ActionManager>();
  enabled=false;
 }
 /// <summary>
 /// 1 passes the dash direction to HandleGroundControl. 0 zeroes it, which happens when the stick
 /// is held and horizontal speed already exceeds the dash power.
 /// </summary>
 float affectSpeed;
 void OnEnable()
 {
  DashParticle.Play();
  DashSource.Play();

   if(Player.RawInput != Vector3.zero)
   {
    Vector3 speed = Player.rigid.velocity;
    speed.y = 0;
    var Currspeed = Vector3.Magnitude(speed);
    // dashPowerMulti still holds the value FixedUpdate last set, so this test uses the
    // armor-scaled power only after an earlier step has refreshed it.
    if(Currspeed <= DashPower * dashPowerMulti)
    {
       MoveDir = Player.RawInput;
       affectSpeed =1;
    }

    else
    {
      MoveDir = Player.RawInput;
      affectSpeed =0;
    }
    
   }
   else
   {
    affectSpeed =1;
    MoveDir = Player.PreviousInput;
   }
   var keep = MoveDir;
   keep.y = 0;
   MoveDir = keep;
   

  StartSpeed = Player.rigid.velocity;

  Counter=0;
  Inp.LockInputForAWhile(DashDuration / -0.016666f , CameraFollow);
 

  SkinEffects.EffectColor = DashColor*ColorIntensity;
  SkinEffects.Speed = 0.6f;
  Actions.Action00.CharacterAnimator.SetInteger("Action" , 6);


  if(CharcterAnimatorChange.Character == 5)
  {
    for (int i = 0; i < ArmorBoosters.Length; i++)
    {
    }
  }
 }

 public void ResetDashVariables()
 {
  Counter=0;
 }

 void FixedUpdate()
 {
   // The jump branch does not return, so the rest of this step still runs after the switch. In the
   // air, jumping spends the double jump.
   if(Inp.Rewinp.GetButtonDown("Jump"))
   {
     if(Player.Grounded)
     {
      Actions.ChangeAction(1);
      Actions.Action01.DoubleJumpAvailable = true;
     }
     else
     {
      if(Actions.Action01.DoubleJumpAvailable)
      {
       Actions.Action01.DoubleJumpAvailable = false;
       Actions.ChangeAction(1);
      }
     }

   }
   
   if(CharcterAnimatorChange.Character == 5)
{
  for (int i = 0; i < ArmorBoosters.Length; i++)
    {
      ArmorBoosters[i].Emit(1);
    }

    dashDurationMulti = ArmorDashDurationMultiplier;
    dashPowerMulti = ArmorDashPowerMultiplier;
}
else
{
 dashDurationMulti = 1;
 dashPowerMulti = 1;
}
  
  Inp.R1_Tap = false;
    
    // Subtracts the velocity along local up to get a horizontal facing. Below 0.1 the model keeps
    // its forward, so LookRotation never gets a near-zero vector. With a fixed step above about
    // 0.0101 s, the Lerp factor exceeds 1 and is clamped, so the model snaps.
    Vector3 CharLookDir = Player.rigid.velocity - transform.up * Vector3.Dot(Player.rigid.velocity, transform.up);
    if (CharLookDir.magnitude < 0.1f) CharLookDir = Actions.Action00.CharacterAnimator.transform.forward; 
    
    CharRot = Quaternion.LookRotation(CharLookDir, transform.up);
     Actions.Action00.CharacterAnimator.transform.rotation = Quaternion.Lerp(Actions.Action00.CharacterAnimator.transform.rotation, CharRot , Time.deltaTime * 99f);
   if (!Player.Grounded)
        {
            var rigidSpeed = Player.rigid.velocity;
            rigidSpeed.y = 0;
            Player.rigid.velocity = rigidSpeed;
        }

  Counter++;
  // Counter counts physics steps. For example, DashDuration 30 with a multiplier of 1.5 gives 45
  // pushing steps.
  if(Counter < DashDuration*dashDurationMulti)
  {
   MoveDir = Vector3.Normalize(MoveDir * 100f);

   
   if(Player.RawInput != Vector3.zero)
   {
     // With the default 0.03, the direction moves 3 percent of the way toward the current input
     // each step.
     MoveDir = Vector3.Lerp (MoveDir , Player.MoveInput , MoveDuringDashAmm);
   }
   Player.HandleGroundControl(DashPower*dashPowerMulti , MoveDir * affectSpeed , true);
   

  }
  else
  {
   Actions.Action00.CharacterAnimator.SetInteger("Action" , 0);
   Actions.ChangeAction(0);
  }

  // Past DashReleaseTime steps, the dash ends early once the trigger count reads zero.
  if(Counter >= DashReleaseTime && Inp.R_trigCount == 0)
  {
   Actions.Action00.CharacterAnimator.SetInteger("Action" , 0);
   Actions.ChangeAction(0);
  }


  
   ///HomingAttack Control
   Actions.Action01.HomingAttackControl();

 }
 void Update()
 {
  Actions.Action00.DoubleJumpEnabledAction0 = false;
  if(Inp.X_Tap && CharcterAnimatorChange.Character==2)
   {
    Actions.Action00.CharacterAnimator.SetTrigger("RA_Do");
    Actions.Action00.CharacterAnimator.SetInteger("Action" , -1);
   }

   Actions.Action00.GroundMisc();
 }
}
