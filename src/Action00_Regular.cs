/*
 * Runs the player's default ground and air state. FixedUpdate turns jump, skid, dash and attack
 * input into velocity changes or action switches through ActionManager.ChangeAction. Update feeds
 * velocity and grounding into Animator parameters, rotates and tilts the detached character model,
 * and runs the run-attack, landing-layer and per-character speed logic. State read from
 * PlayerBhysics, plus NonGroundedTime, DoubleJumpEnabledAction0 and the dash counters, links the
 * two loops. ManageParry and CheckForParry are not called inside this class: one advances the
 * parry and overheat timers, the other grades the current ParryCounter and applies rewards through
 * ParryType.
 */
using UnityEngine;
using UnityEngine.UI;

public class Action00_Regular : MonoBehaviour
{

	public Animator CharacterAnimator;
	PlayerBhysics Player;
	ActionManager Actions;
	PlayerBinput Inp;
	public SonicSoundsControl sounds;
	public SonicEffectsControl FX;

	public Vector3 PrevSpeed;

	Action01_Jump JumpAction;
	public float skinRotationSpeed = 1f;
	Quaternion CharRot;

	/// <summary>
	/// Seconds of SATcount needed before a run attack can fire RA_Do again. SATcount past this
	/// value plus one second ends the run attack.
	/// </summary>
	public float SAT_DoTime = 20f;

	public float SATcount { get; set; }

	/// <summary>
	/// A skid starts when b_normalSpeed drops below the negative of this value. It is also added to
	/// b_normalSpeed for the NormalSpeed animator float, so the skid threshold sits at zero there.
	/// </summary>
	public float SkiddingStartPoint;
	public float SkiddingIntensity;
	bool hasSked = false;
	public bool DashAvailable;
	/// <summary>
	/// Seconds since the last dash; a new dash needs more than 0.15. OnEnable sets it to 10 and
	/// ResetDash to 20, so both allow an immediate dash.
	/// </summary>
	float DashCounter = 0f;



	public float ParryCounter
	{
		get;
		set;
	}
	public bool Parry
	{
		get;
		set;
	}

	[Header("Manage Attack")]
	public float SpeedAttackingThresold;
	public float AttackCounter
	{
		get;
		set;
	}
	bool isRunAttacking = false;

	/// <summary>
	/// ParryCounter windows, in seconds since the parry began. With the defaults, 0.05 grades
	/// perfect, 0.2 grades normal and 0.35 grades neither.
	/// </summary>
	public float PerfectThreshold = 0.1f;
	public float NormalThreshold = 0.3f;
	/// <summary>
	/// Holding Parry while ParryCounter is within 0.1 of this value (0.45 to 0.65 by default)
	/// rewinds the counter to just past PerfectThreshold, which reopens the normal window.
	/// </summary>
	public float NormalThresoldToGoBackOnHold = 0.55f;
	public float BadThreshold = 0.5f;
	public float ParryOver = 10f;
	public float ParryBufferThreshold = 0.4f;

	[Header("Parry Variables")]
	public GameObject PerfectParryBreak;
	public ParticleSystem PerfectParry, NormalParry, ParryShield, ParryColoredParti, HexReleftPerfect, HexReleftNormal, HexReleftRestore, HexCont;
	[Header("Parry Variables")]
	public int ParryInvencibilityInFrames = 10;
	public float ParryCoolDownOnHit = 0.1f;

	public AudioSource ParrySource, ReflectSource;
	public AudioClip PerfectClip, NormalClip;
	public Color NormalColor, PerfectColor;
	public bool WasNotGrounded
	{
		get;
		set;
	}
	bool L1Released;
	[HideInInspector]
	public float pc = 0;

	[Header("Overheat Variables")]
	public float OverheatThreshold = 5f;
	public float Overheat { get; set; }
	public float InOverheat { get; set; }
	public bool IsOverheat { get; set; }
	public float CoolingAmmount = 1f;
	public float OverheatParticleEmission = 6f;
	public float OverheatDuration = 2f;
	public float OverheatGain = 1.5f;
	public float OverheatWarningThresold = 2.5f;
	public AudioSource OverheatWarning;

	float OverHeatPressCount;
	public ParticleSystem OverheatParticle;
	public ParticleSystem OverheatOverParticle;
	public GameObject OverheatUiIcon;

	/// <summary>
	/// Air dashes spent by character 2 since it last touched the ground. ManageDash zeroes it
	/// whenever the player is grounded.
	/// </summary>
	int edgyAirDashes = 0;
	[Header("EdgyVars")]
	public int EdgyMaxAirDashes = 3;
	public float EdgyAirDashInterval = 0f;
	float Edgy_AirDashCount;
	/// <summary>
	/// Set every frame while grounded and consumed by an airborne jump in FixedUpdate. It is
	/// cleared on enable, on disable and in ResetActionsVars.
	/// </summary>
	public bool DoubleJumpEnabledAction0 { get; set; }

	[Header("BikeVariables")]
	public float Bike_BoostDepletion = 0.5f;
	public float Bike_BoostRegen = 0.25f;
	/// <summary>
	/// Static, so one value is shared by every instance; Awake sets it to 50.
	/// </summary>
	public static float Bike_BoostAmmount { get; set; }
	public float Bike_AccellForce = 1.3f;
	public float Bike_TopVelocity = 130f;
	public GameObject BikeBoost;
	float IniTopSpeed;
	float IniMoveSpeed;
	public UnityEngine.UI.Image BoostUi;


	public float Tilt { get; set; }
	[Header("SkinRotationOnTurn")]
	public float TiltMax = 0.4f;
	public float TiltSpeed = 0.1f;
	public int TiltLayerNormal = 12;
	public int TiltLayerSuper = 13;
	[Header("Jump Fixes")]
	public float FallOffLeway = 0.2f;
	/// <summary>
	/// Airborne time counted in GroundMisc. A landing plays GroundTrigger only if this exceeded 0.2
	/// s.
	/// </summary>
	float WNG_Count;
	bool ParryBuffer;
	[Header("Curve")]
	public AnimationCurve DummyRotationLerpingAmm;
	float DummyRot;
	/// <summary>
	/// Animator layer that receives the tilt weight. Update picks TiltLayerSuper for character 6
	/// and TiltLayerNormal for every other character.
	/// </summary>
	int TiltLay = 0;

	void Awake()
	{
		ParryShield.Stop();
		NormalParry.Stop();
		ParryShield.Stop();
		ParryColoredParti.Stop();
		HexReleftPerfect.Stop();
		HexReleftNormal.Stop();
		Parry = false;
		Player = GetComponent<PlayerBhysics>();
		Actions = GetComponent<ActionManager>();
		JumpAction = GetComponent<Action01_Jump>();
		Inp = GetComponent<PlayerBinput>();
		Bike_BoostAmmount = 50f;
		DoubleJumpEnabledAction0 = false;

		// Baseline speeds are captured once here so that ResetPhysicsVariables can restore them
		// after character-specific changes.
		IniTopSpeed = Player.TopSpeed;
		IniMoveSpeed = Player.MoveAccell;

		Overheat = 0.1f;
	}

	void Start()
	{
		IsOverheat = false;
	}

	public void ResetPhysicsVariables()
	{
		Player.TopSpeed = IniTopSpeed;
		Player.MoveAccell = IniMoveSpeed;
	}

	void OnEnable()
	{
		// With this false, entering the action in mid-air allows no air jump until Update sees the
		// ground.
		DoubleJumpEnabledAction0 = false;
		Inp.enabled = true;
		SATcount = 0f;
		DashCounter = 10f;
		NonGroundedTime = 1000f;
		JumpAction.DoubleJumpAvailable = false;
	}

	void OnDisable()
	{
		DoubleJumpEnabledAction0 = false;
		// Both branches restore the base speeds on exit. The tilt input and the tilt layer weight
		// are then cleared.
		switch (CharcterAnimatorChange.Character)
		{
			default:
				ResetPhysicsVariables();
				break;
			case 4:

				ResetPhysicsVariables();
				break;

		}
		if (CharacterAnimator != null)
		{
			CharacterAnimator.SetFloat("HorizontalInput", 0f);
			CharacterAnimator.SetLayerWeight(TiltLay, 0f);
		}
	}

	void FixedUpdate()
	{
		// A grounded jump hands over to the jump action (index 1) after running its InitialEvents
		// setup.
		if (Inp.Rewinp.GetButtonDown("Jump") && Player.Grounded)
		{
			JumpAction.InitialEvents();
			Actions.ChangeAction(1);
		}

		else
		{

			// A jump within FallOffLeway seconds of leaving the ground counts as a normal jump.
			// Vertical velocity is zeroed first, so the fall does not eat into the jump.
			if (Inp.Rewinp.GetButtonDown("Jump") && !Player.Grounded && NonGroundedTime < FallOffLeway && DoubleJumpEnabledAction0)
			{
				JumpAction.DoubleJumpAvailable = true;
				Vector3 temp = Player.rigid.velocity;
				temp.y = 0;
				Player.rigid.velocity = temp;
				JumpAction.InitialEvents();
				Actions.ChangeAction(1);
			}
			else if (Inp.Rewinp.GetButtonDown("Jump") && !Player.Grounded && NonGroundedTime >= FallOffLeway && DoubleJumpEnabledAction0)
			{
				// Later in the air the press becomes the double jump itself. Clearing the flag
				// stops a second use before the next landing.
				DoubleJumpEnabledAction0 = false;


				JumpAction.DoubleJumpAvailable = true;
				JumpAction.Counter = 10f;
				Vector3 temp = Player.rigid.velocity;
				temp.y = 0;
				Player.rigid.velocity = temp;
				JumpAction.DoDoubleJump();
				Actions.ChangeAction(1);


			}
		}

		// Skid: input pushing against the movement at more than 10 speed adds SkiddingIntensity
		// times the normalized velocity on each physics step and emits dust.
		if (Player.b_normalSpeed < -SkiddingStartPoint && Player.Grounded && Player.SpeedMagnitude > 10f)
		{
			Player.isRolling = false;
			Player.AddVelocity((Player.rigid.velocity.normalized) * SkiddingIntensity);
			FX.GroundDustObjct.Emit(4);

			// hasSked makes the Skid trigger and sound fire once per skid. It is cleared when the
			// skid ends or when speed falls below 4.
			if (!hasSked && Player.Grounded)
			{
				CharacterAnimator.SetTrigger("Skid");
				sounds.SkiddingSound();
				hasSked = true;
			}

			if (Player.SpeedMagnitude < 4f)
			{
				Player.b_normalSpeed = 0;
				hasSked = false;
			}
		}
		else
		{
			hasSked = false;

		}

		// Homing is switched off on the ground here and switched back on in Update whenever the
		// player is airborne.
		if (Player.Grounded)
			Actions.Action02.HomingAvailable = false;

		Player.StickToGround(Player.GroundStickingPower);
		ManageAttack();
		ManageDash();
		Actions.Action01.HomingAttackControl();
	}

	public void ResetActionsVars()
	{
		DoubleJumpEnabledAction0 = false;
		CharacterAnimator.SetLayerWeight(4, 0f);
		isRunAttacking = false;
		SATcount = 0;
	}

	void Update()
	{
		// Landing re-arms the air jump, clears wall state and resets the airborne timer used by
		// the FallOffLeway check. The tilt layer weight is five times the tilt, so a tilt of 0.1
		// gives 0.5.
		if (Player.Grounded)
		{
			DoubleJumpEnabledAction0 = true;
			Actions.Action01.OnWall = false;
			CharacterAnimator.SetLayerWeight(TiltLay, Mathf.Abs(Tilt * 5f));
			NonGroundedTime = 0;
		}
		else
		{
			NonGroundedTime += Time.deltaTime;
			CharacterAnimator.SetLayerWeight(TiltLay, 0f);
		}


		if (Player.Grounded)
			CharacterAnimator.SetInteger("Action", 0);
		CharacterAnimator.SetFloat("YSpeed", Player.rigid.velocity.y);
		CharacterAnimator.SetFloat("GroundSpeed", Player.rigid.velocity.magnitude);
		CharacterAnimator.SetBool("Grounded", Player.Grounded);
		CharacterAnimator.SetFloat("NormalSpeed", Player.b_normalSpeed + SkiddingStartPoint);
		CharacterAnimator.SetFloat("SpeedMagXZ", Player.XZmag);
		// Detaching the model means its rotation is no longer inherited from the player body, so
		// ManageSkinRotation sets it in world space.
		CharacterAnimator.transform.parent = null;
		ManageSkinRotation();

		if (Player.MoveInput == Vector3.zero)
		{
			Player.b_normalSpeed = 0f;
		}

		if (!Player.Grounded)
			Actions.Action02.HomingAvailable = true;
		ManageRunOver();
		Actions.Action08.SuperManagement();
		GroundMisc();
		// Character 4 runs BikeAccellControl, which leaves the speeds unchanged. Every other
		// character restores the baseline speeds each frame, and all except 2 and 4 also reset
		// RunningMulti to 1.
		switch (CharcterAnimatorChange.Character)
		{

			default:
				ResetPhysicsVariables();
				CharacterAnimator.SetFloat("RunningMulti", 1f);
				break;
			case 2:
				ResetPhysicsVariables();
				break;
			case 4:
				BikeAccellControl();
				break;
		}

		// The unused tilt layer is zeroed so that only one of the two carries weight.
		if (CharcterAnimatorChange.Character != 6)
		{
			TiltLay = TiltLayerNormal;
			CharacterAnimator.SetLayerWeight(TiltLayerSuper, 0f);
		}
		else
		{
			TiltLay = TiltLayerSuper;
			CharacterAnimator.SetLayerWeight(TiltLayerNormal, 0f);
		}

	}

	public void ManageSkinRotation()
	{
		// DummyRot eases toward the curve sampled at XZmag / MaxSpeed² and scales grounded
		// turning. For example, MaxSpeed 50 and XZmag 100 sample the curve at 0.04.
		DummyRot = Mathf.Lerp(DummyRot, DummyRotationLerpingAmm.Evaluate(Player.XZmag / Player.MaxSpeed / Player.MaxSpeed), Time.deltaTime * 5f);
		// The target tilt is the sideways input weighted by how closely the camera faces the
		// model's way. It is full when both face the same way, reversed when the camera looks at
		// the model's front, and zero when side-on.
		float targetTilt = Player.LocalInput.x * Vector3.Dot(Player.MainCamera.forward, CharacterAnimator.transform.forward);
		if (Actions.Action == 0)
		{
			Tilt = Mathf.Lerp(Tilt, targetTilt, Time.deltaTime * TiltSpeed);
		}
		else
		{
			CharacterAnimator.SetLayerWeight(TiltLay, 0f);
			Tilt = Mathf.Lerp(Tilt, 0f, Time.deltaTime * TiltSpeed);
		}

		Tilt = Mathf.Clamp(Tilt, -TiltMax, TiltMax);

		CharacterAnimator.SetFloat("HorizontalInput", Tilt);


		// On the ground the model faces the velocity with its component along transform.up
		// removed, which keeps it aligned to slopes. Below 0.1 the current facing is kept, so
		// LookRotation never gets a near-zero vector.
		if (Player.Grounded && !Actions.Action01.OnWall)
		{
			Vector3 vel = Player.rigid.velocity - transform.up * Vector3.Dot(Player.rigid.velocity, transform.up);
			if (vel.magnitude < 0.1f)
				vel = CharacterAnimator.transform.forward;
			CharRot = Quaternion.LookRotation(vel, transform.up);
			CharacterAnimator.transform.rotation = Quaternion.Lerp(CharacterAnimator.transform.rotation, CharRot, Time.deltaTime * (skinRotationSpeed * DummyRot));
		}
		else if (!Actions.Action01.OnWall)
		{
			// In the air the model faces the horizontal velocity, upright against gravity, turning
			// without the DummyRot factor. Wall contact skips both branches.
			Vector3 vel = new Vector3(Player.rigid.velocity.x, 0, Player.rigid.velocity.z);
			if (vel.magnitude < 0.1f)
				vel = CharacterAnimator.transform.forward;
			Quaternion wantedRot = Quaternion.LookRotation(vel, -Player.Gravity.normalized);
			CharacterAnimator.transform.rotation = Quaternion.Lerp(CharacterAnimator.transform.rotation, wantedRot, Time.deltaTime * skinRotationSpeed);
		}


	}

	/// <summary>
	/// Weight of animator layer 11. It is set to 1 on a real landing and decays by 4.5 per second,
	/// or by 6 per second while airborne.
	/// </summary>
	float LayerGroundWeight;
	float NonGroundedTime;

	public void GroundMisc()
	{

		LayerGroundWeight -= 4.5f * Time.deltaTime;
		if (!Player.Grounded)
		{

			WNG_Count += Time.deltaTime;
			WasNotGrounded = true;
			LayerGroundWeight -= 1.5f * Time.deltaTime;
		}
		else
		{

			CharacterAnimator.SetBool("InWall", false);

			// A landing after less than 0.2 s in the air only resets the timer, so small hops
			// replay no landing layer. For example, 0.15 s airborne gives no GroundTrigger.
			if (WasNotGrounded)
			{
				if (WNG_Count > 0.2f)
				{
					WNG_Count = 0;
					LayerGroundWeight = 1f;
					CharacterAnimator.SetTrigger("GroundTrigger");
					WasNotGrounded = false;
				}
				else
				{

					WNG_Count = 0f;
				}
			}
		}
		LayerGroundWeight = Mathf.Clamp01(LayerGroundWeight);
		CharacterAnimator.SetLayerWeight(11, LayerGroundWeight);
	}
	/// <summary>
	/// False while the Dash axis is held past 0.9, so one press dashes at most once until it is
	/// released.
	/// </summary>
	bool dashc = true;
	/// <summary>
	/// 20 exceeds the 0.15 s gap that ManageDash requires, so a dash is available at once.
	/// </summary>
	public void ResetDash()
	{
		DashCounter = 20f;
		DashAvailable = true;
	}

	/// <summary>
	/// The run attack is limited to characters 0, 2 and 3 and needs speed above
	/// SpeedAttackingThresold with stick input. An X tap starts it, and for character 2 the tap
	/// also fires RA_Do at once. Losing speed or input cancels it and resets SATcount.
	/// </summary>
	public void ManageRunOver()
	{
		CharacterAnimator.SetBool("RA", isRunAttacking);
		if (CharcterAnimatorChange.Character == 0 || CharcterAnimatorChange.Character == 2 || CharcterAnimatorChange.Character == 3)
		{
			if (Player.SpeedMagnitude > SpeedAttackingThresold && Player.RawInput != Vector3.zero)
			{
				if (Inp.X_Tap)
				{
					isRunAttacking = true;
				}
				if (Inp.X_Tap && CharcterAnimatorChange.Character == 2)
				{
					CharacterAnimator.SetTrigger("RA_Do");
				}
				if (isRunAttacking)
					ManageRunAttack();
			}
			else
			{
				isRunAttacking = false;
				CharacterAnimator.ResetTrigger("RA_Do");
				SATcount = 0f;
			}
		}
		else
		{
			isRunAttacking = false;
			SATcount = 0f;

		}

		// Layer 4 carries the run-attack pose. ManageRunAttack raises it to 1, and this lowers it
		// once the attack stops.
		if (!isRunAttacking)
			CharacterAnimator.SetLayerWeight(4, 0);
	}

	public void ManageRunAttack()
	{
		// Character 3 counts 3.5 times as fast. With SAT_DoTime 20 it reaches the threshold after
		// about 5.7 s instead of 20 s.
		SATcount += Time.deltaTime;
		if (CharcterAnimatorChange.Character == 3)
			SATcount += Time.deltaTime * 2.5f;
		CharacterAnimator.SetLayerWeight(4, 1f);
		// A tap after the threshold fires RA_Do and restarts the count. With no tap, the attack
		// ends one second past the threshold.
		if (SATcount > SAT_DoTime && Inp.X_Tap)
		{
			CharacterAnimator.SetTrigger("RA_Do");
			SATcount = 0;
		}
		else if (SATcount > SAT_DoTime + 1f)
		{
			CharacterAnimator.ResetTrigger("RA_Do");
			isRunAttacking = false;
		}
	}

	public void ManageDash()
	{

		if (Player.Grounded)
		{
			edgyAirDashes = 0;

			DashCounter += Time.deltaTime;
			DashAvailable = true;
		}

		// For character 2, this refills an already spent dash, at most EdgyMaxAirDashes times
		// before edgyAirDashes is zeroed on the ground. The block below then uses the refilled
		// dash in the same call.
		if (Inp.Rewinp.GetAxis("Dash") > 0.9f
			  && CharcterAnimatorChange.Character == 2 && edgyAirDashes < EdgyMaxAirDashes && !DashAvailable && DashCounter > 0.15f && dashc && !Actions.Action04Control.isDead)
		{
			edgyAirDashes++;
			Edgy_AirDashCount += Time.deltaTime;
			DashCounter = 3f;
			DashAvailable = true;
		}

		// The dash snaps the model's facing, adds camera shake and switches to action 6.
		// DashCounter restarts at zero and grows only while grounded.
		if (Inp.Rewinp.GetAxis("Dash") > 0.9f && DashCounter > 0.15f
			   && DashAvailable && dashc && !Actions.Action04Control.isDead)
		{
			ForceCharDirToInput();
			HedgeCamera.Shakeforce += 0.3f;

			CharacterAnimator.SetInteger("Action", 6);
			Actions.ChangeAction(6);
			DashCounter = 0f;
			DashAvailable = false;
		}

		if (Inp.Rewinp.GetAxis("Dash") > 0.9f)
		{
			dashc = false;
		}
		else
		{
			dashc = true;
		}
	}

	public void ManageAttack()
	{
		// Attacks need AttackCounter above 0.17, and this method only ever adds to it.
		AttackCounter += Time.deltaTime;



		// Outside the attack action (7), queued attack triggers are cleared so that a stale press
		// cannot fire later.
		if (Actions.Action != 7)
		{
			CharacterAnimator.ResetTrigger("Start_Attack_Finisher");
			CharacterAnimator.ResetTrigger("Start_Attack");
			CharacterAnimator.ResetTrigger("Next_Finisher");
			CharacterAnimator.ResetTrigger("Next_Attack");
		}

		// Attacks need L_trigCount at zero and no wall contact. When slow, without input or
		// airborne, any character can light-attack. On the ground at running speed with input,
		// only characters 1, 2, 4, 5 and 6 can, and without the action-7 check. Heavy attacks work
		// at any speed.
		if (Inp.L_trigCount == 0f && !Actions.Action01.OnWall && AttackCounter > 0.17f)
		{

			if ((Player.SpeedMagnitude < SpeedAttackingThresold || Player.RawInput == Vector3.zero || !Player.Grounded))
			{
				if (Inp.Rewinp.GetButtonDown("AttackLight") && Actions.Action != 7)
				{
					StopGroundLayer();
					CharacterAnimator.SetTrigger("Start_Attack");
					Actions.ChangeAction(7);
				}
			}
			else
			{
				if (CharcterAnimatorChange.Character == 1 ||
					CharcterAnimatorChange.Character == 2 ||
					CharcterAnimatorChange.Character == 4 ||
					CharcterAnimatorChange.Character == 5 ||
					CharcterAnimatorChange.Character == 6)
				{
					if (Inp.Rewinp.GetButtonDown("AttackLight"))
					{
						StopGroundLayer();
						CharacterAnimator.SetTrigger("Start_Attack");
						Actions.ChangeAction(7);
					}
				}
			}

			if (Inp.Rewinp.GetButtonDown("AttackHeavy") && Actions.Action != 7)
			{
				StopGroundLayer();
				CharacterAnimator.SetTrigger("Start_Attack_Finisher");
				Actions.ChangeAction(7);
			}
		}





	}

	/// <summary>
	/// Zeroes the landing layer (11) and the two default tilt layers (12 and 13), so neither blends
	/// into the attack.
	/// </summary>
	public void StopGroundLayer()
	{
		LayerGroundWeight = 0;
		CharacterAnimator.SetLayerWeight(11, 0f);
		CharacterAnimator.SetLayerWeight(12, 0f);
		CharacterAnimator.SetLayerWeight(13, 0f);
	}

	/// <summary>
	/// With input, the model snaps to the horizontal velocity, because Lerp clamps the huge factor
	/// to a full turn, and that velocity is stored in PrevSpeed. Without input, the model faces the
	/// stored PrevSpeed instead.
	/// </summary>
	public void ForceCharDirToInput()
	{
		if (Player.RawInput != Vector3.zero)
		{

			PrevSpeed = new Vector3(Player.rigid.velocity.x, 0, Player.rigid.velocity.z);
			Vector3 vel = new Vector3(Player.rigid.velocity.x, 0, Player.rigid.velocity.z);
			Quaternion wantedRot = Quaternion.LookRotation(vel, -Player.Gravity.normalized);
			CharacterAnimator.transform.rotation = Quaternion.Lerp(CharacterAnimator.transform.rotation, wantedRot, Time.deltaTime * (100000000f));
		}
		else
		{

			Vector3 prevvel = new Vector3(PrevSpeed.x, 0, PrevSpeed.z);
			Quaternion prevwantedRot = Quaternion.LookRotation(prevvel);
			CharacterAnimator.transform.rotation = prevwantedRot;
		}
	}

	/// <summary>
	/// Starts a parry window. Parry becomes true so that ManageParry advances ParryCounter from
	/// zero, the buffered press is consumed and overheat gains one frame's worth.
	/// </summary>
	private void DoParryStuff()
	{
		Actions.Action04Control.Objects.InvTimer = -1;
		ParryBuffer = false;
		L1Released = false;
		Overheat += OverheatGain * Time.deltaTime;
		ParrySource.Play();
		ParrySource.pitch = 1f;
		CharacterAnimator.SetTrigger("Parry");
		Parry = true;
		ParryShield.Play();

	}

	public void ManageParry()
	{

		// A press during the cooldown, while pc is not above zero, is buffered. The buffer starts
		// the parry once pc reaches zero and no parry is running.
		if (pc <= 0f && Inp.Rewinp.GetButtonDown("Parry") && !IsOverheat)
		{
			ParryBuffer = true;
		}
		pc += Time.deltaTime;
		if (Inp.Rewinp.GetButtonDown("Parry") && ParryCounter <= 0f && pc >= 0f && !IsOverheat)
		{
			DoParryStuff();
		}
		else
		{
			if (ParryBuffer && ParryCounter <= 0f && pc >= 0f && !IsOverheat)
			{
				DoParryStuff();
			}
		}

		// During the first NormalThreshold seconds of a parry, the cooling below also runs, so the
		// net overheat gain is OverheatGain minus CoolingAmmount, which is 0.5 per second with the
		// defaults.
		if (Parry)
		{
			ParryCounter += Time.deltaTime;
			if (ParryCounter < NormalThreshold)
			{
				Overheat += OverheatGain * Time.deltaTime;
			}

			OverHeatPressCount = 0f;
			if (!Inp.Rewinp.GetButton("Parry"))
			{
				L1Released = true;
			}
			// The rewind is blocked on Challange difficulty, after the button has been released
			// since the parry began, or while overheated.
			if (ParryCounter > NormalThresoldToGoBackOnHold - 0.1f && ParryCounter < NormalThresoldToGoBackOnHold + 0.1f && Inp.Rewinp.GetButton("Parry")
				&& !IsOverheat && !L1Released && Dificulty.Level != DificultyLevel.Challange)
			{
				ParryCounter = PerfectThreshold + 0.01f;
				HexCont.Play();
				HexCont.GetComponent<AudioSource>().Play();
			}

			// A parry held past ParryOver seconds ends on its own and divides overheat by 1.2, so
			// 3 becomes 2.5.
			if (ParryCounter > ParryOver)
			{
				Overheat /= 1.2f;
				HexReleftRestore.Play();
				if (HexReleftRestore.GetComponent<AudioSource>())
					HexReleftRestore.GetComponent<AudioSource>().Play();
				Parry = false;
				ParryCounter = 0f;
			}

			// A press late in a running parry is buffered, so it starts the next parry once this
			// one ends.
			if (ParryCounter > ParryBufferThreshold && Inp.Rewinp.GetButtonDown("Parry"))
			{
				ParryBuffer = true;
			}
		}
		else
		{
			ParryCounter = 0;
		}



		// Once overheated, InOverheat counts down from OverheatDuration at CoolingAmmount per
		// second, which is 2 s with the defaults. It pauses while a parry is past NormalThreshold,
		// and the state ends below zero.
		if (IsOverheat && ParryCounter < NormalThreshold)
		{
			InOverheat -= CoolingAmmount * 1f * Time.deltaTime;
		}
		else if (ParryCounter < NormalThreshold)
		{
			InOverheat = 0;
			OverHeatPressCount -= Time.deltaTime;
		}

		if (Overheat > 0f && ParryCounter < NormalThreshold)
		{
			Overheat -= CoolingAmmount * Time.deltaTime;
		}
		if (IsOverheat)
		{
			OverheatUiIcon.SetActive(true);
		}
		else
		{
			OverheatUiIcon.SetActive(false);
		}

		// Reaching OverheatThreshold empties Overheat and blocks new parries, since every parry
		// start checks !IsOverheat.
		if (Overheat >= OverheatThreshold)
		{
			Overheat = 0f;
			InOverheat = OverheatDuration;
			IsOverheat = true;
			OverheatOverParticle.Play();
			if (OverheatOverParticle.GetComponent<AudioSource>() != null)
				OverheatOverParticle.GetComponent<AudioSource>().Play();
		}

		if (Overheat > OverheatWarningThresold && !OverheatWarning.isPlaying)
		{
			OverheatWarning.Play();
		}

		// Emits floor(Overheat × OverheatParticleEmission × deltaTime) particles. For example,
		// Overheat 5 with 0.05 s frames gives 1.
		if (Overheat > 0.5f)
			OverheatParticle.Emit(Mathf.FloorToInt(Overheat * OverheatParticleEmission * Time.deltaTime));


		if (Overheat < 0f)
		{
			Overheat = 0f;
		}
		if (InOverheat < 0f)
		{
			Overheat = 0f;
			IsOverheat = false;
		}
	}

	/// <summary>
	/// Returns 1 when ParryCounter lies in (0, PerfectThreshold], 2 when it lies up to
	/// NormalThreshold, and 0 otherwise, in which case the parry keeps running. Both graded results
	/// set pc to -ParryCoolDownOnHit, which is 0.1 s of cooldown by default.
	/// </summary>
	public int CheckForParry()
	{
		if (ParryCounter > 0f && ParryCounter <= PerfectThreshold)
		{
			pc = -ParryCoolDownOnHit;
			ParryType(PerfectColor, 0);
			return 1;
		}
		else if (ParryCounter > PerfectThreshold && ParryCounter <= NormalThreshold)
		{
			pc = -ParryCoolDownOnHit;
			ParryType(NormalColor, 1);
			return 2;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Both graded types end the parry, clear all overheat, set InvTimer and add energy. The
	/// perfect type also spawns PerfectParryBreak as a child, shakes the camera harder and calls
	/// SlowDown with other arguments. Any other type leaves ParryCounter at 200 with Parry false,
	/// outside both windows.
	/// </summary>
	public void ParryType(Color color, int type)
	{
		NormalParry.Emit(1);
		ParryColoredParti.Emit(1);
		ParryCounter = 200f;
		Parry = false;
		Actions.Action04Control.Objects.InvTimer = ParryInvencibilityInFrames;
		if (type == 0)
		{
			Actions.Action04Control.Objects.InvTimer = ParryInvencibilityInFrames;
			ParryCounter = 0f;
			Overheat = 0;
			IsOverheat = false;
			Parry = false;
			InOverheat = 0;

			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnPerfect);

			GameObject PerfObj = Instantiate(PerfectParryBreak, transform.position, transform.rotation, transform.transform);
			PerfObj.SetActive(true);
			ReflectSource.clip = PerfectClip;
			ReflectSource.Play();
			HedgeCamera.Shakeforce = 0.34f;


			HexReleftPerfect.Play();
			CharacterAnimator.SetTrigger("Perfect");

			TimeControl.SlowDown(0.5f, 0.01f);

		}
		else if (type == 1)
		{
			Actions.Action04Control.Objects.InvTimer = ParryInvencibilityInFrames;
			ParryCounter = 0f;
			IsOverheat = false;
			Parry = false;
			Overheat = 0;
			InOverheat = 0;

			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnNormal);

			ReflectSource.clip = NormalClip;
			ReflectSource.Play();
			HedgeCamera.Shakeforce = 0.1f;

			HexReleftNormal.Play();
			CharacterAnimator.SetTrigger("Reflect");

			TimeControl.SlowDown(0.25f, 0.05f);
		}
		else
		{
			ParryColoredParti.startColor = NormalColor;
		}

	}


	public void BikeAccellControl()
	{
		// bikeBoostOn is always false, so this body never runs.
		bool bikeBoostOn = false;
		if (bikeBoostOn)
		{
			if (Bike_BoostAmmount > 0f)
				Player.TopSpeed = Bike_TopVelocity;
			else
				ResetPhysicsVariables();

			CharacterAnimator.SetFloat("BikeBoost", Bike_BoostAmmount);
			// While the trigger is held past 0.3, the boost drains by Bike_BoostDepletion per
			// frame. Holding it when empty pins the amount at -2, which the clamp turns into 0, so
			// the boost regenerates only after release.
			if (Inp.R_trigCount > 0.3f && Bike_BoostAmmount > 0f)
			{
				HedgeCamera.Shakeforce = 0.1f;
				Bike_BoostAmmount -= Bike_BoostDepletion;
				BikeBoost.SetActive(true);
				Player.MoveAccell = Bike_AccellForce;

			}

			else if (Inp.R_trigCount > 0.3f && Bike_BoostAmmount <= 0f)
			{
				Bike_BoostAmmount = -2f;
				BikeBoost.SetActive(false);
				Player.MoveAccell = IniMoveSpeed;

			}
			else
			{
				Bike_BoostAmmount += Bike_BoostRegen;
				BikeBoost.SetActive(false);
				Player.MoveAccell = IniMoveSpeed;
			}


			BoostUi.fillAmount = (Bike_BoostAmmount) / 100;
			Bike_BoostAmmount = Mathf.Clamp(Bike_BoostAmmount, 0f, 50f);
		}
	}

	/// <summary>
	/// Wall detection goes to the jump action on every contact frame, except during attacks (action
	/// 7).
	/// </summary>
	public void OnCollisionStay(Collision col)
	{
		if (Actions.Action != 7)
		{
			Actions.Action01.CheckForWall(col);
		}
	}

	/// <summary>
	/// Leaving any collider while on a wall drops the wall state and sets ForceJump for the
	/// animator.
	/// </summary>
	public void OnCollisionExit(Collision col)
	{
		if (Actions.Action01.OnWall)
		{
			Actions.Action01.OnWall = false;
			CharacterAnimator.SetBool("ForceJump", true);
			CharacterAnimator.SetBool("InWall", false);
		}


	}
}
