/*
 * Runs the special-move state of the player: each physics step FixedUpdate dispatches on
 * AttackType to one move routine, which counts steps in count, holds or pushes the rigidbody, sets
 * the animator's "Action" and "SpecialType" integers, spawns effects and ends by calling
 * Actions.ChangeAction(1). SuperManagement, called from outside, reads trigger and hold input,
 * runs a warn-then-full charge timer and, on release, switches the action manager to action 7 or 8
 * and picks AttackType from the character index. Update keeps the HUD bars and hint texts in step
 * with CharcterAnimatorChange.Character, and FixedUpdate recolours the icons from energy against
 * Thresholds after every move step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Action 08 is the super attack action, this action has many details that need to be managed
/// </summary>
public class Action08_SuperMoves : MonoBehaviour {
	#region Inspector Variables
	//___________________________________________________________________
	//QuickReference	
	private PlayerBhysics Player;
	/// <summary>
	/// Read for the left trigger count, trigger tap, and the A, B, X, Y and R1 buttons that start
	/// and charge moves.
	/// </summary>
	private PlayerBinput Inp;
	public HedgeCamera Cam;
	public ActionManager Actions;
	public HurtControl Hurt;

	//___________________________________________________________________
	[Header("New Special Attacks Variables")]
	public ParticleSystem[] ChargeParticles;
	private float charge;
	//___________________________________________________________________
	[Header("Special Attacks Details")]
	public GameObject SpcIcon;
	/// <summary>
	/// Icons[0] follows the Y move and Icons[1] the X move, matching the Y_Bar and X_Bar threshold
	/// indices. ChangeIcons writes one entry per sprite, so this array must be at least as long as
	/// each CharAttacks array.
	/// </summary>
	public Image[] Icons;
	/// <summary>
	/// One sprite set per character index 0 to 5, copied into Icons by ChangeIcons each physics
	/// step.
	/// </summary>
	public Sprite[] CharAttacks_00;
	public Sprite[] CharAttacks_01;
	public Sprite[] CharAttacks_02;
	public Sprite[] CharAttacks_03;
	public Sprite[] CharAttacks_04;
	public Sprite[] CharAttacks_05;


	//___________________________________________________________________
	[Header("Special References")]
	public Text Y_Text;
	public Text X_Text;
	public Text B_Text;
	public Text A_Text;
	public RectTransform Y_Bar;
	public RectTransform X_Bar;
	public RectTransform B_Bar;
	public RectTransform A_Bar;
	/// <summary>
	/// Hint texts shown in X_Text and Y_Text; the two digits match the value of
	/// CharcterAnimatorChange.Character.
	/// </summary>
	public string X00_Details = "Electro Blast. All around blast.";
	public string Y00_Details = "Electro Lazer. Forward lazer beam.";
	public string X01_Details = "Quill kept ************ about this system so i changed it. :<";
	public string Y01_Details = "******** you Quill.";
	public string X02_Details = "Have your ****** down dash you ********";
	public string Y02_Details = "Edgy Blast. All around explosion.";
	public string X03_Details = "Overdrive Charge.";
	public string Y03_Details = "Plasma Torrent.";
	public string X04_Details = "2X Damage buff.";
	public string Y04_Details = "Damage Zone. Zone that stays around the player.";
	public string X05_Details = "2X Defense Buff.";
	public string Y05_Details = "Giga Bomb. Bomb that explodes on contact.";
	public string B_Name = "Charged Jester Dash.";
	public string A_Name = "Down Dash.";


	//___________________________________________________________________
	[Header("Dash Variables")]
	public ParticleSystem DownDashParticle;
	public ParticleSystem JesterDashGoParticle;
	public ParticleSystem JesterDashGoLighting;
	public ParticleSystem JesterDashPrepParticle;
	public ParticleSystem JesterDashPrepLighting;
	/// <summary>
	/// Cleared when a down dash fires, and set again after the dash ends or whenever
	/// SuperManagement sees the player grounded.
	/// </summary>
	private bool DownDashAvailable = true;
	private bool JesterDashAvailable = true;
	/// <summary>
	/// Downward velocity added by a down dash; the push is skipped when the fall is already faster
	/// than DownDashMaxPower.
	/// </summary>
	public float DownDashPower = 75;
	public float DownDashMaxPower = 160;

	//___________________________________________________________________
	[Header("Jester Dash Variables")]
	private float JesterPower;
	/// <summary>
	/// Clamp range for JesterPower. Because of the minimum, the first charging step jumps straight
	/// up: 0 + rate 1 = 1, clamped to 20.
	/// </summary>
	public float JesterDashMaxPower = 200;
	public float JesterDashMinPower = 20F;
	public float JesterDashParticleAmmount = 1F;
	/// <summary>
	/// Accumulator that paces the Jester preparation particles; it is zeroed when the trigger is
	/// released.
	/// </summary>
	private float JesterParticle;
	public float JesterDashChargeRate = 1F;
	private Vector3 RawPrevInput;
	private Quaternion CharRot;

	//___________________________________________________________________
	[Header("Etc Variables")]
	public int AttackType;
	public GameObject[] Effects;
	private GameObject spawnedEffect;
	private bool runScript = true;
	/// <summary>
	/// Energy cost and bar scale per move, read at indices 0 to 10: 0-1 for character 0, 2-3 for 1,
	/// 4-5 for 2, 6 for 3, 7-8 for 4 and 9-10 for 5.
	/// </summary>
	public float[] Thresholds;
	public Transform LazerPosition_01;
	/// <summary>
	/// Physics-step counter for the running move; the move routines compare it against fixed step
	/// numbers to time spawns and endings.
	/// </summary>
	private int count;

	private float runCount;
	public Color DisabledColor;
	public Color UsableColor;
	public AudioSource HoldSource;
	public AudioSource Charge;
	public AudioSource Release;
	private float OD_Particle;
	public AudioClip[] ChageClips;
	/// <summary>
	/// Set to PlasmaMidDuration when overdrive is released, then lowered by one each physics step
	/// in ManageOthers while it stays positive.
	/// </summary>
	private float OverDriveTimer;
	/// <summary>
	/// Grows by 2 per step while X is held in OverDriveManager and is compared by equality with 2,
	/// half and full charge. Those cues fire only if PlasmaChargeTime/2 is an even value: 120 gives
	/// 60, which is reached, but 110 gives 55, which is never hit.
	/// </summary>
	private float PlasmaCharge;

	//___________________________________________________________________
	[Header("Plasma Variables")]
	public float PlasmaChargeTime = 120;
	public float PlasmaMidDuration = 500;
	public float PlasmaFullDuration = 1000;
	public float OverDriveJumpIncreace = 0.2f;
	public float OverDriveSpeedBump = 1;
	public float OverDashForce = 100f;
	private float LounchCounter;

	//___________________________________________________________________
	[Header("Bike Variables")]
	public GameObject BikeZoneObj;
	public ParticleSystem BikePowerParticle;

	//___________________________________________________________________
	[Header("ArmorValues")]
	public GameObject ArmorBlast;
	public ParticleSystem[] GetDefenseParticle;
	public bool HasCharge { get; set; }
	public ParticleSystem StartWarnParticles;
	public ParticleSystem[] WarnParticles;
	public AudioSource WarnSource;
	public AudioSource FailSource;
	/// <summary>
	/// Seconds of hold before the warning and before full charge. HoldC is zeroed at the warning,
	/// so DoTime counts from there: with the defaults, about 0.12 + 0.15 + 1.0 seconds of holding
	/// in total.
	/// </summary>
	public float WarnTime = 0.15f;
	public float DoTime = 1f;
	/// <summary>
	/// HoldC times the charge, HoldP times the initial tap grace, and HoldW counts calls made
	/// without a valid hold.
	/// </summary>
	private float HoldC;
	private float HoldW;
	private float HoldP;
	/// <summary>
	/// warned and isOnfull make the warning and the full-charge sound play once per charge;
	/// wasGround requires ground contact before a charge can start.
	/// </summary>
	private bool warned;
	private bool isOnfull;
	private bool wasGround;
	#endregion
	private void Awake()
	{
		// Both components are fetched from this same GameObject.
		Player = GetComponent<PlayerBhysics>();
		Inp = GetComponent<PlayerBinput>();
	}
	private void OnEnable()
	{
		// Restarts the step counter so the next move's timeline begins again at step 1.
		count = 0;
	}
	public void ResetVaribales()
	{
		// Clears the running move; spawnedEffect holds only the most recent effect spawned with
		// that field.
		count = 0;
		AttackType = 0;
		Destroy(spawnedEffect);
    }
    private void Update()
    {
     // Dash handling and the HUD run every frame, while the moves themselves advance per physics
     // step.
     Actions.Action00.ManageDash();
	 ManageBarSizesAndNames();
    }
	void FixedUpdate () 
	{	
		// Move durations are counted in FixedUpdate calls, so a limit such as 130 means that many
		// fixed timesteps. Codes 2 and 4 share the hammer spin routine.
		switch (AttackType)
		{
			case -2:
				JesterDashManagement();
				break;
			case -1:
				DownDashManagement();
				break;
			case 1:
				LazerManagement();
				break;
			case 2:
				HammerSpinManegement();
				break;
			case 3:
				HammerMoonSlash();
				break;
			case 4:
				HammerSpinManegement();
				break;
			case 5:
				EdgyKunaiManager();
				break;
			case 6:
				EdgyExplosionManage();
				break;
			case 7:
				OverDriveManager();
				break;
			case 8:
				PlasmaLounchAttack();
				break;
			case 9:
				BikeGetPower();
				break;
			case 10:
				BikeStartDamageZone();
				break;
			case 11:
				GetArmorDefense();
				break;
			case 12:
				ArmorBlastGo();
				break;
			case 13:
				SuperExplo();
				break;
			default:
				// Covers 0 and any unknown code, leaving the component idle until SuperManagement
				// or another caller sets a new type.
				AttackType = 0;
				break;
		}
		ManageOthers();
		ManageIcons();
    }
	//___________________________________________________________________
	//Fuctions Set Here
	//___________________________________________________________________
	/// <summary>
	/// This fuction manages the size of aditional attack bars and hints
	/// </summary>
	private void ManageBarSizesAndNames () 
	{	
		// Bars scale on x by the raw threshold value. Character 2 swaps its indices (Y uses 5, X
		// uses 4), matching ManageIcons. Character 3 flattens the X bar to zero, and an index
		// outside 0 to 5 leaves the texts and the Y and X bars untouched.
		switch (CharcterAnimatorChange.Character)
		{
			case 0:
				Y_Text.text = Y00_Details;
				X_Text.text = X00_Details;
				Y_Bar.localScale = new Vector3(Thresholds[0], 1, 1);
				X_Bar.localScale = new Vector3(Thresholds[1], 1, 1);
				break;
			case 1:
				Y_Text.text = Y01_Details;
				X_Text.text = X01_Details;
				Y_Bar.localScale = new Vector3(Thresholds[2], 1, 1);
				X_Bar.localScale = new Vector3(Thresholds[3], 1, 1);
				break;
			case 2:
				Y_Text.text = Y02_Details;
				X_Text.text = X02_Details;
				Y_Bar.localScale = new Vector3(Thresholds[5], 1, 1);
				X_Bar.localScale = new Vector3(Thresholds[4], 1, 1);
				break;
			case 3:
				Y_Text.text = Y03_Details;
				X_Text.text = X03_Details;
				Y_Bar.localScale = new Vector3(Thresholds[6], 1, 1);
				X_Bar.localScale = new Vector3(0, 0, 0);
				break;
			case 4:
				Y_Text.text = Y04_Details;
				X_Text.text = X04_Details;
				Y_Bar.localScale = new Vector3(Thresholds[7], 1, 1);
				X_Bar.localScale = new Vector3(Thresholds[8], 1, 1);
				break;
			case 5:
				Y_Text.text = Y05_Details;
				X_Text.text = X05_Details;
				Y_Bar.localScale = new Vector3(Thresholds[9], 1, 1);
				X_Bar.localScale = new Vector3(Thresholds[10], 1, 1);
				break;
		}
		// Zero y and z scales keep the B and A bars flat whatever the x value.
		B_Bar.localScale = new Vector3(Thresholds[0], 0, 0);
		A_Bar.localScale = new Vector3(Thresholds[0], 0, 0);
    }
	/// <summary>
	/// Manages Other Character Specific Actions
	/// </summary>
	private void ManageOthers()
	{
		// Overdrive effect for character 3 only. Each step while rising adds OverDriveJumpIncreace
		// to the upward velocity: at 0.2, fifty rising steps add 10. A trail particle is emitted
		// whenever speed is above 10.
		if (CharcterAnimatorChange.Character == 3 && OverDriveTimer > 0)
		{
			OverDriveTimer--;
			if (Player.rigid.velocity.y > 0)
			{
				Player.rigid.velocity = 
				new Vector3(Player.rigid.velocity.x, Player.rigid.velocity.y + OverDriveJumpIncreace, Player.rigid.velocity.z);
			}
			if (Player.SpeedMagnitude > 10)
			{
				Effects[7].GetComponent<ParticleSystem>().Emit(1);
				OD_Particle = 0;
			}
		}
	}
	/// <summary>
	/// Code for the down dash attack
	/// </summary>
	private void DownDashManagement()
	{
		// The impulse fires on the first step, while DownDashAvailable is still true from entry.
		// Steps 1 and 2 emit trail particles, step 3 does nothing, and step 4 makes the dash
		// available again and returns to action 1.
		count++;
		if (DownDashAvailable)
		{
			// Suppresses the trigger-tap hold sound until SuperManagement sees the player grounded
			// with the trigger released.
			runScript = false;
			Actions.Action00.CharacterAnimator.Play("Down");
			Actions.Action01.DoubleJumpAvailable = false;
			HedgeCamera.Shakeforce = HedgeCamera.Shakeforce + 0.6f;
			// A rising player has vertical speed zeroed first, so the downward push is not spent
			// cancelling the upward motion.
			if (Player.rigid.velocity.y > 0)
			{
				Player.rigid.velocity = new Vector3(Player.rigid.velocity.x, 0, Player.rigid.velocity.z);
				Player.AddVelocity(-transform.up * DownDashPower);
			}
			else if(Player.rigid.velocity.y > -DownDashMaxPower)
			{
				Player.AddVelocity(-transform.up * DownDashPower);
			}
			DownDashAvailable = false;
			DownDashParticle.GetComponent<AudioSource>().Play();
		}
		if(count < 3)
		{
        DownDashParticle.Emit(1);
		}else if(count > 3)
		{
			DownDashAvailable = true;
			Actions.ChangeAction(1);
		}
	}
	/// <summary>
	/// The Jester Dash manager.
	/// </summary>
	private void JesterDashManagement()
	{
		// Each step divides velocity by 1.5, so the player nearly stops while charging. Power
		// grows by the charge rate and is clamped: with rate 1, min 20 and max 200, step 1 gives
		// 20 and step 181 reaches 200.
		Actions.Action00.StopGroundLayer();
		count++;
		if (JesterDashAvailable)
		{
			Charge.Play();
			JesterDashAvailable = false;	
		}
		Player.rigid.velocity = Player.rigid.velocity/1.5f;
		JesterPower = JesterPower + JesterDashChargeRate;
		JesterPower = Mathf.Clamp(JesterPower,JesterDashMinPower,JesterDashMaxPower);
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		Cam.FollowDirection(3, 14, -10, 0);
		JesterRotate();
		// The shake is topped up only near full power, and only while the current shake is below
		// 0.3.
		if(JesterPower > (JesterDashMaxPower - 2) && HedgeCamera.Shakeforce < 0.3f)
		{
			HedgeCamera.Shakeforce = 0.2f;
		}
		// Below 40 the accumulator grows by power times the amount. From 40 to 60 it bursts and
		// resets, so power 20 with amount 1 goes 0, 20, 40, then bursts. Above 60 it emits 3 per
		// step without resetting: power 70 lands at 70 and stays there until the trigger is
		// released.
		if(JesterParticle < 40)
		{
			JesterParticle = JesterParticle + (JesterPower * JesterDashParticleAmmount);
		}else if(JesterParticle > 60)
		{
			//ParticleSystem
			JesterDashPrepParticle.Emit(3);
		}else
		{	
			JesterDashPrepLighting.Emit(4);
			JesterDashPrepParticle.Emit(1);
			JesterParticle = 0;
		}
		// Releasing the trigger fires the dash along the facing that JesterRotate set up, scaled
		// by the charged power, and hands control back to action 1.
		if (Inp.L_trigCount <= 0)
		{
			Charge.Stop();
			HedgeCamera.Shakeforce = HedgeCamera.Shakeforce + 0.9f;
			Release.Play();
			JesterDashGoLighting.Play();
			JesterDashGoParticle.Play();
			Player.AddVelocity(Actions.Action03.CharacterAnimator.transform.forward * JesterPower);
			Actions.ChangeAction(1);
		}
	}
	/// <summary>
	/// Manages the rotation of the character
	/// </summary>
	private void JesterRotate()
	{
		Actions.Action00.ManageSkinRotation();
	}
	/// <summary>
	/// The Lazer special attack management
	/// </summary>
	private void LazerManagement()
	{
		// The player is held still and invincible. On step 2 it turns toward the stick if input
		// magnitude squared is at least 0.1, and it leaves after step 130.
		count++;
		Actions.Action00.ManageSkinRotation();
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		if (count == 2)
		{
			if(Player.MoveInput.sqrMagnitude >= 0.1f)
			{
				Actions.Action00.ForceCharDirToInput();
			}
		}
		if(count == 10)
		{
			
		}else if(count > 130)
		{
			Actions.ChangeAction(1);
		}
	}
	private void ExplosionManagement()
	{
		// Spawns Effects[1] parented to the player on step 10 under a slowdown, and ends after
		// step 100.
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		if(count == 10)
		{
			TimeControl.SlowDown(0.3f,0.1f);
			spawnedEffect = Instantiate(Effects[1],transform.position,transform.rotation,transform);
		}else if(count > 100)
		{
			Actions.ChangeAction(1);
		}
	}
	private void HammerMoonSlash()
	{
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		// The slash effect is spawned unparented at LazerPosition_01, so it stays in the world
		// instead of following the player.
		if(count == 10)
		{
			TimeControl.SlowDown(0.3f,0.1f);
			Instantiate(Effects[3],LazerPosition_01.position,LazerPosition_01.rotation);
		}else if(count > 60)
		{
			Actions.ChangeAction(1);
		}
	}
	private void HammerSpinManegement()
	{
		// Unlike the other hammer and edgy moves, velocity is not zeroed here. The effect is
		// parented to LazerPosition_01 so it moves with the player, and it is stored for
		// ResetVaribales.
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		if(count == 10)
		{
			spawnedEffect = Instantiate(Effects[2],LazerPosition_01.position,LazerPosition_01.rotation,LazerPosition_01);
		}else if(count > 130)
		{
			Actions.ChangeAction(1);
		}
	}
	private void EdgyKunaiManager()
	{
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		// Three throws, at steps 5, 10 and 15, each with its own slowdown; spawnedEffect ends up
		// holding only the last one. The move ends after step 20.
		if(count == 5)
		{
			TimeControl.SlowDown(0.3f,0.1f);
			spawnedEffect = Instantiate(Effects[4],LazerPosition_01.position,LazerPosition_01.rotation);
		}else if (count == 10)
		{
			TimeControl.SlowDown(0.3f,0.1f);
			spawnedEffect = Instantiate(Effects[4],LazerPosition_01.position,LazerPosition_01.rotation);
		}else if (count == 15)
		{
			TimeControl.SlowDown(0.3f,0.1f);
			spawnedEffect = Instantiate(Effects[4],LazerPosition_01.position,LazerPosition_01.rotation);
		}else if(count > 20)
		{
			Actions.ChangeAction(1);
		}
	}
	private void EdgyExplosionManage()
	{
		// Holds the player still and invincible for 110 steps while the animator plays the move.
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		if(count == 10)
		{
			
		}else if(count > 110)
		{
			Actions.ChangeAction(1);
		}
	}
	private void OverDriveManager()
	{
		// Holding X charges; the first call without X applies the result at once. Particle pace is
		// +2 per step below half charge, +5 between half and full, and +11 above full. Exactly
		// half or exactly full matches none of the three branches.
		if(Inp.X)
		{
			PlasmaCharge = PlasmaCharge + 2;
			Actions.Action00.CharacterAnimator.SetInteger("Action",8);
			Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
			Actions.Action00.CharacterAnimator.SetLayerWeight(6, 0);
			JesterRotate();
			Player.rigid.velocity = Player.rigid.velocity/2;
			if(PlasmaCharge < (PlasmaChargeTime/2))
			{
				OD_Particle = OD_Particle + 2;
			}else if(PlasmaCharge > (PlasmaChargeTime/2) && PlasmaCharge < PlasmaChargeTime){

				OD_Particle = OD_Particle + 5;
			}else if(PlasmaCharge > PlasmaChargeTime)
			{
				OD_Particle = OD_Particle + 11;
			}
			// Each charge stage, at 2, at half and at full, shakes the camera, replays Effects[9]
			// and plays the matching ChageClips sound.
			if(PlasmaCharge == 2)
			{
				HedgeCamera.Shakeforce = 0.2f;
				Effects[9].GetComponent<ParticleSystem>().Play();
				Effects[6].GetComponent<AudioSource>().clip = ChageClips[0];
				Effects[6].GetComponent<AudioSource>().Play();
			}else if(PlasmaCharge == (PlasmaChargeTime/2))
			{
				HedgeCamera.Shakeforce = 0.2f;
				Effects[9].GetComponent<ParticleSystem>().Play();
				Effects[6].GetComponent<AudioSource>().clip = ChageClips[1];
				Effects[6].GetComponent<AudioSource>().Play();
			}else if(PlasmaCharge == PlasmaChargeTime)
			{
				HedgeCamera.Shakeforce = 0.2f;
				Effects[9].GetComponent<ParticleSystem>().Play();
				Effects[6].GetComponent<AudioSource>().clip = ChageClips[2];
				Effects[6].GetComponent<AudioSource>().Play();
			}
			// A particle is emitted once the accumulator passes 20: every 11 steps at +2, every 5
			// at +5, and every 2 at +11.
			if(OD_Particle > 20)
			{
				Effects[6].GetComponent<ParticleSystem>().Emit(1);
				OD_Particle = 0;
			}
		}else
		{
			HedgeCamera.Shakeforce = 0.2f;
			// The speed buff lasts PlasmaFullDuration/2, which is 500 with the defaults.
			// OverDriveTimer then drives the jump and trail effect in ManageOthers, and
			// PlasmaCharge is zeroed so the next charge starts from stage one.
			ItenDropBuffsControl.SetBuffs(true,false,false);
			ItenDropBuffsControl.SpeedCounter = PlasmaFullDuration/2F;
			Effects[8].GetComponent<ParticleSystem>().Play();
			Effects[8].GetComponent<AudioSource>().Play();
			OverDriveTimer = PlasmaMidDuration;
			PlasmaCharge = 0;
			Actions.ChangeAction(1);
		}
	}
	/// <summary>
	/// The Plasma torrent attack specific code
	/// </summary>
	private void PlasmaLounchAttack()
	{
		//Plasma Torrent
		count++;
		// Halves velocity every step and resets the dash. The direction can be set from input on
		// step 2, and the move ends after step 90 with the plasma charge cleared.
		Player.rigid.velocity = Player.rigid.velocity/2;
		Actions.Action00.ResetDash();
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		if(count == 2)
		{
			if(Player.MoveInput.sqrMagnitude >= 0.1f)
			{
				Actions.Action00.ForceCharDirToInput();
			}
		}
		if(count > 8)
		{
			LounchCounter = LounchCounter + 2;
		}
		if(count > 90)
		{
			PlasmaCharge = 0;
			Actions.ChangeAction(1);
		}
		if(LounchCounter > 5)
		{
		}
	}
	/// <summary>
	/// Starts bike damage zone Special attack
	/// </summary>
	private void BikeStartDamageZone()
	{
		// The animation and buff depend on the character: 4 sets SpecialType 10 with the second
		// buff flag, and 5 sets SpecialType 11 with the third. Both are reapplied every step until
		// step 120.
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		if(CharcterAnimatorChange.Character == 4)
		{
			Actions.Action00.CharacterAnimator.SetInteger("SpecialType",10);
			ItenDropBuffsControl.SetBuffs(false,true,false);
		}
		if(CharcterAnimatorChange.Character == 5)
		{
			Actions.Action00.CharacterAnimator.SetInteger("SpecialType",11);
			ItenDropBuffsControl.SetBuffs(false,false,true);
		}
		Player.rigid.velocity = Vector3.zero;
		if(count > 120)
		{
			Actions.ChangeAction(1);
		}
	}
	/// <summary>
	/// Gets the bike power.
	/// </summary>
	private void BikeGetPower()
	{
		// A one-step action: it grants the buff, plays the particle and its sound, then returns to
		// action 1 within the same call.
		HedgeCamera.Shakeforce = HedgeCamera.Shakeforce + 0.5F;
		ItenDropBuffsControl.SetBuffs(false,true,false);
		BikePowerParticle.Play();
		BikePowerParticle.GetComponent<AudioSource>().Play();
		Actions.ChangeAction(1);
	}
	private void ArmorBlastGo()
	{
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		// The blast is spawned once, on step 3, at the character model's position and rotation;
		// the move ends after step 35.
		if(count == 3)
		{
			HedgeCamera.Shakeforce = 0.5f;
			Instantiate(ArmorBlast,Actions.Action00.CharacterAnimator.transform.position,Actions.Action00.CharacterAnimator.transform.rotation);
		}else if (count > 35)
		{
			Actions.ChangeAction(1);
		}
	}
	private void SuperExplo()
	{
		// Holds the player still and invincible for 35 steps; this routine spawns nothing itself.
		count++;
		Actions.Action04Control.MakeInvencible(-5);
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetInteger("Action",8);
		Actions.Action00.CharacterAnimator.SetInteger("SpecialType",AttackType);
		if(count > 35)
		{
			Actions.ChangeAction(1);
		}
	}
	private void GetArmorDefense()
	{
		// Each defense particle and the AudioSource on its object are started. The defense buff
		// counter is set to 4000 and the action ends in the same step.
		for(int i = 0; i < GetDefenseParticle.Length;i ++)
		{
			GetDefenseParticle[i].GetComponent<AudioSource>().Play();
			GetDefenseParticle[i].Play();
		}
		ItenDropBuffsControl.SetBuffs(false,false,true);
		ItenDropBuffsControl.DefenseCounter = 4000;
		Actions.ChangeAction(1);
	}
	//___________________________________________________________________
	//The aditional Actions
	//___________________________________________________________________
	public void SuperManagement()
	{
		// The hold sound plays on a trigger tap only while runScript is true, and runScript goes
		// false once a down dash fires.
		if(Inp.L_Trig_Tap && runScript)
		{
			HoldSource.Play();
		}
		// The trigger must be released while grounded before another Jester dash is allowed, so
		// one Jester dash can be used per airtime.
		if(Inp.L_trigCount <= 0 && Player.Grounded)
		{
			runScript = true;
			JesterDashAvailable = true;
		}
		if(Player.Grounded)
		{
			DownDashAvailable = true;
		}
		if(Player.Grounded)
		{
			wasGround = true;
		}
		// This check runs before the release branch below. On the call where Y and R1 are let go,
		// HoldC still holds last frame's full value, so the move fires here; HoldC is only zeroed
		// afterwards.
		if(HoldC >= DoTime)
		{
			if(!isOnfull)
			{
				isOnfull = true;
				FailSource.Play();
			}
            // At level L02 a full release spends all energy and starts a character move through
            // action 8; otherwise a release goes to action 7, or to overdrive for character 3.
            if (PlayerHealthAndStats.Level == AttackLevel.L02)
            {
                var emission = WarnParticles[2].emission;
                emission.enabled = true;
                FailSource.pitch = 1.6f;
                if (Inp.Y || Inp.R1_Hold)
                {
                }
                else
                {
                    // Clearing wasGround means the player must touch the ground again before the
                    // next charge can start.
                    wasGround = false;
                    for (int i = 0; i < WarnParticles.Length; i++)
                    {
                        WarnParticles[i].Stop();
                    }
                    Actions.Action00.StopGroundLayer();
                    HoldC = -1;
                    warned = false;
                    PlayerHealthAndStats.Energy = 0;
                    Actions.ChangeAction(8);
                    // Characters 4 and 5 both map to 10, because BikeStartDamageZone picks the
                    // animation by character. Any other index leaves AttackType unchanged.
                    switch (CharcterAnimatorChange.Character)
                    {
                        case 0:
						AttackType = 1;
                        break;
                        case 1:
						AttackType = 2;
                        break;
                        case 2:
						AttackType = 6;
                        break;
                        case 3:
						AttackType = 8;
                        break;
                        case 4:
						AttackType = 10;
                        break;
                        case 5:
						AttackType = 10;
                        break;
                        case 6:
						AttackType = 13;
                        break;
                        default:
                            break;
                    }
                }
            }else
            {
                var emission = WarnParticles[1].emission;
                emission.enabled = true;
                FailSource.pitch = 1.1f;
                if (Inp.Y || Inp.R1_Hold)
                {
                }else
                {
                    wasGround = false;
                    for (int i = 0; i < WarnParticles.Length; i++)
                    {
                        WarnParticles[i].Stop();
                    }
                    if (CharcterAnimatorChange.Character != 3)
                    {
                        // Setting HoldW to 10 means the release branch below, which runs in this
                        // same call, passes its limit of 6 at once and clears the warning state.
                        HoldW = 10;
                        Actions.ChangeAction(7);
                        Actions.Action00.StopGroundLayer();
                        Actions.Action00.CharacterAnimator.SetTrigger("HoldBlast");
                        FailSource.Play();
                    }else
                    {
			         HoldW = 10;
			        Actions.Action00.StopGroundLayer();
			        Actions.Action00.StopGroundLayer();
			        warned = false;
				    Actions.ChangeAction(8);
				    AttackType = 7;
			        }
                }
            }
        }else if(HoldC >= WarnTime)
		{
			// The first crossing of WarnTime plays the warning and zeroes HoldC. Later crossings
			// only re-enable emission, because warned stays true.
			if(!warned)
			{
				for (int i = 0; i < WarnParticles.Length; i++)
				{
                    WarnParticles[i].Play();
				}
				StartWarnParticles.Play();
				warned = true;
				WarnSource.Play();
				HoldC = 0;
			}	
			var emission = WarnParticles[0].emission;
            	emission.enabled = true;
		}
		if(Inp.Y || Inp.R1_Hold)
		{
			// A hold in the air counts as no hold at all. On the ground, the first 0.12 seconds
			// only switch emission off, so a quick tap never starts the charge timer.
			if(wasGround)
			{
				HoldP = HoldP + Time.deltaTime;
				if(HoldP > 0.12f)
				{
					HoldW = 0;
					HoldC = HoldC + Time.deltaTime;
				}else
				{
					for (int i = 0; i < WarnParticles.Length; i++)
					{
						var emission = WarnParticles[i].emission;
							emission.enabled = false;
					}
				}
			}else{
				isOnfull = false;
				HoldC = 0;
				HoldP = 0;
				HoldW++;
				// After six consecutive calls without a valid hold, the warning is cleared and
				// every warning emission is switched off.
				if(HoldW >= 6)
				{
					HoldC = 0;
					warned = false;
					if(WarnParticles[0].emission.enabled == true)
					{
						for (int i = 0; i < WarnParticles.Length; i++)
						{
							var emission = WarnParticles[i].emission;
								emission.enabled = false;
						}
					}
				}
			}
		}else{
			isOnfull = false;
			HoldC = 0;
			HoldP = 0;
			HoldW++;
			if(HoldW >= 6)
			{
				HoldC = 0;
				warned = false;
				if(WarnParticles[0].emission.enabled == true)
				{
					for (int i = 0; i < WarnParticles.Length; i++)
					{
						var emission = WarnParticles[i].emission;
							emission.enabled = false;
					}
				}
			}
			
		}
		// Both dash checks run while the trigger is held. If A and B qualify in the same call, the
		// Jester check runs second and its type -2 wins.
		if(Inp.L_trigCount > 0)
		{
			runCount = runCount + Time.deltaTime;
			SpcIcon.SetActive(true);
			if(Inp.A_Tap && DownDashAvailable && !Player.Grounded && !Actions.Action01.OnWall)
			{
				Actions.ChangeAction(8);
				AttackType = -1;
				count = 0;
			}
			if(Inp.B && JesterDashAvailable)
			{
				Actions.ChangeAction(8);
				AttackType = -2;
				count = 0;
			}
		}else
		{
			
			// Releasing the trigger discards any Jester charge, so the next Jester dash starts
			// again from the minimum power.
			JesterPower = 0;
			JesterParticle = 0;
			runCount = 0;
			SpcIcon.SetActive(false);
		}
	}
	public void ManageIcons()
	{
		// An icon counts as usable only when energy is strictly greater than its threshold, so
		// equal energy shows as disabled. Character 3's X icon is always shown as usable.
		switch (CharcterAnimatorChange.Character)
		{
			case 0:
				if (PlayerHealthAndStats.Energy > Thresholds[0])
				{
					Icons[0].color = UsableColor;
				}else
				{
					Icons[0].color = DisabledColor;
				}
				if (PlayerHealthAndStats.Energy > Thresholds[1])
				{
					Icons[1].color = UsableColor;
				}else
				{
					Icons[1].color = DisabledColor;
				}
				ChangeIcons(CharAttacks_00);
				break;
			case 1:
				if (PlayerHealthAndStats.Energy > Thresholds[2])
				{
					Icons[0].color = UsableColor;
				}else
				{
					Icons[0].color = DisabledColor;
				}
				if (PlayerHealthAndStats.Energy > Thresholds[3])
				{
					Icons[1].color = UsableColor;
				}else
				{
					Icons[1].color = DisabledColor;
				}
				ChangeIcons(CharAttacks_01);
				break;
			case 2:
				if (PlayerHealthAndStats.Energy > Thresholds[5])
				{
					Icons[0].color = UsableColor;
				}else
				{
					Icons[0].color = DisabledColor;
				}
				if (PlayerHealthAndStats.Energy > Thresholds[4])
				{
					Icons[1].color = UsableColor;
				}else
				{
					Icons[1].color = DisabledColor;
				}
				ChangeIcons(CharAttacks_02);
				break;
			case 3:
				Icons[1].color = UsableColor;
				if (PlayerHealthAndStats.Energy > Thresholds[6])
				{
					Icons[0].color = UsableColor;
				}else
				{
					Icons[0].color = DisabledColor;
				}
				ChangeIcons(CharAttacks_03);
				break;
			case 4:
				if (PlayerHealthAndStats.Energy > Thresholds[7])
				{
					Icons[0].color = UsableColor;
				}else
				{
					Icons[0].color = DisabledColor;
				}
				if (PlayerHealthAndStats.Energy > Thresholds[8])
				{
					Icons[1].color = UsableColor;
				}else
				{
					Icons[1].color = DisabledColor;
				}
				ChangeIcons(CharAttacks_04);
				break;
			case 5:
				if (PlayerHealthAndStats.Energy > Thresholds[9])
				{
					Icons[0].color = UsableColor;
				}else
				{
					Icons[0].color = DisabledColor;
				}
				if (PlayerHealthAndStats.Energy > Thresholds[10])
				{
					Icons[1].color = UsableColor;
				}else
				{
					Icons[1].color = DisabledColor;
				}
				ChangeIcons(CharAttacks_05);
				break;
		}
	}
	private void ChangeIcons(Sprite[] s)
	{
		// Writes Icons[i] for every sprite in s, so an Icons array shorter than s throws.
		for (int i = 0; i < s.Length; i++)
		{
			Icons[i].sprite = s[i];
		}
	}
	private void bck() {
		// Trigger plus face button spends the move's threshold and starts it, but only when energy
		// is strictly above that threshold: with energy 30 and threshold 30, nothing happens.
		// Character 3's X needs no energy. If both buttons qualify in one call, both costs are
		// subtracted and the second check's AttackType stays.
		if(Inp.L_trigCount > 0)
		{
			runCount = runCount + Time.deltaTime;
			SpcIcon.SetActive(true);
			if(Inp.A_Tap && DownDashAvailable && !Player.Grounded)
			{
				Actions.ChangeAction(8);
				AttackType = -1;
				count = 0;
			}
			if(Inp.B && JesterDashAvailable)
			{
				Actions.ChangeAction(8);
				AttackType = -2;
				count = 0;
			}
			if (CharcterAnimatorChange.Character == 0)
			{
				if(Inp.Y && PlayerHealthAndStats.Energy > Thresholds[0])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[0];
					Actions.ChangeAction(8);
					AttackType = 1;
				}
				if(Inp.X && PlayerHealthAndStats.Energy > Thresholds[1])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[1];
					Actions.ChangeAction(8);
					AttackType = 2;
				}
			}else if (CharcterAnimatorChange.Character == 1)
			{
				if(Inp.X && PlayerHealthAndStats.Energy > Thresholds[3])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[3];
					Actions.ChangeAction(8);
					AttackType = 3;
				}
				if(Inp.Y && PlayerHealthAndStats.Energy > Thresholds[2])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[2];
					Actions.ChangeAction(8);
					AttackType = 4;
				}
			}else if (CharcterAnimatorChange.Character==2)
			{
				if(Inp.X && PlayerHealthAndStats.Energy > Thresholds[4])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[4];
					Actions.ChangeAction(8);
					AttackType = 5;
				}
				if(Inp.Y && PlayerHealthAndStats.Energy > Thresholds[5])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[5];
					Actions.ChangeAction(8);
					AttackType = 6;
				}
			}else if (CharcterAnimatorChange.Character == 3)
			{
				if(Inp.X)
				{
					Actions.ChangeAction(8);
					AttackType = 7;
				}
				if(Inp.Y && PlayerHealthAndStats.Energy > Thresholds[6])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[6];
					Actions.ChangeAction(8);
					AttackType = 8;
				}
			}else if (CharcterAnimatorChange.Character == 4)
			{
				if(Inp.X && PlayerHealthAndStats.Energy > Thresholds[7])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[7];
					Actions.ChangeAction(8);
					AttackType = 9;
				}
				if(Inp.Y && PlayerHealthAndStats.Energy > Thresholds[8])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[8];
					Actions.ChangeAction(8);
					AttackType = 10;
				}
			}else if (CharcterAnimatorChange.Character == 5)
			{
				if(Inp.X && PlayerHealthAndStats.Energy > Thresholds[9])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[9];
					Actions.ChangeAction(8);
					AttackType = 11;
				}
				if(Inp.Y && PlayerHealthAndStats.Energy > Thresholds[10])
				{
					PlayerHealthAndStats.Energy = PlayerHealthAndStats.Energy - Thresholds[10];
					Actions.ChangeAction(8);
					AttackType = 12;
				}
			}
		}else
		{
			
			// With the trigger released, the Jester charge, particle pacing and hold time are
			// reset and the special icon is hidden.
			JesterPower = 0;
			JesterParticle = 0;
			runCount = 0;
			SpcIcon.SetActive(false);
		}
	}


}
