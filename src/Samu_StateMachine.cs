/*
 * Runs a melee enemy as a step-counted state machine: FixedUpdate dispatches on Action to a seek
 * routine or one of three attacks, which return to seeking when their counts run out. Seeking
 * closes in on the player and, once within MinDistance, builds count until it passes a random
 * DoAttackAt, when NextAction takes the next entry of ActionList. Hits come through OnTriggerEnter
 * and ApplyHit. ManageKnockBack either wears down Armor or, once it is gone, switches to a hurt or
 * flying-hurt action with a push. Update fades the shake layer and destroys the enemy once it is
 * farther than DestroyDistance from the player.
 */
using UnityEngine;

public class Samu_StateMachine : MonoBehaviour
{

	private EnemyBhysics Physics;
	private EnemyHealth Health;
	public Animator Anim;
	public int Action
	{
		get;
		set;
	}

	public bool IsEX;

	private HedgeCamera Cam;

	private PlayerBhysics PlayerPhysics;

	private Transform Player;

	private Vector3 InitialPosition;

	public Vector3 Target
	{
		get;
		set;
	}

	public int[] ActionList;

	private float count;

	private float count2;

	private float DoAttackAt;

	public Vector2 DoAttackRange;

	private float GroundSpeed;

	private int AttackIndex;

	private int r;

	public Vector2 EndActionRange;

	[Header("Damaged")]
	public AudioSource EnemyCry;

	private float shake;

	public float ShakeAnimationReduction;

	private HitBoxInfo hit;

	private float OnCollisionCounter;

	public float DestroyDistance;

	private float Dist;

	[Header("Additions")]
	public bool DivideAttackByAmmountOfEnemies;

	[Header("Action 00")]
	public float MinDistance = 10f;

	public float MaxDistance = 100f;

	public float AttackTime = 60f;

	public float NumbOfAttacks = 3f;

	public float LookRot00 = 2f;

	public float Drag = 1.1f;

	[Header("Action 01")]
	public float DistanceItelfAmm = 20f;

	public float DistanceItselfDuration = 200f;

	public float LookRot01 = 2f;

	public float KockBackDistance = 3f;

	public float AmmountOfEnemiesEffect = 1f;

	private void Awake()
	{
		Player = PlayerBhysics.GetPlayerTranform();
		Cam = HedgeCamera.GetHedgeCamera();
		PlayerPhysics = Player.GetComponent<PlayerBhysics>();
		Physics = GetComponent<EnemyBhysics>();
		Health = GetComponent<EnemyHealth>();
		InitialPosition = base.transform.position;
		Target = InitialPosition;
		DoAttackAt = Random.Range(DoAttackRange.x, DoAttackRange.y);
		// ActionList must not be empty, since NextAction reads index 0 when it wraps.
		AttackIndex = Random.Range(0, ActionList.Length);
	}

	private void FixedUpdate()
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
		case 4:
			// Action 4 plays as action 1, starting one step later.
			Action = 1;
			break;
		}
		// Clearing the counter each step lets OnTriggerEnter accept one hit per physics step.
		OnCollisionCounter = 0f;
	}

	private void Update()
	{
		Anim.SetLayerWeight(3, shake);
		// shake fades by ShakeAnimationReduction per second and drives Animator layer 3.
		shake -= ShakeAnimationReduction * Time.deltaTime;
		Dist = Vector3.Distance(Player.transform.position, base.transform.position);
		if (Dist > DestroyDistance)
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void Action_n02_HurtFly()
	{
		// Stays in the flying hurt state until the Animator integer Action reads 1
		// (ManageKnockBack sets it to -2), then resets it and goes back to seeking.
		if (Anim.GetInteger("Action") == 1)
		{
			Anim.SetInteger("Action", 0);
			ChangeAction(0);
		}
	}

	/// <summary>
	/// ChangeAction sets count to -1, so the stagger lasts 17 steps, count 0 to 16.
	/// </summary>
	private void Action_n01_Hurt()
	{
		count += 1f;
		if (count > 15f)
		{
			ChangeAction(0);
		}
	}

	private void Action_00_SeekAndAttack()
	{
		Target = Player.transform.position;
		float distance = Vector3.Distance(Player.transform.position, base.transform.position);
		if (distance < MaxDistance && distance > MinDistance)
		{
			LookPlayer(8f);
			Physics.AddVelocity(base.transform.forward * Physics.MoveAccell);
		}
		// The bands overlap between MinDistance and MinDistance+1, where the enemy both advances
		// and builds count. With DivideAttackByAmmountOfEnemies, count grows by
		// 1/(EnemiesAround*AmmountOfEnemiesEffect). Three enemies with an effect of 1 add 1/3 per
		// step, so a DoAttackAt of 60 takes about 183 steps from -1.
		if (distance < MinDistance + 1f)
		{
			LookPlayer(LookRot00);
			if (DivideAttackByAmmountOfEnemies && HedgeCamera.EnemiesAround > 0)
			{
				count += 1f / (HedgeCamera.EnemiesAround * AmmountOfEnemiesEffect);
			}
			else
			{
				count += 1f;
			}
		}
		if (count > DoAttackAt)
		{
			NextAction();
		}
	}

	private void Action_01_AttackingNormal()
	{
		count += 1f;
		// count starts at -1, so the trigger fires on the second step. The exact float comparisons
		// hold because count moves in whole steps here.
		if (count == 1f)
		{
			Anim.SetTrigger("DoAttack01");
		}
		else if (count > 150f && !IsEX)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
		}
		else if (count > 300f && IsEX)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
		}
	}

	private void Action_02_AttackingNormal()
	{
		count += 1f;
		if (count == 1f)
		{
			Anim.SetTrigger("DoAttack02");
		}
		else if (count == 60f && !IsEX)
		{
			// Non-EX enemies lunge forward at step 60 before a second swing at step 80. The action
			// ends past step 150.
			Physics.AddVelocity(base.transform.forward * 50f);
		}
		else if (count == 80f)
		{
			Anim.SetTrigger("DoAttack02");
		}
		else if (count > 150f)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
		}
	}

	private void Action_03_AttackingNormal()
	{
		count += 1f;
		if (count == 1f)
		{
			Anim.SetTrigger("DoAttack03");
		}
		else if (count > 200f)
		{
			Anim.SetTrigger("BackToMoving");
			ChangeAction(0);
			// For a non-EX enemy, NextAction overrides the return to seeking and chains straight
			// into the next listed attack with a new DoAttackAt.
			if (!IsEX)
			{
				NextAction();
			}
		}
	}

	public void LookPlayer(float speed)
	{
		// Aims at Target, which only Action_00_SeekAndAttack updates. Dropping the vertical part
		// keeps the Animator's transform turning about its up axis, easing by
		// Time.deltaTime*speed.
		Vector3 lookDirection = Target - base.transform.position;
		lookDirection.y = 0f;
		Quaternion lookRotation = Quaternion.LookRotation(lookDirection, base.transform.up);
		Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, lookRotation, Time.deltaTime * speed);
	}

	public void ChangeAction(int action)
	{
		count = -1f;
		count2 = -1f;
		Action = action;
	}

	/// <summary>
	/// Walks ActionList in order from the random start chosen in Awake, going back to the start
	/// once AttackIndex passes the end. It also draws a new wait from DoAttackRange.
	/// </summary>
	public void NextAction()
	{
		DoAttackAt = Random.Range(DoAttackRange.x, DoAttackRange.y);
		count = -1f;
		count2 = -1f;
		if (AttackIndex < ActionList.Length)
		{
			Action = ActionList[AttackIndex];
			AttackIndex++;
		}
		else
		{
			AttackIndex = 0;
			Action = ActionList[0];
		}
	}

	private void NullSpeed(bool x, bool y, bool z)
	{
		Vector3 velocity = Physics.Rigid.velocity;
		if (x)
		{
			velocity.x = 0f;
		}
		if (z)
		{
			velocity.z = 0f;
		}
		// The y flag sets vertical speed to 1, not 0.
		if (y)
		{
			velocity.y = 1f;
		}
		Physics.Rigid.velocity = velocity;
	}

	private void SetSpeed(float x, float y, float z)
	{
		Vector3 velocity = new Vector3(x, y, z);
		Physics.Rigid.velocity = velocity;
	}

	private void SetSpeedRelative(float x, float y, float z, Vector3 dir)
	{
		Vector3 speed = new Vector3(x, y, z);
		// Scales dir by (x, y, z) component by component.
		Physics.Rigid.velocity = Vector3.Scale(dir, speed);
	}

	/// <summary>
	/// Velocity is cleared first in every case. While Armor is above 0, the hit only reduces Armor
	/// by ArmourDamage. Otherwise Knock 0 staggers with a small lift if airborne, Knock 1 throws
	/// the enemy 75 backward and 85 up whatever dir is, and Knock 2 lifts dir to 110. Any other
	/// value only plays the cry.
	/// </summary>
	public void ManageKnockBack(int Knock, Vector3 dir, float ArmourDamage)
	{
		NullSpeed(true, true, true);
		if (Health.Armor <= 0f)
		{
			if (EnemyCry != null)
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
					dir.y = 10f;
					Physics.AddVelocity(dir);
				}
			}
			if (Knock == 1)
			{
				Anim.SetTrigger("Damage");
				Anim.SetInteger("Action", -2);
				ChangeAction(-2);
				dir = base.transform.forward * -75f;
				dir.y = 85f;
				Physics.AddVelocity(dir);
			}
			if (Knock == 2)
			{
				Anim.SetTrigger("Damage");
				Anim.SetInteger("Action", -2);
				ChangeAction(-2);
				dir.y = 110f;
				Physics.AddVelocity(dir);
			}
		}
		else
		{
			Health.Armor -= ArmourDamage;
		}
	}

	public void ForcedKnock(Vector3 dir)
	{
		Anim.SetTrigger("Damage");
		Anim.SetInteger("Action", -2);
		ChangeAction(-2);
		dir.y = 35f;
		Physics.AddVelocity(dir);
	}

	private void ApplyHit(HitBoxInfo h)
	{
		if (h.ID == 1)
		{
			shake = 1f;
			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
			Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
			if (GetComponent<FlatColorShine>() != null)
			{
				GetComponent<FlatColorShine>().Shine(shine: true);
			}
			// Armor is cut before the knockback check, so a parry break that removes the last
			// Armor lets this same hit knock back.
			if (h.isParryBreak)
			{
				Health.Armor -= 380f;
			}
			if (h.ForcedKnockback)
			{
				// Forced knockback always uses type 1, whose push ignores the direction passed.
				ManageKnockBack(1, h.Direction * KockBackDistance, h.KnockBackPower);
				TimeControl.HitLag(0.03f);
			}
			else
			{
				ManageKnockBack(h.KnockBack, h.Direction * KockBackDistance, h.KnockBackPower);
			}
		}
	}

	public void OnTriggerStay(Collider col)
	{
		if (col.tag == "Pit")
		{
			Health.HP -= 110000f;
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag != "HitBox" || OnCollisionCounter != 0f)
		{
			return;
		}
		// Checks the parent, grandparent and great-grandparent in turn for a HitBoxInfo;
		// GetComponentInChildren includes the object itself. The first one found supplies the
		// single hit.
		if (col.transform.parent != null && col.transform.parent.GetComponentInChildren<HitBoxInfo>())
		{
			ApplyHit(col.transform.parent.GetComponentInChildren<HitBoxInfo>());
			OnCollisionCounter += 1f;
		}
		else if (col.transform.parent != null && col.transform.parent.parent != null && col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>())
		{
			ApplyHit(col.transform.parent.parent.GetComponentInChildren<HitBoxInfo>());
			OnCollisionCounter += 1f;
		}
		else if (col.transform.parent != null && col.transform.parent.parent != null && col.transform.parent.parent.parent != null && col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>())
		{
			ApplyHit(col.transform.parent.parent.parent.GetComponentInChildren<HitBoxInfo>());
			OnCollisionCounter += 1f;
		}
	}
}
