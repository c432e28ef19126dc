/*
 * Runs an enemy as a four-state machine stepped in FixedUpdate: Action 0 approaches and waits near
 * the player, 1 plays a random attack, 2 is a ground hurt and 3 is a launch. Each step measures
 * the player distance and runs the ground check, which sets Grounded and applies gravity and drag,
 * before the current state runs. Hits enter through OnTriggerEnter and go to ApplyHit and then
 * ManageKnockBack, which picks a hurt state through SwitchActions. SwitchActions zeroes the shared
 * counters c and idleWait, so every state counts its steps from zero.
 */
using UnityEngine;
using RootMotion.Dynamics;

public class GenericEnemy : MonoBehaviour {

    #region Physics

    [Header("Physics")]

    public float GroundCheckDistance = 1;

    [Range(1.0f, 10.0f)]
    public float GroundDrag = 1.1f;

    public Vector3 GroundCheckOffset;

    public bool SquareCasts;
    public bool SetGroundedAnimatorParameter;
    public float CastDistance;

    #endregion 

    #region AI

    public Vector3 Gravity;
    public float Distance { get; set; }
    public int Action { get; set; }

    [Header("Pattern")]

    public int NumberOfAttacks = 2;
    public float DestroyDistance = 600;
    public float MaxDistance = 200;
    public float AttackDistance = 8;

    EnemyAttacks Attacks;
    EnemyHealth Hp;
    Rigidbody rigid;
    Animator Anim;

    public bool RootMotionMovement;
    public bool UsePerpendicular;
    public bool UseReverse;
    public Vector3 RotationOffset;

    public bool RadialPos;
    public float RadialRandomVariance =45;

    public float IdleTimeBeforeNextAttack = 70;

    public bool DivideAttackByAmmountOfEnemies;
    public float AmmountOfEnemiesEffect = 1;

    public bool UseRange;
    public Vector2 IdleTimeRange;

    public float MoveSpeed = 1;
    public float LookAtPlayerSpeed = 5;
    [Range(1.0f, 10.0f)]
    public float StopIfCloseForce = 1.1f;

    public bool DontLookIfInAir;
    public bool DontLookIfNotIdle;

    #endregion

    #region On Being Hit

    [Header("Getting Hit Details")]

    public AudioSource EnemyCry;

    public bool InfiniteArmour;
    public bool RestoreArmourOverTime;

    public int ArmourRestoreTimeAfterBreaking = 60;
    private int restoreArm;
    [Range(0.0f, 1.0f)]
    public float ArmourRestoreMultiplier = 0.5f;
    float initArmour;
    public bool HitLaunchResetOnlyIfIdle;

    public float AirHitBumpForce = 11.5f;
    public float LaunchUpAttackForce = 55;
    public float LaunchForwardAttackForce = 60;
    public float LounchForwardForcedForce = 0;

    [Tooltip("Add a layer with the name 'Shake' and it will find it")]
    public bool HasShakeLayer;
    private int shakeLayer;

    [Range(0.0f, 1.0f)]
    public float ShakeForce = 0.1f;
    public float ShakeReleaseForce = 0.035f;

    #endregion

    #region Debug

    [Header("Debug")]
    public bool GroundTestShine = false;

    #endregion

    #region Special - Move To Player Quick

    bool MoveToPlayer;
    [Header("Special - Move To Player Quick")]
    public int MoveToPlayerDuration = 10;
    [Range(0.0f, 1.0f)]
    public float MoveToPlayerSpeed = 0.1f;
    public float PlayerDistanceOnMove = 2;
    int mtpCount = 0;

    #endregion

    #region  Special - Enemy Specific Actions

    public int AmmountOfParriesToRetaliate = 10;
    [Header("Special - Enemy Specific Actions")]

    public bool StaticObject;

    public bool DistanceToPlayerAnimationParameter;

    #endregion

    /// <summary>
    /// Caches components and the starting armour, which armour restoration and the end of parry
    /// mode go back to. StaticObject disables the component, so FixedUpdate stops, but Unity still
    /// sends trigger callbacks to it.
    /// </summary>
    void Start () 
	{
		Attacks = GetComponent<EnemyAttacks> ();
		Hp = GetComponent<EnemyHealth> ();
		rigid = GetComponent<Rigidbody>();	
		Anim = GetComponent<Animator>();
        Anim.logWarnings = false;

		initArmour = Hp.Armor;

        if (HasShakeLayer)
        {
            // If no layer is named Shake, shakeLayer stays 0, the base layer.
            for(int i =0; i<Anim.layerCount;i++)
            {
                if (Anim.GetLayerName(i) == "Shake")
                {
                    shakeLayer = i;
                    break;
                }
            }
        }

		if (UseRange) 
		{
			IdleTimeBeforeNextAttack =  Random.Range (IdleTimeRange.x, IdleTimeRange.y);
		}

		if (StaticObject) 
		{
			this.enabled = false;
		}
	}

    /// <summary>
    /// Because c restarts at 0, the next state's c == 1 setup runs on its first step. With UseRange
    /// the idle wait is rolled again here.
    /// </summary>
    public void SwitchActions(int action)
    {

        if (UseRange)
        {
            IdleTimeBeforeNextAttack = Random.Range(IdleTimeRange.x, IdleTimeRange.y);
        }

        c = 0;
        idleWait = 0;
        c2 = 0;
        c3 = 0;
        c4 = 0;

        Action = action;
    }

    void FixedUpdate () 
	{
		Distance = Vector3.Distance(this.transform.position, PlayerBhysics.GetPlayerTranform().position);

		// Destroy takes effect at the end of the frame, so the rest of this step still runs.
		if (Distance >= DestroyDistance) 
		{
			Destroy (this.gameObject);
		}

		// This is cleared every physics step, so OnTriggerEnter accepts at most one hitbox per
		// step (a StaticObject, whose FixedUpdate never runs, accepts every hitbox).
		OnCollisionCounter = 0;

		BasicPhysics ();

		switch (Action) {

		    //idle and move
		    case 0:

			if(!parryMode)
				Action00_Move ();

			break;

		    //attack
		    case 1:
			Action01_Attack ();
			break;

		    //damage
		    case 2:
			Action02_Hurt ();
			break;

		    //damage fly
		    case 3:
			Action03_HurtFly ();
			break;
		}

		if (GroundTestShine) 
		{
			if (Grounded) 
			{
				GetComponent<FlatColorShine>().Shine (true);
			}
		}

		if (MoveToPlayer) 
		{
			StartMoveToPlayer (0);
		}

		if (HasShakeLayer) 
		{

			// ApplyHit sets the shake weight and it decays here. With the defaults, 0.1 drops to
			// 0.065 and then to 0.03, which snaps to 0, so a shake lasts two steps.
			Anim.SetLayerWeight (shakeLayer, Anim.GetLayerWeight (shakeLayer) - ShakeReleaseForce);

			if (Anim.GetLayerWeight (shakeLayer) < 0.05f) 
			{
				Anim.SetLayerWeight (shakeLayer, 0);
			}

		}

		// Armour regrows only in the Grounded state and only while it is below initArmour times
		// the multiplier. For example, 10 × 0.5 sets a level of 5, which is reached after 61 such
		// steps with the default 60. ApplyHit restarts the count.
		if (RestoreArmourOverTime) 
		{
			if (Anim.GetCurrentAnimatorStateInfo (0).IsName ("Grounded")) 
			{
				if (Hp.Armor < initArmour * ArmourRestoreMultiplier) 
				{
					restoreArm++;

					if (restoreArm > ArmourRestoreTimeAfterBreaking) 
					{
						restoreArm = 0;
						Hp.Armor = initArmour * ArmourRestoreMultiplier;
					}

				}
			}
		}

		if (DistanceToPlayerAnimationParameter) 
		{
			Anim.SetFloat ("PlayerDist", Distance);
		}

		if (forceLook > 0) 
		{
			Vector3 target = PlayerBhysics.GetPlayerTranform().position;

			forceLook -= Time.fixedDeltaTime;

			LookPlayer (LookAtPlayerSpeed, target);

		}

		if (parryMode)
		{
			Vector3 target = PlayerBhysics.GetPlayerTranform().position;

			// While parrying, armour is held at 200 so hits cannot break it. Parry mode ends when
			// the enemy returns to Action 0, and armour goes back to initArmour.
			Hp.Armor = 200;
			LookPlayer (LookAtPlayerSpeed, target);

			if (Action == 0) 
			{
				parryAmmount = 0;
				parryMode = false;
				Hp.Armor = initArmour;
			}
		}

	}

	 float c;
	 float idleWait;
	 float c2;
	 float c3;
	 float c4;

	public bool Grounded { get; set; }
	public float Speed { get; set; }

	float fallSpeed ;

	float OnCollisionCounter;

	/// <summary>
	/// On ground, Gravity is added as a velocity change and velocity is divided by GroundDrag, so
	/// 1.1 removes about 9% each step. Gravity is added again at the end of the method, so a
	/// grounded step gets it twice. Speed is the squared velocity.
	/// </summary>
	void BasicPhysics()
	{

		RaycastHit hit;

		if (!SquareCasts) 
		{

			if (Physics.Raycast (this.transform.position + GroundCheckOffset, -Vector3.up, out hit, GroundCheckDistance)) 
			{
				rigid.AddForce (Gravity, ForceMode.VelocityChange);
				rigid.velocity /= GroundDrag;
				Grounded = true;
				// With t = 1 the lerp sets fallSpeed straight to 0. In the air it eases towards -1 by 5%
				// per step.
				fallSpeed = Mathf.LerpUnclamped (fallSpeed, 0, 1);
			} else 
			{
				fallSpeed = Mathf.LerpUnclamped (fallSpeed, -1, 0.05f);
				Grounded = false;
			}

		} else 
		{

			bool hitone = false;

			// Only i values 0 to 8 run, so case 9 never happens. i = 0 casts from the centre. The
			// first hit ends the search.
			for (int i = 0; i < 9; i++) 
			{

				// Offsets are world x/y vectors times CastDistance, so the cases with a y part
				// move the ray's start up or down rather than sideways. These casts ignore
				// GroundCheckOffset.
				Vector3 dir = Vector3.zero;

				switch (i) 
				{

				    case 1:dir = new Vector3 (1, 0, 0);
					break;

				    case 2:dir = new Vector3 (0, 1, 0);
					break;

				    case 3:dir = new Vector3 (-1, 0, 0);
					break;

				    case 4:dir = new Vector3 (0, -1, 0);
					break;

				    case 5:dir = new Vector3 (1, 1, 0);
					break;

				    case 6:dir = new Vector3 (-1, -1, 0);
					break;

				    case 7:dir = new Vector3 (1, -1, 0);
					break;

				    case 8:dir = new Vector3 (-1, 1, 0);
					break;

				    case 9:dir = new Vector3 (0, 0, 0);
					break;
				}

				if (Physics.Raycast (this.transform.position + ((dir) * CastDistance), -Vector3.up, out hit, GroundCheckDistance)) 
				{
					rigid.AddForce (Gravity, ForceMode.VelocityChange);
					rigid.velocity /= GroundDrag;
					Grounded = true;
					fallSpeed = Mathf.LerpUnclamped (fallSpeed, 0, 1);
					hitone = true;
					break;
				}

			}

			if (!hitone) 
			{
				fallSpeed = Mathf.LerpUnclamped (fallSpeed, -1, 0.05f);
				Grounded = false;
			}


		}

		Anim.SetFloat ("FallSpeed",fallSpeed);

		if (SetGroundedAnimatorParameter)
		{
			Anim.SetBool ("Grounded", Grounded);

		}

		Speed = rigid.velocity.sqrMagnitude;
		rigid.AddForce (Gravity, ForceMode.VelocityChange);
	}


	/// <summary>
	/// Between AttackDistance and MaxDistance the enemy turns and moves toward the target. Inside
	/// AttackDistance it adds to idleWait and faces the player. Beyond MaxDistance it only slows
	/// its root motion. The attack starts once idleWait passes IdleTimeBeforeNextAttack while the
	/// enemy is grounded.
	/// </summary>
	void Action00_Move()
	{
		Vector3 target = PlayerBhysics.GetPlayerTranform().position;
		c++;

		if (c == 1) 
		{
			Anim.SetTrigger ("Idle");

			if (RadialPos) 
			{
				radrand = Random.Range (RadialRandomVariance, -RadialRandomVariance);
			}
		}

		if (RadialPos) 
		{

			// The offset is the unnormalised horizontal vector to the player, rotated by radrand
			// degrees and scaled by AttackDistance / 0.9. The enemy therefore heads for an angled
			// point past the player.
			Vector3 dir = target - transform.position;
			dir.y = 0;

			if (Distance > AttackDistance) 
			{
				radpos = Quaternion.AngleAxis (radrand, Vector3.up) * dir;

				target += radpos * (AttackDistance /0.9f);

			}
		}

		if (Distance < MaxDistance && Distance > AttackDistance) 
		{
			LookPlayer (LookAtPlayerSpeed, target);
			if (RootMotionMovement) 
			{

				// Root-motion speed moves 10% of the way to 5 each step. Without root motion,
				// GroundSpeed is set to the squared velocity instead.
				Anim.SetFloat ("GroundSpeed", Mathf.Lerp (Anim.GetFloat ("GroundSpeed"), 5, 0.1f));

			} else 
			{
				rigid.AddForce (this.transform.forward * MoveSpeed, ForceMode.Acceleration);
			}

		}
		else if(Distance <= AttackDistance) 
		{

			if (RootMotionMovement) 
			{
				Anim.SetFloat ("GroundSpeed", Mathf.Lerp (Anim.GetFloat ("GroundSpeed"), 0, 0.1f));
			}

			// For example, with 4 enemies around and an effect of 1, idleWait grows by 0.25 per
			// step, so a wait of 70 takes 280 steps.
			if (DivideAttackByAmmountOfEnemies && HedgeCamera.EnemiesAround > 0) 
			{
				idleWait = idleWait + (1 / (HedgeCamera.EnemiesAround * AmmountOfEnemiesEffect));
            } else 
			{	
               idleWait++;
            }

			LookPlayer (LookAtPlayerSpeed,target);
        }

		else
		{
			if (RootMotionMovement) 
			{
				Anim.SetFloat ("GroundSpeed", Mathf.Lerp (Anim.GetFloat ("GroundSpeed"), 0, 0.1f));
			}
		}

		if(!RootMotionMovement)
		Anim.SetFloat ("GroundSpeed", Speed );


		if (idleWait > IdleTimeBeforeNextAttack && Grounded) 
		{
			SwitchActions (1);
		}
	}

    /// <summary>
    /// The integer Random.Range excludes its maximum, so the trigger is one of at0 to
    /// at(NumberOfAttacks-1). From step 10 on, a return to the Grounded state adds 5000 to c and
    /// ends the attack. Otherwise the attack ends after 2000 steps.
    /// </summary>
    void Action01_Attack()
    {
        c++;

        if (c == 1)
        {
          int attkNum	= Random.Range (0, NumberOfAttacks);
          string at = "at" + attkNum;
	      Anim.ResetTrigger ("Idle");
	      Anim.SetTrigger (at);
        }
        
		if (Anim.GetCurrentAnimatorStateInfo (0).IsName ("Grounded") && c >= 10) 
		{
			c = c + 5000;
		}

		if (c >= 2000) 
		{
			if (Anim.GetCurrentAnimatorStateInfo (0).IsName ("Grounded")) 
			{
				SwitchActions (0);
			}
		}

		if (c >= 2000) 
		{
			SwitchActions (0);
		}


    }

	int dmgcount;

    /// <summary>
    /// Fires Damage on the first step and returns to Action 0 on step 41. While armour is broken,
    /// every 15th hurt resets armour to 15. Launches and air hits clear dmgcount.
    /// </summary>
    void Action02_Hurt ()
	{
		c++;

		if (c == 1) 
		{
			if (Hp.Armor <= 0) 
			{
				dmgcount++;

				if (dmgcount >= 15) 
				{
					Hp.Armor = 15;
					dmgcount = 0;
				}
			}
			Anim.SetTrigger ("Damage");
		} 

		else if (c > 40) 
		{
			SwitchActions (0);
		}

	}

	void Action03_HurtFly ()
	{
		c++;

		if (c == 1) 
		{
			Anim.SetTrigger ("DamageFly");

		}

		// Landing after 8 steps pushes c past 400 and ends the launch; with
		// HitLaunchResetOnlyIfIdle set, only once the animator is also back in Grounded.
		if (Grounded && c>= 8) 
		{
			c = c + 1000;
		}

		if (HitLaunchResetOnlyIfIdle) 
		{
			
			if (c > 400 && Anim.GetCurrentAnimatorStateInfo (0).IsName ("Grounded")) 
			{
				SwitchActions (0);
			} 

		} 
		else
			if (c > 400) 
		{
				SwitchActions (0);
	        }
   }


	/// <summary>
	/// Anim sits on this object, so this object turns on the horizontal plane. UseReverse faces
	/// away from the target, and UsePerpendicular faces along the cross product with up, 90 degrees
	/// to the side. Inside FixedUpdate, Time.deltaTime is the fixed step, so a speed of 5 at 0.02 s
	/// closes 10% of the angle each step.
	/// </summary>
	public void LookPlayer(float speed, Vector3 target)
	{

		if (DontLookIfInAir) 
		{
			if (!Grounded) 
			{
				return;
			}
		}

		if (DontLookIfNotIdle) 
		{
			if (!Anim.GetCurrentAnimatorStateInfo (0).IsName ("Grounded")) 
			{
				return;
			}
		}

		if (!UsePerpendicular) 
		{

			float reverseDir = 1;

			if (UseReverse) 
			{
				reverseDir = -1;
			}

			Vector3 dir = (target - this.transform.position) * reverseDir;
			dir.y = 0;
			var rotation = Quaternion.LookRotation (dir, this.transform.up);
			Anim.transform.rotation = Quaternion.Lerp (Anim.transform.rotation, rotation * Quaternion.Euler (RotationOffset), Time.deltaTime * speed);
		}

		else 
		{

			float reverseDir = 1;

			if (UseReverse) 
			{
				reverseDir = -1;
			}

			Vector3 dir = (target - this.transform.position) * reverseDir;
			dir = Vector3.Cross (dir, this.transform.up);
			dir.y = 0;
			var rotation = Quaternion.LookRotation (dir, this.transform.up);
			Anim.transform.rotation = Quaternion.Lerp (Anim.transform.rotation, rotation * Quaternion.Euler (RotationOffset), Time.deltaTime * speed);

		}
	}

	float forceLook;

	public void LookAtPlayerForAWhile(float time)
	{
		forceLook = time;
	}


	/// <summary>
	/// Velocity is zeroed first. While armour is above zero, a hit only subtracts ArmourDamage, or
	/// nothing with InfiniteArmour, and the state does not change. At zero armour, Knock 0 is a
	/// hurt, 1 a forward launch and 2 an upward launch.
	/// </summary>
	public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
	{

		rigid.velocity = Vector3.zero;

		if (Hp.Armor <= 0) 
		{

			if (EnemyCry) 
			{
				EnemyCry.Play ();
				EnemyCry.pitch = PlayerHealthAndStats.Pitch * 0.9f;
				EnemyCry.volume = 1.2f / HedgeCamera.EnemiesAround;
			}

			if (Knock == 0) 
			{

				SwitchActions (2);

				if (!Grounded) 
				{
					dmgcount = 0;
					Hp.Armor = 0;
					Hp.HP -= 5;
					rigid.velocity = Vector3.zero;
					// The lerp keeps a tenth of the backward vector, then y is replaced by
					// AirHitBumpForce. The incoming dir is not used.
					dir = Vector3.Lerp(-this.transform.forward, Vector3.up, 0.9f);
					dir.y = AirHitBumpForce;
					rigid.AddForce (dir, ForceMode.VelocityChange);
				} 

				else 
				{
					rigid.velocity = Vector3.zero;
					rigid.AddForce (dir, ForceMode.VelocityChange);
				}


			}

			if (Knock == 1) 
			{
				SwitchActions (3);
				dmgcount = 0;
				Hp.Armor = 0;
				// Example: facing +z, -forward is (0,0,-1). Halfway to up gives (0,0.5,-0.5), and
				// the default 60 makes that (0,30,-30).
				dir = Vector3.Lerp(-this.transform.forward, Vector3.up, 0.5f);
				dir = dir * LaunchForwardAttackForce;
				rigid.AddForce (dir, ForceMode.VelocityChange);
			}

			if (Knock == 2) 
			{
				SwitchActions (3);
				dmgcount = 0;
				Hp.Armor = 0;
				dir = Vector3.Lerp(-this.transform.forward, Vector3.up, 0.9f);
				dir.y = LaunchUpAttackForce;
				rigid.AddForce (dir, ForceMode.VelocityChange);
				// An impulse, so unlike the velocity change above, it is divided by the body's
				// mass.
				rigid.AddForce (-this.transform.forward * LounchForwardForcedForce, ForceMode.Impulse);
			}

		}

		else
		{
			if (!InfiniteArmour) 
			{
				Hp.Armor -= ArmourDamage;
			}
		}
	}

	/// <summary>
	/// A nonzero Move arms the dash, and FixedUpdate then calls this with 0 each step. With the
	/// enemy at the origin, the player at (10,0,0) and a distance of 2, the goal is (12,0,0), and a
	/// speed of 0.1 moves the enemy 1.2 units on the first step. The dash lasts
	/// MoveToPlayerDuration + 1 steps.
	/// </summary>
	public void StartMoveToPlayer(int Move)
	{

		if (Move == 0) 
		{
			Vector3 target = PlayerBhysics.GetPlayerTranform().position;
			Vector3 dir = (target - this.transform.position).normalized;

			dir *= PlayerDistanceOnMove;

			this.transform.position = Vector3.Lerp (this.transform.position, target + dir, MoveToPlayerSpeed);

			mtpCount--;

			if (mtpCount < 0) 
			{
				MoveToPlayer = false;
				mtpCount = 0;
			}
		} 

		else
		{
			MoveToPlayer = true;
			mtpCount = MoveToPlayerDuration;
		}

	}

	float radrand;
	Vector3 radpos;

	bool parryMode;
	int parryAmmount;

	/// <summary>
	/// While parry mode lasts, Action 0 skips movement.
	/// </summary>
	public void StartParryMode()
	{
		parryMode = true;
		parryAmmount = 0;
		Anim.SetInteger ("ParryAmm",0);
    }


	/// <summary>
	/// Only hitboxes with ID 1 have any effect. Outside parry mode a parry break zeroes armour
	/// unless InfiniteArmour is set, so the knockback that follows applies in full. In parry mode,
	/// once AmmountOfParriesToRetaliate parries are counted, the enemy counters. Otherwise, in
	/// ParryStart or ParryDo, it takes 5% damage (20 becomes 1) and counts a parry.
	/// </summary>
	void ApplyHit(HitBoxInfo hitBox)
	{

		if (hitBox.ID == 1 && !parryMode) 
		{

			PlayerHealthAndStats.AddEnergy (PlayerHealthAndStats.EnergyOnHit);

			Hp.HP -= AttackEvents.GetDamageToDeal (hitBox.Damage, hitBox.ID);

			if (HasShakeLayer) 
			{

				Anim.SetLayerWeight (shakeLayer,ShakeForce);

			}

			if (RestoreArmourOverTime) 
			{
				restoreArm = 0;
			}

            if(GetComponent<FlatColorShine>() != null)
            GetComponent<FlatColorShine>().Shine(true);

            if (hitBox.isParryBreak)
            {
                if (!InfiniteArmour)
                {
                    Hp.Armor = 0;
                }
                Anim.SetTrigger("Parry");
              
            }

            if (hitBox.ForcedKnockback)
            {
                // KnockBackPower is passed in as the armour damage.
                ManageKnockBack(2, hitBox.Direction, hitBox.KnockBackPower);
                TimeControl.HitLag(0.05f);

            }
            else
            {
                ManageKnockBack(hitBox.KnockBack, hitBox.Direction, hitBox.KnockBackPower);
            }


		} else if (hitBox.ID == 1) 
		{
			if (parryAmmount >= AmmountOfParriesToRetaliate) 
			{
				parryAmmount = 0;
				Anim.SetTrigger ("ParryAttack");
			} else if (Anim.GetCurrentAnimatorStateInfo (0).IsName ("ParryStart") || Anim.GetCurrentAnimatorStateInfo (0).IsName ("ParryDo")) 
			{
				PlayerHealthAndStats.AddEnergy (PlayerHealthAndStats.EnergyOnHit);
				Hp.HP -= AttackEvents.GetDamageToDeal (hitBox.Damage, hitBox.ID)*0.05f;
				parryAmmount++;
				Anim.SetTrigger ("ParryPlayer");
			}
		}
	}

	public void AddVelocity(Vector3 force)
	{
		rigid.velocity = rigid.velocity + force;
	}

	/// <summary>
	/// Removes 100 HP on each physics step spent inside a Pit trigger.
	/// </summary>
	public void OnTriggerStay (Collider col)
	{

        if (col.tag == "Pit")
        {
            Hp.HP = Hp.HP - 100;
        }
	}

    public void OnTriggerEnter(Collider col)
    {
        // HitBoxInfo is looked up in the parents before the children.
        if (col.tag == "HitBox" && (OnCollisionCounter == 0 || StaticObject))
        {
            if (col.GetComponentInParent<HitBoxInfo>())
            {
                ApplyHit(col.GetComponentInParent<HitBoxInfo>());
                OnCollisionCounter++;
            }
            else if (col.GetComponentInChildren<HitBoxInfo>())
            {
                ApplyHit(col.GetComponentInChildren<HitBoxInfo>());
                OnCollisionCounter++;
            }
        }
    }
}
