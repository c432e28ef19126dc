/*
 * Runs an enemy's AI as actions chosen by the Action number: -2 is knocked into the air, -1 is
 * hurt, 0 follows and strafes the player, 1 attacks and 2 does nothing. FixedUpdate runs the
 * current action, clears the per-step hit guard, and pushes the body up when ground is close
 * below. Update destroys the enemy once the player is beyond DestroyDistance. Hits go from
 * OnTriggerEnter through ApplyHit to ManageKnockBack, which drains armor or starts a hurt action.
 * Each action change resets the step counter count and redraws random01.
 */
using UnityEngine;

public class CopterStateMachine : MonoBehaviour 
{
	private EnemyBhysics Phys;
	private EnemyHealth Health;
	public int Action {get; set;}
	public Animator Anim;
	private HedgeCamera Cam;
	private PlayerBhysics PlayerPhysics;
	private Transform Player;
	private Vector3 InitialPosition;
	public Vector3 Target {get; set;}
	private int count;
	/// <summary>
	/// Number of close strafe steps before an attack, redrawn from EndActionRange on each action
	/// change.
	/// </summary>
	private float random01;
	public Vector2 EndActionRange;
	private int AttackType;
	public float DestroyDistance;
	public float GroundDistance;
	public float GoUpSpeed;
	private Ray ray;
	private HitBoxInfo hit;
	/// <summary>
	/// Cleared every FixedUpdate, so OnTriggerEnter applies at most one hit between physics steps.
	/// </summary>
	private float OnCollisionCounter;

	[Header("Action 00 - Strafe")]
	public float StrafeDistance = 5;
	public float MaxDistance = 200;
	[Header("Damaged")]
	public float KockBackDistance = 2;
	private float Dist;

	void Awake ()
	{
		Cam = HedgeCamera.GetHedgeCamera ();
		Player = PlayerBhysics.GetPlayerTranform ();
		PlayerPhysics = Player.GetComponent<PlayerBhysics> ();
		Phys = GetComponent<EnemyBhysics> ();
		Health = GetComponent<EnemyHealth> ();
		InitialPosition = transform.position;
		Target = InitialPosition;
		random01 = Random.Range (EndActionRange.x, EndActionRange.y);
	}

	void FixedUpdate () 
	{
		Anim.SetBool ("Grounded", Phys.Grounded);

		switch (Action) 
		{

		case -2:
			Action_n02_HurtFly ();
			break;
		case -1:
			Action_n01_Hurt ();
			break;

		case 0:
			Action_00_FollowAndStrafe ();
			break;
		case 1:
			Action_01_Attacking (); 
			break;
		case 2:
			/* Do Nothing */
			break;
		default:
			break;
		}

		OnCollisionCounter = 0;
		GroundRay ();

	}

	void Update()
	{
		Dist = Vector3.Distance (Player.transform.position, transform.position);

		if (Dist > DestroyDistance)
		{
			Destroy (gameObject);
		}
	}
	void GroundRay()
	{
		ray.origin = transform.position;
		ray.direction = -transform.up;
		// Any collider within GroundDistance straight below adds GoUpSpeed of upward velocity each
		// step, holding the body off the ground.
		if (Physics.Raycast (ray, GroundDistance)) 
		{
			Phys.AddVelocity ( transform.up * GoUpSpeed);
		}
	}

	void Action_n02_HurtFly ()
	{
		// Leaves the knocked-up state only after more than 15 grounded steps; count does not grow
		// while airborne.
		if (Phys.Grounded) 
		{
			Anim.SetInteger ("Action", -3);
			count ++;
			if (count > 15) {
				ChangeAction (0);
			}
		} else 
		{
			Anim.SetInteger ("Action", -2);
		}

	}
	void Action_n01_Hurt ()
	{

		count ++;

		// The hurt animation starts on the first step only, and the action ends on step 61.
		if (count == 1) 
		{
			Anim.SetInteger ("Action", -1);
			Anim.SetTrigger ("TakeDamage");
		}
		else if (count > 60) 
		{
			ChangeAction (0);
		}

	}

	void Action_00_FollowAndStrafe ()
	{
		// Set the Base Data
		Target = Player.transform.position;
		float Dist = Vector3.Distance (Player.transform.position, transform.position);
		Anim.SetFloat ("GroundSpeed", Phys.SpeedMagnitude);

		// The ranges overlap between StrafeDistance and StrafeDistance + 1: with StrafeDistance 5,
		// at distance 5.5 the body both moves forward and strafes, and the Animator ends with
		// Action 1.
		if (Dist < MaxDistance && Dist > StrafeDistance)
		{
			LookPlayer (16);
			Phys.AddVelocity (transform.forward * Phys.MoveAccell);
			Anim.SetInteger ("Action", 0);
		}

		if (Dist < StrafeDistance + 1)
		{
			LookPlayer (16);
			Phys.AddVelocity (-transform.right * Phys.MoveAccell/2);
			Anim.SetInteger ("Action", 1);
			count ++;
		}

		// count rises only while strafing close in, so the attack starts after more than random01
		// close steps.
		if (count > random01) 
		{
			ChangeAction (1, true);
		}
	}


	void Action_01_Attacking ()
	{
		LookPlayer (16);
		count ++;
		Anim.SetInteger ("Action", 2);
		Anim.SetInteger ("AttackNumber", AttackType);


		// After 121 steps the attack ends, a new AttackType is drawn and the body is pushed
		// backwards.
		if (count > 120)
		{
			ChangeAction (0);
			AttackType = Mathf.RoundToInt ( Random.Range(0 ,1));
			Phys.AddVelocity (-transform.forward * Phys.MoveAccell);
		}
	}

	public void LookPlayer (float speed)
	{
		// Only yaw is used: the target's height is dropped, and the model under Anim is turned
		// rather than this transform.
		Vector3 dir = Target - transform.position;
		dir.y = 0;

		Quaternion qDir = Quaternion.LookRotation (dir, transform.up);

		Anim.transform.rotation = Quaternion.Lerp (Anim.transform.rotation, qDir, Time.deltaTime * speed);
	}

	public void ChangeAction (int action)
	{
		count = 0;
		random01 = Random.Range (EndActionRange.x, EndActionRange.y);
		Action = action;
	}

	public void ChangeAction (int action, bool change)
	{
		count = 0;
		random01 = Random.Range (EndActionRange.x, EndActionRange.y);
		// Integer Random.Range excludes its upper bound, so this gives 1, the attacking action.
		Action = Random.Range (1, 2);
		Anim.SetTrigger ("DoAttack");
	}


	public void ChangeActionForced ()
	{
		count = 0;
		random01 = Random.Range (EndActionRange.x, EndActionRange.y);
		// Gives 1 (attacking) or 2 (doing nothing).
		Action = Random.Range (1, 3);
		Anim.SetTrigger ("DoAttack");

	}

	void NullSpeed (bool x, bool y, bool z)
	{
		Vector3 newSpeed = Phys.Rigid.velocity;	

		if (x) 
		{
			newSpeed.x = 0;
		}
		if (z) 
		{
			newSpeed.z = 0;
		}
		if (y) { 
			newSpeed.y = 0;
		}

		Phys.Rigid.velocity = newSpeed;
	}

	void SetSpeed (float x, float y, float z)
	{
		Vector3 newSpeed = new Vector3 (x, y, z);
		Phys.Rigid.velocity = newSpeed;
	}



	void SetSpeedRelative (float x, float y, float z, Vector3 dir)
	{
		Vector3 newSpeed = new Vector3 (x, y, z);
		// Scales dir component by component; dir (1,0,2) with (3,4,5) gives velocity (3,0,10).
		Phys.Rigid.velocity = Vector3.Scale (dir, newSpeed);
	}

	public void ManageKnockBack (int Knock, Vector3 dir, float ArmourDamage)
	{
		// Velocity is cleared for every hit, including hits absorbed by armor.
		NullSpeed (true, true, true);
		// With armor at 0 or below, knock 0 is a grounded hurt, 1 launches backwards and up, and 2
		// launches along dir; other values only leave the velocity cleared.
		if (Health.Armor <= 0) 
		{
			// Grounded Knock  
			if (Knock == 0)
			{
				Anim.SetTrigger ("Damage");

				ChangeAction (-1);
				if (!Phys.Grounded) 
				{
					dir.y = 10;
					Phys.AddVelocity (dir);
				}

			}
			// FlyUp
			if (Knock == 1)
			{
				Anim.SetTrigger ("Damage");
				Anim.SetInteger ("Action", -2);
				ChangeAction (-2);
				// The incoming direction is replaced, throwing the body 75 back from its facing
				// and 85 up.
				dir = transform.forward * -75;
				dir.y = 85;
				Phys.AddVelocity (dir);



			}

			// Do flying Knock Back
			if (Knock == 2)
			{

				Anim.SetTrigger ("Damage");
				Anim.SetInteger ("Action", -2);

				ChangeAction (-2);

				// Do Animations n Stuff
				dir.y = 110;
				Phys.AddVelocity (dir);

			}


		} 
		else 
		{
			// While armor remains, the hit only reduces armor and no hurt action starts.
			Health.Armor -= ArmourDamage;
		}

	}

	public void ForcedKnock (Vector3 dir)
	{
		Anim.SetTrigger ("Damage");
		Anim.SetInteger ("Action", -2);

		ChangeAction (-2);
		dir.y = 35;
		Phys.AddVelocity (dir);
	}

	void ApplyHit(HitBoxInfo h)
	{



		// Only hitboxes with ID 1 deal damage; other hitboxes are ignored.
		if (h.ID == 1) 
		{
			// Read and Apply Hit Data
			PlayerHealthAndStats.AddEnergy (PlayerHealthAndStats.EnergyOnHit);
			Health.HP -= AttackEvents.GetDamageToDeal (h.Damage, h.ID);
			// Zeroing armor before the knockback call lets the same hit knock the body back.
			if (h.isParryBreak) 
			{
				Health.Armor = 0;
			}

			if (h.ForcedKnockback) {
				// KnockBack
				ManageKnockBack (2, h.Direction * KockBackDistance, h.KnockBackPower);
				TimeControl.HitLag (0.05f);
			} else {
				// KnockBack
				ManageKnockBack (h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower);
			}
		}
	}

	public void OnTriggerStay(Collider col)
	{
		if (col.tag == "Pit")
		{
			// Applied on every physics step spent inside a Pit trigger, 100 HP each time.
			Health.HP -= 100;

		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "HitBox" && OnCollisionCounter == 0) {
			// GetComponentInChildren also checks the object itself, so this finds HitBoxInfo on
			// the parent, grandparent or great-grandparent or their children; the first level that
			// has one wins.
			if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo> ()) {
				ApplyHit (col.transform.parent.GetComponentInChildren<HitBoxInfo> ());
				OnCollisionCounter++;
			} else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo> ()) {
				ApplyHit (col.transform.parent.parent.GetComponentInChildren<HitBoxInfo> ());
				OnCollisionCounter++;
			} 
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo> ()) {
				ApplyHit (col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo> ());
				OnCollisionCounter++;
			}

		}
	}

}
