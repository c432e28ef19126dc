/*
 * Runs an enemy as an integer state machine. On each physics step, FixedUpdate sends the Action
 * code to one handler: -2 knocked flying, -1 hurt, 0 seek, 1 to 3 attacks, 5 strafe. Handlers
 * leave through ChangeAction, which clears the step counters. Seek and strafe count steps up to a
 * threshold and then pick a random attack, and each attack returns after a fixed number of steps.
 * Hits go from OnTriggerEnter to ApplyHit and ManageKnockBack, and a stun only lands once armor is
 * at or below zero.
 */
using System;
using UnityEngine;

public class Ratex_StateMachine : MonoBehaviour
{
	public int Action { get; set; }

	public Vector3 Target { get; set; }

	private void Awake()
	{
		// Needs objects tagged MainCamera and Player in the scene. random01 is drawn once here and
		// reused for every seek and strafe phase.
		this.Cam = GameObject.FindWithTag("MainCamera").GetComponent<HedgeCamera>();
		this.Player = GameObject.FindGameObjectWithTag("Player").transform;
		this.PlayerPhysics = this.Player.GetComponent<PlayerBhysics>();
		this.Physics = base.GetComponent<EnemyBhysics>();
		this.Health = base.GetComponent<EnemyHealth>();
		this.InitialPosition = base.transform.position;
		this.Target = this.InitialPosition;
		this.random01 = UnityEngine.Random.Range(this.EndActionRange.x, this.EndActionRange.y);
	}

	private void FixedUpdate()
	{
		this.Anim.SetBool("Grounded", this.Physics.Grounded);
		this.Anim.SetFloat("GroundSpeed", this.Physics.SpeedMagnitude);
		switch (this.Action)
		{
		case -2:
			this.Action_n02_HurtFly();
			break;
		case -1:
			this.Action_n01_Hurt();
			break;
		default:
			if (this.Action == 0)
			{
				this.Action_00_SeekAndAttack();
			}
			else if (this.Action == 1)
			{
				this.Action_01_AttackingNormal();
			}
			else if (this.Action == 2)
			{
				this.Action_02_AttackingNormal();
			}
			else if (this.Action == 3)
			{
				this.Action_03_AttackingNormal();
			}
			else if (this.Action == 5)
			{
				this.Action_05_Strafe();
			}
			else
			{
				// Unknown codes, including 4, are set straight to 0 without ChangeAction, so there
				// is no coin flip and count is not cleared.
				this.Action = 0;
			}
			break;
		}
		// Cleared after every physics step, so OnTriggerEnter applies at most one hit between two
		// steps.
		this.OnCollisionCounter = 0f;
	}

	private void Update()
	{
		// Layer 3's weight follows shake, which ApplyHit sets to 1 and which drops by
		// ShakeAnimationReduction per second.
		this.Anim.SetLayerWeight(3, this.shake);
		this.shake -= this.ShakeAnimationReduction * Time.deltaTime;
		this.Dist = Vector3.Distance(this.Player.transform.position, base.transform.position);
		if (this.Dist > this.DestroyDistance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Action_n02_HurtFly()
	{
		// The knocked state lasts until the animator's Action integer reads 1, or StateCheck on the
		// get-up state calls ChangeAction(0).
		if (this.Anim.GetInteger("Action") == 1)
		{
			this.Anim.SetInteger("Action", 0);
			this.ChangeAction(0);
		}
	}

	private void Action_n01_Hurt()
	{
		// count counts physics steps, so the hurt state ends on the 16th step and ChangeAction(0)
		// then picks seek or strafe.
		this.count += 1f;
		if (this.count > 15f)
		{
			this.ChangeAction(0);
		}
	}

	private void Action_05_Strafe()
	{
		// Armor stays at 909 while strafing or seeking. Only a parry break or a forced knockback
		// sets it to 0, and ManageKnockBack acts only at 0 or below.
		this.Health.Armor = 909f;
		this.Target = this.Player.transform.position;
		this.LookPlayer(17f);
		// Pushes along this object's left by MoveAccell on each step. With random01 = 40, an
		// attack starts after 41 steps.
		this.Physics.AddVelocity(-base.transform.right * this.Physics.MoveAccell);
		this.count += 1f;
		if (this.count > this.random01)
		{
			this.AttackType = UnityEngine.Random.Range(1, 4);
			this.ChangeAction(this.AttackType);
		}
	}

	private void Action_00_SeekAndAttack()
	{
		this.Health.Armor = 909f;
		this.Target = this.Player.transform.position;
		float distance = Vector3.Distance(this.Player.transform.position, base.transform.position);
		// Between MinDistance and MaxDistance the enemy closes in and count gains 0.1 per step.
		// Inside MinDistance + 1 it gains 1, and in the band where both hold it gains 1.1. With
		// random01 = 30, a far enemy waits about 300 steps and a close one 31. Beyond MaxDistance
		// count never grows.
		if (distance < this.MaxDistance && distance > this.MinDistance)
		{
			this.count += 0.1f;
			this.LookPlayer(17f);
			this.Physics.AddVelocity(base.transform.forward * this.Physics.MoveAccell);
		}
		if (distance < this.MinDistance + 1f)
		{
			this.LookPlayer(this.LookRot00);
			this.count += 1f;
		}
		if (this.count > this.random01)
		{
			// The int overload of Random.Range excludes the maximum, so this picks 1, 2 or 3.
			this.AttackType = UnityEngine.Random.Range(1, 4);
			this.ChangeAction(this.AttackType);
		}
	}

	private void Action_01_AttackingNormal()
	{
		this.count += 1f;
		// count starts at 0 after ChangeAction, so the trigger fires only on the first step.
		// Attacks 1, 2 and 3 last 151, 121 and 201 steps.
		if (this.count == 1f)
		{
			this.Anim.SetTrigger("DoAttack01");
		}
		if (this.count > 150f)
		{
			this.Anim.SetTrigger("BackToMoving");
			this.ChangeAction(0);
		}
	}

	private void Action_02_AttackingNormal()
	{
		this.count += 1f;
		if (this.count == 1f)
		{
			this.Anim.SetTrigger("DoAttack02");
		}
		if (this.count > 120f)
		{
			this.Anim.SetTrigger("BackToMoving");
			this.ChangeAction(0);
		}
	}

	private void Action_03_AttackingNormal()
	{
		this.count += 1f;
		if (this.count == 1f)
		{
			this.Anim.SetTrigger("DoAttack03");
		}
		if (this.count > 200f)
		{
			this.Anim.SetTrigger("BackToMoving");
			this.ChangeAction(0);
		}
	}

	public void LookPlayer(float speed)
	{
		// Faces Target, the last stored player position. From FixedUpdate, Time.deltaTime is the
		// fixed step, and a factor above 1 makes Lerp snap.
		Vector3 lookDirection = this.Target - base.transform.position;
		lookDirection.y = 0f;
		Quaternion lookRotation = Quaternion.LookRotation(lookDirection, base.transform.up);
		this.Anim.transform.rotation = Quaternion.Lerp(this.Anim.transform.rotation, lookRotation, Time.deltaTime * speed);
	}

	public void ChangeAction(int action)
	{
		this.count = 0f;
		this.count2 = 0f;
		// A request for 0 is a 50/50 choice between strafe (5) and seek (0).
		if (action == 0)
		{
			int coinFlip = UnityEngine.Random.Range(0, 2);
			if (coinFlip == 0)
			{
				this.Action = 5;
			}
			else
			{
				this.Action = 0;
			}
		}
		else
		{
			this.Action = action;
		}
	}

	private void NullSpeed(bool x, bool y, bool z)
	{
		// Asking for y sets the vertical speed to 1 rather than 0, while x and z are zeroed.
		Vector3 velocity = this.Physics.Rigid.velocity;
		if (x)
		{
			velocity.x = 0f;
		}
		if (z)
		{
			velocity.z = 0f;
		}
		if (y)
		{
			velocity.y = 1f;
		}
		this.Physics.Rigid.velocity = velocity;
	}

	private void SetSpeed(float x, float y, float z)
	{
		Vector3 velocity = new Vector3(x, y, z);
		this.Physics.Rigid.velocity = velocity;
	}

	private void SetSpeedRelative(float x, float y, float z, Vector3 dir)
	{
		Vector3 speed = new Vector3(x, y, z);
		this.Physics.Rigid.velocity = Vector3.Scale(dir, speed);
	}

	public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
	{
		// Velocity is reset on every call, even when armor blocks the stun below.
		this.NullSpeed(true, true, true);
		if (this.Health.Armor <= 0f)
		{
			// Knock 0 stuns in place and, only when airborne, adds dir with y = 10. Knock 1
			// ignores dir and throws the enemy 75 back along its forward and 85 up. Knock 2 keeps
			// dir's horizontal part and sets y to 110.
			if (Knock == 0)
			{
				this.Anim.SetTrigger("Damage");
				this.ChangeAction(-1);
				if (!this.Physics.Grounded)
				{
					dir.y = 10f;
					this.Physics.AddVelocity(dir);
				}
			}
			if (Knock == 1)
			{
				this.Anim.SetTrigger("Damage");
				this.Anim.SetInteger("Action", -2);
				this.ChangeAction(-2);
				dir = base.transform.forward * -75f;
				dir.y = 85f;
				this.Physics.AddVelocity(dir);
			}
			if (Knock == 2)
			{
				this.Anim.SetTrigger("Damage");
				this.Anim.SetInteger("Action", -2);
				this.ChangeAction(-2);
				dir.y = 110f;
				this.Physics.AddVelocity(dir);
			}
		}
	}

	public void ForcedKnock(Vector3 dir)
	{
		// Unlike ManageKnockBack, this ignores armor and always sends the enemy flying, with 35
		// upward.
		this.Anim.SetTrigger("Damage");
		this.Anim.SetInteger("Action", -2);
		this.ChangeAction(-2);
		dir.y = 35f;
		this.Physics.AddVelocity(dir);
	}

	private void ApplyHit(HitBoxInfo h)
	{
		// Only ID 1 hits have any effect. Hit Direction is scaled by KockBackDistance, and a parry
		// break zeroes armor so the stun lands.
		if (h.ID == 1)
		{
			this.shake = 1f;
			PlayerHealthAndStats.Energy += PlayerHealthAndStats.EnergyOnHit;
			this.Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
			if (h.isParryBreak)
			{
				this.Health.Armor = 0f;
			}
			if (h.ForcedKnockback)
			{
				// A forced knockback clears the armor, always uses knock type 1 and adds a 0.03 hit lag.
				this.Health.Armor = 0f;
				this.ManageKnockBack(1, h.Direction * this.KockBackDistance, h.KnockBackPower);
				TimeControl.HitLag(0.03f);
			}
			else
			{
				this.ManageKnockBack(h.KnockBack, h.Direction * this.KockBackDistance, h.KnockBackPower);
			}
		}
	}

	public void OnTriggerStay(Collider col)
	{
		if (col.tag == "Pit")
		{
			// This runs on every physics step the enemy spends inside the pit.
			this.Health.HP -= 110000f;
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "HitBox")
		{
			if (this.OnCollisionCounter == 0f)
			{
				// GetComponentInChildren checks the ancestor itself and all its children, climbing
				// from the parent up to the great-grandparent. A collider with no parent never
				// matches.
				if (col.transform.parent && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
				{
					this.ApplyHit(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
					this.OnCollisionCounter += 1f;
				}
				else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
				{
					this.ApplyHit(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
					this.OnCollisionCounter += 1f;
				}
				else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
				{
					this.ApplyHit(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
					this.OnCollisionCounter += 1f;
				}
			}
		}
	}

	private EnemyBhysics Physics;

	private EnemyHealth Health;

	public Animator Anim;

	private HedgeCamera Cam;

	private PlayerBhysics PlayerPhysics;

	private Transform Player;

	private Vector3 InitialPosition;

	[Header("Action 00")]
	public float MinDistance = 10f;

	public float MaxDistance = 100f;

	public float AttackTime = 60f;

	public float NumbOfAttacks = 3f;

	public float LookRot00 = 2f;

	public float Drag = 1.1f;

	private float count;

	private float count2;

	private float random01;

	private float GroundSpeed;

	[Header("Action 01")]
	public float DistanceItelfAmm = 20f;

	public float DistanceItselfDuration = 200f;

	public float LookRot01 = 2f;

	private int AttackType;

	private int r;

	public Vector2 EndActionRange;

	private float shake;

	public float ShakeAnimationReduction;

	private HitBoxInfo hit;

	private float OnCollisionCounter;

	public float DestroyDistance;

	private float Dist;

	[Header("Damaged")]
	public float KockBackDistance = 3f;
}
