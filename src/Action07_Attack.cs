/*
 * Drives a chained melee attack. FixedUpdate counts physics steps, buffers light or heavy presses
 * and fires animator triggers to chain or end the combo. Update pulls the character toward a
 * homing target and sets the attack animation state; when NewSystem is off, it also runs a
 * tap-driven chain timed in seconds. Both paths leave through ActionManager.ChangeAction: to 0
 * when the combo ends or stalls, and to 1 on a grounded jump. Per-character bool arrays are
 * indexed by CharcterAnimatorChange.Character, so they must cover every index in use.
 */
using UnityEngine;
using UnityEngine.Events;

public class Action07_Attack : MonoBehaviour
{ 
 public PlayerBhysics Player;
 public ActionManager Actions;
 public Animator CharacterAnimator;
 public PlayerBinput Inp;
 public bool StopMovement = true;
 public float SpeedDrag = 1.5f;
 public float EdgySpeedDrag = 1.1f;
 public bool ReadyForInput;
 public bool ReadyForNextAttack;
 public bool GoToNextAttack;
 public Color AttackShine;
 public float ShineIntensity;
 public float ShineSpeed = 1;
 
 public float FacingAmmount;
 public float EnemyDistance;

 private float count;
 private int AttackType;

 /// <summary>
 /// Indexed by the current character index. A true entry lets Update steer toward the homing
 /// target.
 /// </summary>
 public bool[] CharactersThatFace;
 public bool[] StopIfThisCharacter;

 /// <summary>
 /// Physics steps since the current attack started. It returns to 0 whenever the next attack is
 /// fired or the combo ends.
 /// </summary>
 int attackStep;

 int unstuck;
 bool bufferX, bufferY;

 public bool ResetDirection{ get; set; }
 public bool EarlyMove{ get; set; }
 public float speedDragLerp{ get; set; }




 [Header("NewSystem")]
 public bool NewSystem=true;
 public bool UseDefaults = true;
 public int NextAttackTime{ get; set; }
 public int EndAttackTime{ get; set; }
 public int BufferStartTime{ get; set; }
 public int D_NextAttackTimeDefault = 25;
 public int D_EndAttackTimeDefault = 60;
 public int D_BufferStartTimeDefault = 15;
 /// <summary>
 /// FixedUpdate applies the drag only while this is above 0. OnEnable sets it to 10 and each step
 /// adds one.
 /// </summary>
 [HideInInspector] public int DragResetTime = 10;

    /// <summary>
    /// Resets Variables at action start
    /// </summary>
 public void ResetVariables()
 {
  Player = GetComponent<PlayerBhysics>(); 
  Actions = GetComponent<ActionManager>();

  ReadyForInput = false;
  ResetDirection = true;
  ReadyForNextAttack = false;
  GoToNextAttack = false;
  EarlyMove = false; 
  speedDragLerp = 1;
  attackStep = 0;
  bufferX = false;
  bufferY = false;
  ResetAttackVars();
 }

 void OnEnable()
 {
  DragResetTime = 10;
  count = 0;
 }
 /// <summary>
 /// Reset to 1 each physics step. PushAwayMulti increments it so repeated calls in one step push
 /// less each time.
 /// </summary>
 int ammount;
 void FixedUpdate()
 {
  Actions.Action00.StopGroundLayer();
  ammount = 1;
  DragResetTime++;
   if(NewSystem)
   {
        CharacterAnimator.SetBool("InWall" , false);
        CharacterAnimator.ResetTrigger("ForceJump");
        CharacterAnimator.ResetTrigger("Skid");

     // Counts consecutive steps where a chain trigger stays set. After 10 such steps the attack is
     // abandoned to action 0.
     if(CharacterAnimator.GetBool("Next_Finisher") || CharacterAnimator.GetBool("Next_Attack") )
     {
      unstuck++;
     }
      else
     {
      unstuck=0;
     }
      if(unstuck >= 10)
     {
      unstuck=0;
      Actions.ChangeAction(0);
     }

      if(attackStep==0)
      if(Player.RawInput.sqrMagnitude > 0.1f)
      {
       ForceSkinDir();
      }

    attackStep++;
      if(UseDefaults)
      {

      // From step 16 with the default of 15, a light or heavy press is remembered. A later press
      // replaces an earlier one, and presses before then are dropped.
      if(attackStep > D_BufferStartTimeDefault && Inp.Rewinp.GetButtonDown("AttackLight"))
       {
        bufferX = true;
        bufferY = false;
       }
       else
       if(attackStep > D_BufferStartTimeDefault && Inp.Rewinp.GetButtonDown("AttackHeavy"))
       {
        bufferX = false;
        bufferY = true;
       }



     

       // For example, with defaults a light press at step 20 fires Next_Attack at step 26. All
       // four triggers are cleared first, so no stale trigger fires a second transition.
       if(attackStep > D_NextAttackTimeDefault && bufferX)
       {
        attackStep=0;
        bufferX = false;
        bufferY = false;

        UseDefaults = true;
        CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
        CharacterAnimator.ResetTrigger("Start_Attack");
        CharacterAnimator.ResetTrigger("Next_Finisher");
        CharacterAnimator.ResetTrigger("Next_Attack");
        CharacterAnimator.SetTrigger("Next_Attack");

       ResetAttackVars();
       }
       else
       if(attackStep > D_NextAttackTimeDefault && bufferY)
       {
        attackStep=0;
        bufferX = false;
        bufferY = false;

        UseDefaults = true;
        CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
        CharacterAnimator.ResetTrigger("Start_Attack");
        CharacterAnimator.ResetTrigger("Next_Finisher");
        CharacterAnimator.ResetTrigger("Next_Attack");

        CharacterAnimator.SetTrigger("Next_Finisher");


       ResetAttackVars();

       }



      // With nothing buffered by step 60 under the defaults, the combo ends.
      if(attackStep >= D_EndAttackTimeDefault)
       {
       attackStep=0;
        bufferX = false;
        bufferY = false;

        UseDefaults = true;
        ResetAttackVars();
        CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
        CharacterAnimator.ResetTrigger("Start_Attack");
        CharacterAnimator.ResetTrigger("Next_Finisher");
        CharacterAnimator.ResetTrigger("Next_Attack");

        CharacterAnimator.SetInteger("Action"  , 0);
        Actions.ChangeAction(0);
       }
      }
      else
      {

      // Custom timings from the properties are used only while UseDefaults is false. Every
      // transition sets it back to true and restores the defaults, so custom timings last one
      // attack.
      if(attackStep > BufferStartTime && Inp.Rewinp.GetButtonDown("AttackLight"))
       {
        bufferX = true;
        bufferY = false;
       }
       else
       if(attackStep > BufferStartTime && Inp.Rewinp.GetButtonDown("AttackHeavy"))
       {
        bufferX = false;
        bufferY = true;
       }



     

       if(attackStep > NextAttackTime && bufferX)
       {
        attackStep=0;
        bufferX = false;
        bufferY = false;

        UseDefaults = true;
        CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
        CharacterAnimator.ResetTrigger("Start_Attack");
        CharacterAnimator.ResetTrigger("Next_Finisher");
        CharacterAnimator.ResetTrigger("Next_Attack");
        CharacterAnimator.SetTrigger("Next_Attack");

       ResetAttackVars();
       }
       else
       if(attackStep > NextAttackTime && bufferY)
       {
        attackStep=0;
        bufferX = false;
        bufferY = false;

        UseDefaults = true;
        CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
        CharacterAnimator.ResetTrigger("Start_Attack");
        CharacterAnimator.ResetTrigger("Next_Finisher");
        CharacterAnimator.ResetTrigger("Next_Attack");

        CharacterAnimator.SetTrigger("Next_Finisher");


       ResetAttackVars();

       }



      if(attackStep >= EndAttackTime)
       {
       attackStep=0;
        bufferX = false;
        bufferY = false;

        UseDefaults = true;
        ResetAttackVars();
        CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
        CharacterAnimator.ResetTrigger("Start_Attack");
        CharacterAnimator.ResetTrigger("Next_Finisher");
        CharacterAnimator.ResetTrigger("Next_Attack");

        CharacterAnimator.SetInteger("Action"  , 0);
        Actions.ChangeAction(0);
       }
      }
    
       if(Objects_Interaction.OnBigBox)
       {
        PushAway();
       }
       if(Objects_Interaction.OnBigBox2)
       {
        PushAway();
       }
       
   }

    // This divides velocity every physics step; SpeedDrag 1.5 leaves about 13 percent of the speed
    // after five steps. It runs whether or not NewSystem is on.
    if(StopMovement && StopIfThisCharacter[CharcterAnimatorChange.Character] && DragResetTime > 0)
   {
    Player.rigid.velocity /= SpeedDrag;
   }


 if(Inp.Rewinp.GetButtonDown("Jump") && Player.Grounded)
   {
   CharacterAnimator.SetTrigger("StartJump");
    Actions.ChangeAction(1);
    
   }

     Actions.Action01.HomingAttackControl();

 }

 public void PushAway()
 {
  // Halves speed, then moves the character away from the target by at most 0.032 units. A target 5
  // units away gives 0.032; one 0.5 units away gives 0.016, since the offset is clamped to length
  // 1 first.
  Player.rigid.velocity /= 2;
  if(HomingAttackControl.TargetObject)
  {
    Vector3 HomingDir = HomingAttackControl.TargetObject.transform.position - transform.position;
    HomingDir = Vector3.ClampMagnitude(HomingDir, 1.0f);
    HomingDir *= 0.032f;
    
    transform.position -= HomingDir;
  }
 }
 public void PushAwayMulti()
 {
  // The first call in a step divides the offset by 2, giving at most 0.013 units. The second
  // divides it by 3.
  Player.rigid.velocity /= 10;
  ammount++;
    if(HomingAttackControl.TargetObject)
  {
    Vector3 HomingDir = HomingAttackControl.TargetObject.transform.position - transform.position;
    HomingDir = Vector3.ClampMagnitude(HomingDir, 1.0f);
    HomingDir *= 0.026f;
    HomingDir /= ammount;
    transform.position -= HomingDir;
  }
 }
 void Update()
 {
  if(Player.MoveInput != Vector3.zero)
  Actions.Action00.PrevSpeed = Player.rigid.velocity; 

     if(HomingAttackControl.TargetObject &&  CharactersThatFace[CharcterAnimatorChange.Character])
   { 
    Vector3 ObjectPosition = HomingAttackControl.TargetObject.transform.position;
    Vector3 HomingDir = ObjectPosition - transform.position ;
    
    
    var normalized = HomingDir.normalized;
    // RawInput is not normalized, so a partly pressed stick lowers the dot as well as turning away
    // from the target.
    var dot      = Vector3.Dot( normalized ,Player.RawInput); 
  

    // With no stick input the model faces its velocity. If the target is beyond EnemyDistance, the
    // character is pulled toward it, gaining 2 units of speed per frame.
    if(Player.RawInput == Vector3.zero)
    {
     ForceSkinDir();
    if(Vector3.Distance(ObjectPosition , transform.position) > EnemyDistance)
    {
     Player.MoveInput = HomingDir;
     Player.rigid.velocity += HomingDir.normalized * 2f;
     }
    }
  else 
    if(dot > FacingAmmount)
    {
     if(Vector3.Distance(ObjectPosition , transform.position) > EnemyDistance)
    {
     
      Player.MoveInput = HomingDir;
      Player.rigid.velocity +=   HomingDir.normalized * 2f;
    }
     
    }
     

   }

      else
     if(HomingAttackControl.TargetObject &&  CharactersThatFace[CharcterAnimatorChange.Character])
   { 
    Vector3 ObjectPosition = HomingAttackControl.TargetObject.transform.position;
    Vector3 HomingDir = ObjectPosition - transform.position ;
    if(Player.RawInput == Vector3.zero)
    {
     ForceSkinDir();
    if(Vector3.Distance(ObjectPosition , transform.position) > EnemyDistance)
    {
     Player.MoveInput = HomingDir;
     Player.rigid.velocity += HomingDir.normalized * 0.01f;
     }
    }
   }
   


   Actions.Action00.CharacterAnimator.SetLayerWeight(6 , 0);
   CharacterAnimator.SetBool("InWall" , false);
  CharacterAnimator.SetInteger("Action" , 7);
   if(!NewSystem)
   {
   if(StopMovement){
       if(CharcterAnimatorChange.Character != 99)
       {
        if(CharcterAnimatorChange.Character != 2)
        {
        // speedDragLerp starts at 1 from ResetVariables and eases toward the character's divisor.
        // Character 2 uses EdgySpeedDrag instead, and character 99 is slowed only when
        // Bike_BoostAmmount is zero or less.
        speedDragLerp = Mathf.Lerp (speedDragLerp , SpeedDrag , Time.deltaTime * 0.8f); 
        Player.rigid.velocity /= speedDragLerp;
        }
        else
        {
        speedDragLerp = Mathf.Lerp (speedDragLerp , EdgySpeedDrag , Time.deltaTime * 0.8f); 
        Player.rigid.velocity /= speedDragLerp;
        }
       }
       else
       {
        if(Action00_Regular.Bike_BoostAmmount <= 0)
        {
        speedDragLerp = Mathf.Lerp (speedDragLerp , SpeedDrag , Time.deltaTime * 0.8f); 
        Player.rigid.velocity /= speedDragLerp;
        }
       }
   }
   
   // With EarlyMove set, a tap plays the shine and moves straight to the next attack. Under
   // ReadyForInput, a tap only queues it for GoToNext.
   if(EarlyMove)
   {
    if(Inp.X_Tap)
    {
     count=0;
     SkinFX();
     AttackType = 0;
     ReadyForNextAttack = true;
     ReadyForInput = false;
     EarlyMove = false;
     
     GoToNext();
    }
    else
    if(Inp.Y_Tap)
    {
      count=0;
      SkinFX();
      AttackType = 1;
     ReadyForNextAttack = true;
     ReadyForInput = false;
     EarlyMove = false;

    GoToNext();
    }
    
   }

   if(ReadyForInput)
   {
    if(Inp.X_Tap)
    {
     count=0;

     AttackType = 0;
     ReadyForNextAttack = true;
     ReadyForInput = false;
     
    }
    else
    if(Inp.Y_Tap)
    {
      count=0;
      AttackType = 1;
     ReadyForNextAttack = true;
     ReadyForInput = false;

    
    }
    
   }
   


   if(GoToNextAttack)
   {
     GoToNext();
   }

   // count is in seconds and restarts on each accepted tap. More than 2 seconds without one ends
   // the attack.
   count = count + Time.deltaTime;
   if(count > 2)
   {
    CharacterAnimator.SetInteger("Action"  , 0);
   Actions.ChangeAction(0);
   }
 }

   if(CharcterAnimatorChange.Character == 4)
   {
    Actions.Action00.ManageSkinRotation(); 
   }

   Actions.Action00.ManageDash();

   Actions.Action00.GroundMisc();

 }
 public void ForceSkinDir()
  {
    // Faces the model along its horizontal velocity at once, without blending. Below a speed of
    // 0.1 it keeps its current forward.
    Vector3 CharLookDir = Player.rigid.velocity - transform.up * Vector3.Dot(Player.rigid.velocity, transform.up);
    if (CharLookDir.magnitude < 0.1f) CharLookDir = CharacterAnimator.transform.forward; 
    
     Quaternion CharRot = Quaternion.LookRotation(CharLookDir, transform.up);
     CharacterAnimator.transform.rotation = CharRot;

  }
      /// <summary>
    /// Shine when Light and Heavy Attacks are done
    /// </summary>
 public void SkinFX()
 {
  SkinEffects.Speed = ShineSpeed;
  SkinEffects.EffectColor = AttackShine*ShineIntensity;
 }



    /// <summary>
    /// Goes to the next attack through the animator triggers.
    /// </summary>
 public void GoToNext()
 {
     
   EarlyMove = false;
   
   // With nothing queued, the attack ends. An AttackType other than 0 or 1 only clears the flags
   // without firing a trigger.
   if(ReadyForNextAttack)
   {
    if(AttackType == 0)
    {
     StopMovement = true;
     CharacterAnimator.SetTrigger("Next_A_L"); 
    }
    else
    if(AttackType == 1)
    {
    StopMovement = true;
    CharacterAnimator.SetTrigger("Next_A_H"); 
    }

    ReadyForInput = false;
    ReadyForNextAttack = false;
    GoToNextAttack = false;
   } 
   else
   {
    CharacterAnimator.SetInteger("Action"  , 0);
     Actions.ChangeAction(0);
   }
 }
 void ResetAttackVars()
 {
  NextAttackTime = D_NextAttackTimeDefault;
  EndAttackTime = D_EndAttackTimeDefault;
  BufferStartTime = D_BufferStartTimeDefault;
 }

}
