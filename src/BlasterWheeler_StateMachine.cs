/*
 * Runs an enemy as an integer action machine stepped in FixedUpdate. In seek mode it holds a
 * distance band around the player, and after a random number of close steps it picks one of three
 * animator-driven attacks; each attack returns to seeking once its step counter passes a limit.
 * Hits come in through OnTriggerEnter, at most one per physics step. ApplyHit deals the damage,
 * then ManageKnockBack lets armour decide between absorbing the hit and entering a hurt or
 * launched action. Update separately fades the shake layer and destroys the enemy when the player
 * is far away.
 */
using UnityEngine;

public class BlasterWheeler_StateMachine : MonoBehaviour
{

	/// <summary>
	/// -2 is launched, -1 is staggered, 0 is seeking and 1 to 3 are attacks; any other value falls
	/// back to seeking.
	/// </summary>
	public int Action { get; set; }

	private EnemyBhysics Physics;
	private EnemyHealth Health;
	public Animator Anim;

	private HedgeCamera Cam;
	private PlayerBhysics PlayerPhysics;
	private Transform Player; // I KNOW it's a shitty solution
	public Vector3 Target { get; set; } // Look Position;

	private Vector3 InitialPosition;
	private float count;
	private float count2;

	private float random01;
	private float GroundSpeed;
	private int AttackType;
	private int r;


	public Vector2 EndActionRange;

	//Action 00

	[Header("Action 00")]
	public float DistanceMinDistance = 30f;
	public float MinDistance = 40f;
	public float MaxDistance = 100f;
	public float AttackTime = 60;
	public float NumbOfAttacks = 3;
	public float LookRot00 = 2f;
	public float Drag = 1.1f;

	//Action 01

	[Header("Action 01")]
	public float DistanceItelfAmm = 20f;
	public float DistanceItselfDuration = 200;
	public float LookRot01 = 2f;

	[Header("Damaged")]
	public AudioSource EnemyCry;
	private float shake;

	public float KockBackDistance = 3f;
	public float ShakeAnimationReduction;

	private HitBoxInfo hit;
	private float OnCollisionCounter;
	// Use this for initialization
	void Awake()
	{
		// Objects tagged MainCamera (with a HedgeCamera) and Player must exist when this awakes,
		// or these lookups throw.
		Cam = GameObject.FindWithTag("MainCamera").GetComponent<HedgeCamera>();
		Player = GameObject.FindGameObjectWithTag("Player").transform;
		PlayerPhysics = Player.GetComponent<PlayerBhysics>();
		Physics = GetComponent<EnemyBhysics>();
		Health = GetComponent<EnemyHealth>();

		InitialPosition = transform.position;
		Target = InitialPosition;
		// Drawn once and not redrawn by ChangeAction, so each enemy keeps the same wait before
		// every attack. For example, with EndActionRange (40, 80) a roll of 57.3 means an attack
		// starts after 58 close-range steps.
		random01 = Random.Range(EndActionRange.x, EndActionRange.y);
	}

	void FixedUpdate()
	{
		Anim.SetBool("Grounded", Physics.Grounded);
		Anim.SetFloat("GroundSpeed", Physics.SpeedMagnitude);

		switch (Action)
		{
			case -2:
				Action_n02_HurtFly();
				break;
			case -1:
				Action_n01_Hurt();
				break;
			case 0:
				Action_00_SeekAndAttack();
				break;
			case 1:
				Action_01_AttackingNormal();
				break;
			case 2:
				Action_02_AttackingNormal();
				break;
			case 3:
				Action_03_AttackingNormal();
				break;
			default:
				Action_00_SeekAndAttack();
				break;
		}
		// Clearing the counter at the end of each physics step lets OnTriggerEnter apply only the
		// first qualifying hit in that step.
		OnCollisionCounter = 0;
	}

	/// <summary>
	/// This field has no initializer, so it must be set above zero in the inspector, or Update
	/// destroys the enemy on its first frame.
	/// </summary>
	public float DestroyDistance;
	float Dist;
	void Update()
	{

		// The layer weight is half of shake. A hit sets shake to 1, and it then falls by
		// ShakeAnimationReduction per second; at 2 per second the weight drops from 0.5 to 0 in
		// 0.5 s.
		Anim.SetLayerWeight(3, shake / 2);
		shake -= ShakeAnimationReduction * Time.deltaTime;
		Dist = Vector3.Distance(Player.transform.position, transform.position);
		if (Dist > DestroyDistance)
		{
			Destroy(gameObject);
		}

	}



	void Action_n02_HurtFly()
	{
		// Leaves the launched state once the animator reports Action 1, or when StateCheck on the
		// get-up state calls ChangeAction(0).
		if (Anim.GetInteger("Action") == 1)
		{
			Anim.SetInteger("Action", 0);
			ChangeAction(0);
		}
	}
	void Action_n01_Hurt()
	{
		// The stagger lasts 16 physics steps, since ChangeAction(-1) reset count to 0.
		count++;
		if (count > 15)
		{
			ChangeAction(0);
		}
	}

	void Action_00_SeekAndAttack()
	{
		Target = Player.transform.position;
		float Dist = Vector3.Distance(Player.transform.position, transform.position);

		// With the defaults, it advances between 40 and 100, counts toward an attack under 41 and
		// backs off under 30. Between 40 and 41 it both advances and counts. count only resets on
		// ChangeAction, so steps spent close add up across approaches.
		if (Dist < MaxDistance && Dist > MinDistance)
		{
			LookPlayer(8);
			Physics.AddVelocity(transform.forward * Physics.MoveAccell);
		}
		if (Dist < MinDistance + 1)
		{
			LookPlayer(LookRot00);
			count ++;
		}
		if (Dist < DistanceMinDistance)
		{
			LookPlayer(8);
			Physics.AddVelocity(-transform.forward * Physics.MoveAccell);
		}
		if (count > random01)
		{
			// The integer overload excludes the maximum, so this picks attack 1, 2 or 3.
			ChangeAction(Random.Range(1, 4));
		}


	}
	void Action_01_AttackingNormal()
	{
		count++;
		if (count == 1)
		{
			// attackRoll is 0 to 8. Rolls 0 to 2 give DoAttack01, 3 gives DoAttack02, 4, 7 and 8
			// give DoAttack03, and 5 and 6 give DoAttack04.
			int attackRoll = Random.Range(0, 9);
			if (attackRoll <= 1)
				Anim.SetTrigger("DoAttack01");
			if (attackRoll == 2) 
				Anim.SetTrigger("DoAttack01");
			if (attackRoll == 3) 
				Anim.SetTrigger("DoAttack02");
			if (attackRoll == 4) 
				Anim.SetTrigger("DoAttack03");
			if (attackRoll == 5) 
				Anim.SetTrigger("DoAttack04");
			if (attackRoll == 6) 
				Anim.SetTrigger("DoAttack04");
			if (attackRoll == 7) 
				Anim.SetTrigger("DoAttack03");
			if (attackRoll == 8) 
				Anim.SetTrigger("DoAttack03");
			if (attackRoll >= 9) 
				Anim.SetTrigger("DoAttack04");
		}

		// Once layer 1 is back in Moving after step 10, count gains 11 per step. For example, if
		// Moving holds from step 10, count reaches 207 about 17 steps later, instead of needing
		// 201 steps.
		if (Anim.GetCurrentAnimatorStateInfo(1).IsName("Moving") && count >= 10)
		{
			count += 10;
		}

		if (count > 200)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
		}

	}
	void Action_02_AttackingNormal()
	{
		count++;
		if (count == 1)
		{
			Anim.SetTrigger("DoAttack02");
		}



		// Attacks 2 and 3 run fixed windows of 221 and 211 steps before BackToMoving.
		if (count > 220)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
		}

	}
	void Action_03_AttackingNormal()
	{
		count++;

		if (count == 1)
		{
			Anim.SetTrigger("DoAttack03");
		}

		if (count > 210)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
		}

	}

	public void LookPlayer(float speed)
	{
		// Target is refreshed to the player's position only in seek mode; in other actions it
		// keeps its last value unless set from outside.
		Vector3 LookPoint = Target - transform.position;
		LookPoint.y = 0;
		Quaternion LookRotation = Quaternion.LookRotation(LookPoint, transform.up);
		Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, LookRotation, Time.deltaTime * speed);
	}

	/// <summary>
	/// Every transition restarts count, which each action uses to time its own exit.
	/// </summary>
	public void ChangeAction(int action)
	{
		count = 0;
		count2 = 0;
		Action = action;
	}

	private void NullSpeed(bool x, bool y, bool z)
	{
		Vector3 nullspeed = Physics.Rigid.velocity;
		if (x)
			nullspeed.x = 0f;
		if (z)
			nullspeed.z = 0f;
		if (y)
			nullspeed.y = 1f;
		Physics.Rigid.velocity = nullspeed;
	}

	private void SetSpeed(float x, float y, float z)
	{
		Vector3 speed = new Vector3(x, y, z);
		Physics.Rigid.velocity = speed;
	}

	private void SetSpeedRelative(float x, float y, float z, Vector3 dir)
	{

		Vector3 speed = new Vector3(x, y, z);
		Physics.Rigid.velocity = Vector3.Scale(dir, speed);
	}


	/// <summary>
	/// While Armor is above 0, the hit only lowers armour by ArmourDamage, but speed has already
	/// been zeroed. Once armour is empty, Knock 0 staggers, and Knock 1 and 2 launch into state -2;
	/// any other value only plays the cry.
	/// </summary>
	public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
	{
		NullSpeed(true, true, true);
		if (Health.Armor <= 0)
		{
			if (EnemyCry)
			{
				EnemyCry.Play();
				EnemyCry.pitch = PlayerHealthAndStats.Pitch * 0.9f;
			}
			if (Knock == 0)
			{

				Anim.SetTrigger("Damage");
				ChangeAction(-1);

				if (!Physics.Grounded)
				{
					// In the air, dir's vertical part is replaced with 10 before it is added,
					// giving a small lift along the hit direction.
					dir.y = 10f;
					Physics.AddVelocity(dir);
				}

			}
			if (Knock == 1)
			{

				Anim.SetTrigger("Damage");
				Anim.SetInteger("Action", -2);
				ChangeAction(-2);
				// The hit direction is discarded: the launch is 75 back from the enemy's facing
				// plus 85 up.
				dir = transform.forward * -75;
				dir.y = 85;
				Physics.AddVelocity(dir);



			}
			if (Knock == 2)
			{

				Anim.SetTrigger("Damage");
				Anim.SetInteger("Action", -2);
				ChangeAction(-2);
				// Knock 2 keeps the hit's horizontal push and sets 110 up.
				dir.y = 110;
				Physics.AddVelocity(dir);

			}
		}
			else
		{
			Health.Armor -= ArmourDamage;
		}
	}
	/// <summary>
	/// Launches regardless of armour and without zeroing velocity first, so the 35-up push adds to
	/// the current motion.
	/// </summary>
	public void ForcedKnock(Vector3 dir)
	{

		Anim.SetTrigger("Damage");
		Anim.SetInteger("Action", -2);
		ChangeAction(-2);
		dir.y = 35;
		Physics.AddVelocity(dir);
	}

	/// <summary>
	/// Only hitboxes with ID 1 count. Damage and energy land even when armour then absorbs the
	/// knock, and a parry break empties armour first so the knock lands. ForcedKnockback always
	/// uses the Knock 1 launch plus a 0.05 hit lag.
	/// </summary>
	private void ApplyHit(HitBoxInfo h)
	{
		if (h.ID == 1)
		{
			shake = 1;
			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
			Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
			if (GetComponent<FlatColorShine>() != null)
			{
				GetComponent<FlatColorShine>().Shine(true);
			}
			if (h.isParryBreak)
			{
				Health.Armor = 0;
			}
			
			if (h.ForcedKnockback)
			{
				ManageKnockBack(1, h.Direction * KockBackDistance, h.KnockBackPower);
				TimeControl.HitLag(0.05f);
			}
				else
			{
				ManageKnockBack(h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower);
			}


		}

	}

	/// <summary>
	/// Called each physics step while the enemy is inside a Pit trigger, removing 110000 HP each
	/// time.
	/// </summary>
	public void OnTriggerStay(Collider col)
	{
		if (col.tag == "Pit")
		{
			Health.HP -= 110000;
		}
	}
	public void OnTriggerEnter(Collider col)
	{
		// Each search takes children of an ancestor, which covers the collider itself, its
		// siblings and their children, starting from the direct parent.
		if (col.tag == "HitBox" && OnCollisionCounter == 0)
		{
			if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
			{
				ApplyHit(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
				OnCollisionCounter++;
			}
				else
			{
				if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
				{
					ApplyHit(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
					OnCollisionCounter++;
				}
					else
				if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
				{
					ApplyHit(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
					OnCollisionCounter++;
				}
			}



		}
	}
}
