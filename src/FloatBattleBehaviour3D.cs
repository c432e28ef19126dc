/*
 * Drives a boss with a fixed-step state machine. FixedUpdate runs the handler for the current
 * Action code. Each handler advances the shared tick counter count, and calls NextAction once its
 * timing and the animator's idle flag allow, so the boss steps through ActionList in a loop.
 * Update eases the boss toward the goal that MoveTo sets, while the physics step turns it toward
 * the player. Hits arrive through OnTriggerEnter and ApplyHit and can force the Damaged state.
 * More than ten hurt reactions without a return to the list switch to the Repel state, which
 * pushes the player along z.
 */
using UnityEngine;

public class FloatBattleBehaviour3D : MonoBehaviour
{
	public Animator Anim;
	public EnemyHealth Health;


	/// <summary>
	/// Current state code, from 0 (idle) to 6 (repel). Other values run no handler, so count never
	/// advances and the boss stays in that state.
	/// </summary>
	public int Action;
	public int[] ActionList;
	int actionListIndex;
	/// <summary>
	/// Tick counter shared by all handlers. NextAction sets it to -20, which delays each new action
	/// by 20 ticks before any count == 0 check fires.
	/// </summary>
	int count;
	/// <summary>
	/// Hurt reactions since the last NextAction. Once it goes above 10, Damaged_05 switches to
	/// Repel.
	/// </summary>
	int repelCounter;
	public bool is2D;

	public float MoveDistanceAnimThreshold = 5;
	bool FacingForward = true;

	public Direction dir;

	Vector3 movepos;
	/// <summary>
	/// Easing rate read by Update. It starts at 0, so the boss holds still until the first MoveTo.
	/// </summary>
	float movespeed;

	Vector3 InitialPostion;

	bool isIdle;
	float distance;

	private void Start()
	{
		movepos = transform.position;
		// Point 10 units above the spawn position, which ShootBlast_02 uses as its hover spot.
		InitialPostion = transform.position + new Vector3(0, 10, 0);
	}


	void FixedUpdate()
	{

		switch (Action)
		{
			case (0):
				Idle_Action();
				break;
			case (1):
				SlashAttack_01();
				break;
			case (2):
				ShootBlast_02();
				break;
			case (3):
				SlashGround_03();
				break;
			case (4):
				PolePose_04();
				break;
			case (5):
				Damaged_05();
				break;
			case (6):
				Repel_06();
				break;

			default:
				break;
		}

		distance = Vector3.Distance(transform.position, PlayerBhysics.PlayerTransform.position);
		Anim.SetFloat("Distance", distance);

		// isIdle is refreshed after the handler has run, so the handlers read the animator state
		// from the previous tick.
		if (Anim.GetBool("isIdle"))
		{
			LookPlayer(20);
			isIdle = true;
		}
		else
		{
			isIdle = false;
		}
	}
	private void Update()
	{
		// A lerp fraction of deltaTime*movespeed closes a share of the gap each frame. At speed 8
		// and 60 fps that is about 13% per frame, so the boss slows as it nears movepos.
		transform.position = Vector3.Lerp(transform.position, movepos, Time.deltaTime * movespeed);
	}

	void Idle_Action()
	{
		count++;

		LookPlayer(5);

		// Entered from NextAction at -20, this waits 101 ticks. Starting from the initial 0, it
		// waits 81 ticks.
		if (count > 80)
		{
			NextAction();
		}

	}

	void SlashAttack_01()
	{
		// After the 20-tick delay, count is 0 here. The two increments below leave it at 2, so
		// Attack_01 fires three ticks later at 5.
		if (count == 0)
		{
			if (FacingForward)
			{
				MoveTo(GetPosNearPlayer(new Vector3(0, 0, 3.5f)), 8);
			}
			else
			{
				MoveTo(GetPosNearPlayer(new Vector3(0, 0, -3.5f)), 8);
			}
			count++;
		}

		count++;
		if (count == 5)
		{
			Anim.SetTrigger("Attack_01");
		}

		if (count > 40 && isIdle)
		{
			NextAction();
		}
	}

	void ShootBlast_02()
	{

		if (count == 0)
		{
			MoveTo(InitialPostion, 5);
			count++;
		}
		// The boss turns toward the player only while count is below 20, then holds its heading
		// for the blast.
		if (count < 20)
		{
			LookPlayer(40);

		}

		count++;
		if (count == 5)
		{
			Anim.SetTrigger("Attack_02");
		}

		if (count > 40 && isIdle)
		{
			NextAction();
		}

	}
	void SlashGround_03()
	{
		if (count == 0)
		{
			if (FacingForward)
			{
				MoveTo(GetPosNearPlayer(new Vector3(0, 0, -3.5f)), 8);
			}
			else
			{
				MoveTo(GetPosNearPlayer(new Vector3(0, 0, 3.5f)), 8);
			}
			count++;
		}
		count++;
		if (count == 50)
		{
			Anim.SetTrigger("Attack_03");
		}

		if (count > 120 && isIdle)
		{
			NextAction();
		}
	}
	void PolePose_04()
	{
		count++;
		if (count == 5)
		{
			Anim.SetTrigger("Attack_04");
		}

		if (count > 40 && isIdle)
		{
			NextAction();
		}
	}

	void Damaged_05()
	{
		// After SetAction sets count to 0, the first tick only increments, and the Hurt reaction
		// comes on the second. Each hit that drives Armor below zero resets count through
		// ApplyHit, so every such hit in a chain adds one to repelCounter.
		if (count == 1)
		{
			repelCounter++;
			Anim.SetTrigger("Hurt");
			count++;
		}

		count++;

		if (repelCounter > 10)
		{
			// With Armor restored to 1000, a hit during the repel only drives Armor below zero if
			// its damage is large or it is a parry break.
			Health.Armor = 1000;
			SetAction(6, false);
		}

		if (count >= 35 && isIdle)
		{
			NextAction();
		}

	}

	void Repel_06()
	{
		if (count == 1)
		{
			Anim.SetTrigger("Repel");
		}

		// count goes from 5 to 6 here and to 7 below, so the push and the time slowdown happen
		// once.
		if (count == 5)
		{
			count++;
			RepelPlayer2D(5, true);
			TimeControl.SlowDown(1, .02f);

		}

		// At tick 50 the boss closes in near the player at easing rate 30, without resetting count
		// or firing MoveFast.
		if (count == 50)
		{
			if (FacingForward)
			{
				MoveToWithNoReset(GetPosNearPlayer(new Vector3(0, 0, 3.5f)), 30);
			}
			else
			{
				MoveToWithNoReset(GetPosNearPlayer(new Vector3(0, 0, -3.5f)), 30);
			}
		}

		count++;
		if (count >= 120 && isIdle)
		{
			repelCounter = 0;
			NextAction();
		}

	}

	//Helper Functions

	#region Helper_Functions
	void NextAction()
	{
		// ActionList must not be empty, or the index below throws.
		repelCounter = 0;
		actionListIndex++;
		count = -20;
		// Wraps the index: with three entries, index 2 becomes 3 and then resets to 0.
		if (actionListIndex >= ActionList.Length)
		{
			actionListIndex = 0;
		}

		Action = ActionList[actionListIndex];
	}

	void SetAction(int action, bool ResetString)
	{
		// Forced states start at 0 rather than -20, so they skip the delay. With ResetString false
		// the list position is kept, so NextAction resumes after the interrupted entry.
		count = 0;
		Action = action;
		if (ResetString)
		{
			actionListIndex = 0;
		}
	}

	Vector3 GetPosNearPlayer(Vector3 offset)
	{

		return PlayerBhysics.PlayerTransform.position + offset;
	}
	#endregion

	#region 3D_SPECIFIC
	public void MoveTo(Vector3 pos, float speed)
	{

		// Resetting count has an effect only when the caller's count is not already 0. The
		// handlers here call MoveTo at count 0.
		if (Vector3.Distance(pos, transform.position) > MoveDistanceAnimThreshold)
		{
			count = 0;
			Anim.SetTrigger("MoveFast");
		}
		movepos = pos;
		movespeed = speed;


	}
	public void MoveToWithNoReset(Vector3 pos, float speed)
	{
		movepos = pos;
		movespeed = speed;
	}

	public void LookPlayer(float speed)
	{

		Vector3 TargetDiff = PlayerBhysics.PlayerTransform.position - transform.position;
		TargetDiff.y = 0;
		Quaternion rotcache = Quaternion.LookRotation(TargetDiff, transform.up);

		// The lerp fraction is fixedDeltaTime*speed. Because y is flattened above, only yaw
		// changes.
		transform.rotation = Quaternion.Lerp(transform.rotation, rotcache, Time.fixedDeltaTime * speed);


	}

	public void RepelPlayer2D(float speed, bool resetState)
	{
		Vector3 meVec = transform.position;
		Vector3 YouVec = PlayerBhysics.PlayerTransform.position;


		// Pushes the player along z, away from the boss; equal z pushes forward. resetState sets
		// the player's ActionManager action to 0.
		if (meVec.z > YouVec.z)
		{
			PlayerBhysics.PlayerTransform.GetComponent<PlayerBhysics>().AddVelocity(Vector3.back * speed);

		}
		else
		{
			PlayerBhysics.PlayerTransform.GetComponent<PlayerBhysics>().AddVelocity(Vector3.forward * speed);

		}
		if (resetState)
		{
			PlayerBhysics.PlayerTransform.GetComponent<ActionManager>().ChangeAction(0);
		}
	}


	void ApplyHit(HitBoxInfo h)
	{


		// Only hitboxes with ID 1 affect this boss.
		if (h.ID == 1)
		{

			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
			// HP and Armor lose the same amount. A hit that takes Armor below zero costs HP a
			// second time and forces the Damaged state, 5.
			Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
			Health.Armor -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);

			if (h.isParryBreak)
			{
				// A parry break during the repel, while the counter is still 11, drops the counter
				// to 7, so four more hurt reactions start another repel. For example, Armor 1000
				// minus a 5-damage hit minus 999 gives -4, so the boss is damaged again.
				if (Action == 6)
				{
					if (repelCounter > 10){
						repelCounter = 7;
					}
				}
				Health.Armor -= 999;
			}
			if (Health.Armor < 0)
			{
				Health.HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
				SetAction(5, false);
			}
		}

	}

	public void OnTriggerEnter(Collider col)
	{
		// Searches the collider, its parent, grandparent and great-grandparent, then its children
		// for a HitBoxInfo; every child with one applies a hit.
		if (col.tag == "HitBox")
		{
			if (col.transform.GetComponent<HitBoxInfo>())
			{
				ApplyHit(col.transform.GetComponent<HitBoxInfo>());
			}
			else if (col.transform.parent && col.transform.parent.GetComponent<HitBoxInfo>())
			{
				ApplyHit(col.transform.parent.GetComponent<HitBoxInfo>());
			}
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo>())
			{
				ApplyHit(col.transform.parent.parent.GetComponent<HitBoxInfo>());
			}
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo>())
			{
				ApplyHit(col.transform.parent.parent.parent.GetComponent<HitBoxInfo>());
			}
			else if (!col.transform.GetComponent<HitBoxInfo>())
			{
				for (int i = 0; i < col.transform.childCount; i++)
				{
					if (col.transform.GetChild(i).GetComponent<HitBoxInfo>())
					{
						ApplyHit(col.transform.GetChild(i).GetComponent<HitBoxInfo>());
					}
				}
			}
		}
	}


	#endregion
}
