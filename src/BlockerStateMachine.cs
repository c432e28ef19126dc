/*
 * Runs a melee enemy as a step-counted action machine in FixedUpdate. It walks toward the player,
 * brakes and counts once close, ground-pounds with a random AttackNumber, then returns to
 * following. Hits pass from OnTriggerEnter, one per physics step, through ApplyHit to
 * ManageKnockBack, where armour decides between absorbing the hit and a stagger or launch. Armour
 * refills during the ground pound and after 15 unarmoured grounded staggers that no launch
 * interrupts.
 */
using UnityEngine;

public class BlockerStateMachine : MonoBehaviour
{

	/// <summary>
	/// -2 is launched, -1 is staggered, 0 is following, 1 is the one-two, 2 is the ground pound and
	/// 3 is the mix-up; other values follow.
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
	private int count;
	private int c2;
	private int random01;
	public Vector2 EndActionRange;
	private int AttackType;

	public float DestroyDistance;
	private int dmgcount;
	[Header("Etc")]
	public AudioSource EnemyCry;
	private float shake;

	[Header("Action 00 - Strafe")]
	public float StrafeDistance = 5;
	public float MaxDistance = 200f;

	[Header("Damaged")]
	public float KockBackDistance = 2;
	public float ShakeAnimationReduction = 3;
	private HitBoxInfo hit;
	private float OnCollisionCounter;
	// Use this for initialization
	void Awake()
	{
		Cam = GameObject.FindWithTag("MainCamera").GetComponent<HedgeCamera>();
		Player = GameObject.FindGameObjectWithTag("Player").transform;
		PlayerPhysics = Player.GetComponent<PlayerBhysics>();
		Physics = GetComponent<EnemyBhysics>();
		Health = GetComponent<EnemyHealth>();

		InitialPosition = transform.position;
		Target = InitialPosition;
		// Rounded because it feeds the AttackNumber animator parameter. For example, a range of
		// (0, 2) yields 0, 1 or 2, with 1 twice as likely as each end.
		random01 = Mathf.RoundToInt(Random.Range(EndActionRange.x, EndActionRange.y));
	}

	void FixedUpdate()
	{
		Anim.SetBool("Grounded", Physics.Grounded);

		switch (Action)
		{
			case -2:
				Action_n02_HurtFly();
				break;
			case -1:
				Action_n01_Hurt();
				break;
			case 0:
				Action_00_FollowAndStrafe();
				break;
			case 1:
				Action_01_AttackingOneTwo();
				break;
			case 2:
				Action_02_GroundPound();
				break;
			case 3:
				Action_03_MixUp();
				break;
			default:
				Action_00_FollowAndStrafe();
				break;
		}
		// Clearing the counter here lets OnTriggerEnter apply only the first qualifying hit in
		// each physics step.
		OnCollisionCounter = 0;
	}
	float Dist;
	void Update()
	{
		Anim.SetLayerWeight(2, shake);
		shake -= ShakeAnimationReduction * Time.deltaTime;
		Dist = Vector3.Distance(Player.transform.position, transform.position);
		// DestroyDistance has no initializer, so it must be set above zero in the inspector, or
		// the enemy destroys itself on its first Update.
		if (Dist > DestroyDistance)
		{
			Destroy(gameObject);
		}
	}



	void Action_n02_HurtFly()
	{

		// c2 caps the launched state at 120 steps even if the enemy never lands. Once grounded, it
		// plays the get-up state (-3) and returns to following after 16 grounded steps.
		c2++;
		if (Physics.Grounded)
		{
			Anim.SetInteger("Action", -3);
			count++;
			if (count > 15)
			{
				ChangeAction(0);
			}
		}
			else
		{
			Anim.SetInteger("Action", -2);
		}
		if (c2 >= 120)
		{
			ChangeAction(0);
		}
	}
	void Action_n01_Hurt()
	{
		count++;
		// Setup happens only on the first step. A new hit re-enters through ChangeAction(-1),
		// which resets count, so each stagger replays TakeDamage and may add to dmgcount.
		if (count == 1)
		{
			if (Health.Armor <= 0)
			{
				dmgcount++;
				// After 15 staggers taken with no armour, armour comes back at 15, so the next
				// hits are absorbed instead of staggering.
				if (dmgcount >= 15)
				{
					Health.Armor = 15f;
					dmgcount = 0;
				}
			}
			Anim.SetInteger("Action", -1);
			Anim.SetTrigger("TakeDamage");
		}
			else if (count > 40)
		{
			ChangeAction(0);
		}
	}

	void Action_00_FollowAndStrafe()
	{
		Target = Player.transform.position;
		float Dist = Vector3.Distance(Player.transform.position, transform.position);
		Anim.SetFloat("GroundSpeed", Physics.SpeedMagnitude);
		// With the defaults, it walks forward between 5 and 200 units away. Under 6 it divides
		// velocity by 1.1 each step, leaving about 39% after 10 steps. Under 8 it counts, so 21
		// counted steps start the ground pound. Between 5 and 6 both the walk and brake branches
		// run.
		if (Dist < MaxDistance && Dist > StrafeDistance)
		{
			LookPlayer(8);
			Physics.AddVelocity(transform.forward * Physics.MoveAccell);
			Anim.SetInteger("Action", 0);
		}
		if (Dist < StrafeDistance + 1)
		{
			LookPlayer(8);
		
			Physics.Rigid.velocity /= 1.1f;
			Anim.SetInteger("Action", 1);
		}
		if (Dist < StrafeDistance + 3)
		{
			count++;
		}

		if (count > 20)
		{
			ChangeAction(2);
		}

	}

	void Action_01_AttackingOneTwo()
	{
		count++;
		Anim.SetInteger("Action", 2);
		Anim.SetInteger("AttackNumber", 0);
		// Holds the one-two for 76 steps, then returns to following with a backward push of one
		// MoveAccell.
		if (count > 75)
		{
			ChangeAction(0);
			Physics.AddVelocity(-transform.forward * Physics.MoveAccell);
		}
	}

	void Action_02_GroundPound()
	{
		count++;

		if (count == 1)
		{
			Anim.SetTrigger("DoAttack");
		}
	
		Anim.SetInteger("Action", 2);
		// random01 was rolled by the ChangeAction that entered this state, so the variant stays
		// fixed for the whole pound.
		Anim.SetInteger("AttackNumber", random01);
		Anim.SetFloat("GroundSpeed", 0f);
		// Once layer 1 reports Grounded after step 10, count gains 11 per step, which brings the
		// exit much sooner.
		if (Anim.GetCurrentAnimatorStateInfo(1).IsName("Grounded") && count >= 10)
		{
			count += 10;
		}
		// Whenever armour is empty during the pound it is refilled to 10, so ordinary hits only
		// chip it; a parry break still empties it in ApplyHit before the knockback check.
		if (Health.Armor <= 0)
		{
			Health.Armor = 10f;
		}
		if (count > 120)
		{
			// Past 120 steps the exit also waits on the Grounded animator state; until it is
			// reached, the pound continues with count still rising.
			if (Anim.GetCurrentAnimatorStateInfo(1).IsName("Grounded"))
			{
				ChangeAction(0);
			}
			
		

		}

	}

	void Action_03_MixUp()
	{
		count++;
		Anim.SetInteger("Action", 2);
		Anim.SetInteger("AttackNumber", 2);
		// Holds the mix-up for 301 steps, then returns to following with a backward push.
		if (count > 300)
		{
			ChangeAction(0);
			AttackType = Random.Range(0, 3);
			Physics.AddVelocity(-transform.forward * Physics.MoveAccell);
		}
	}

	public void LookPlayer(float speed)
	{
		Vector3 LookPoint = Target - transform.position;
		LookPoint.y = 0;
		Quaternion LookRotation = Quaternion.LookRotation(LookPoint, transform.up);
		Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, LookRotation, Time.deltaTime * speed);
	}

	public void ChangeAction(int action)
	{
		c2 = 0;
		count = 0;
		Action = action;
		// Every transition rerolls random01, so each ground pound can use a different
		// AttackNumber.
		random01 = Mathf.RoundToInt(Random.Range(EndActionRange.x, EndActionRange.y));
	}
	public void ChangeAction(int action, bool change)
	{
		c2 = 0;
		count = 0;
		random01 = Mathf.RoundToInt(Random.Range(EndActionRange.x, EndActionRange.y));
		// The next action is drawn from 0, 1 or 2 rather than taken from the arguments, and
		// DoAttack fires only when 1 or 2 is drawn.
		Action = Random.Range(0, 3);
		if (Action >= 1)
		{
			Anim.SetTrigger("DoAttack");
		}
	}
	public void ChangeActionForced()
	{
		c2 = 0;
		count = 0;
		random01 = Mathf.RoundToInt(Random.Range(EndActionRange.x, EndActionRange.y));
		// Always draws an attack, 1 or 2, and always fires DoAttack.
		Action = Random.Range(1, 3);
		Anim.SetTrigger("DoAttack");
	}
	/// <summary>
	/// Zeroes the chosen velocity axes; ManageKnockBack uses it to stop all motion before any
	/// knockback is added.
	/// </summary>
	private void NullSpeed(bool x, bool y, bool z)
	{
		Vector3 nullspeed = Physics.Rigid.velocity;
		if (x)
			nullspeed.x = 0f;
		if (z)
			nullspeed.z = 0f;
		if (y)
			nullspeed.y = 0f;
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
	/// Each successful knock wipes armour and deals a flat 5 damage on top of the hit; launches and
	/// stuns in the air also wipe the stun count, stuns on the ground do not.
	/// </summary>
	public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
	{
		NullSpeed(true, true, true);
		// While armour remains, the hit only lowers it, yet speed was already zeroed, so even an
		// absorbed hit stops the enemy.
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
				Health.Armor = 0f;
				Health.HP -= 5;
				if (!Physics.Grounded)
				{
					dmgcount = 0;
					// A grounded stagger adds no velocity; in the air, dir gets an upward part of
					// 27.
					dir.y = 27f;
					Physics.AddVelocity(dir);
				}

			}
			if (Knock == 1)
			{
				dmgcount = 0;
				Health.Armor = 0f;
				Health.HP -= 5;
				Anim.SetTrigger("Damage");
				Anim.SetInteger("Action", -2);
				ChangeAction(-2);
				// Knock 1 discards the hit direction: 75 back from the enemy's facing and 105 up.
				dir = transform.forward * -75;
				dir.y = 105;
				Physics.AddVelocity(dir);
			}
			if (Knock == 2)
			{
				dmgcount = 0;
				Health.Armor = 0f;
				Health.HP -= 5;
				Anim.SetTrigger("Damage");
				Anim.SetInteger("Action", -2);
				ChangeAction(-2);
				// Knock 2 keeps the hit's horizontal push and sets 160 up.
				dir.y = 160;
				Physics.AddVelocity(dir);

			}
		}
			else
		{
			Health.Armor -= ArmourDamage;
		}
	}

	/// <summary>
	/// Bypasses armour and does not zero velocity first, so the 35-up push adds to current motion;
	/// no HP is removed here.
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
	/// Only hitboxes with ID 1 count, and damage lands even when armour then absorbs the knock. A
	/// forced knockback uses the Knock 2 launch and a 0.05 hit lag.
	/// </summary>
	private void ApplyHit(HitBoxInfo h)
	{
		if (h.ID == 1)
		{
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
				ManageKnockBack(2, h.Direction * KockBackDistance, h.KnockBackPower);
				TimeControl.HitLag(0.05f);
			}
				else
			{
				ManageKnockBack(h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower);
			}
		}

	}

	public void OnTriggerStay(Collider col)
	{
		// Called each physics step while the enemy is in a Pit trigger, removing 100 HP per step.
		if (col.tag == "Pit")
		{
			Health.HP -= 100;
		}
	}
	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "HitBox" && OnCollisionCounter == 0)
		{
			// GetComponentInParent checks the collider's own object before its ancestors; children
			// are searched only when nothing is found there.
			if (col.GetComponentInParent<HitBoxInfo>())
			{

				ApplyHit(col.GetComponentInParent<HitBoxInfo>());
				OnCollisionCounter++;
			}
				else
			{
				if (col.GetComponentInChildren<HitBoxInfo>())
				{
					ApplyHit(col.GetComponentInChildren<HitBoxInfo>());
					OnCollisionCounter++;

				}
			}
		}
	}
}
