using UnityEngine;

/// <summary>
/// Jump action: the jump and double jump, wall contact, and landing back into action 0.
/// Counter counts seconds since the jump started; a large value means the jump phase is over.
/// </summary>
public class Action01_Jump : MonoBehaviour
{
	PlayerBhysics Player;
	PlayerBinput Inp;
	ActionManager Actions;

	public float JumpSpeed = 30f;
	public float DoubleJumpSpeed = 28f;
	// Landing is only checked after this many seconds, so the take-off step doesn't land at once.
	public float MinAirTime = 0.1f;

	public float Counter { get; set; }
	public bool DoubleJumpAvailable { get; set; }
	public bool OnWall { get; set; }

	void Awake()
	{
		Player = GetComponent<PlayerBhysics>();
		Inp = GetComponent<PlayerBinput>();
		Actions = GetComponent<ActionManager>();
		Counter = 10f;
	}

	void OnEnable()
	{
		// Entered from a grounded move with Jump held (dash, attack): that press is the jump.
		if (Player.Grounded && Inp.Rewinp.GetButton("Jump"))
			InitialEvents();
	}

	/// <summary>
	/// Starts a jump: vertical speed becomes JumpSpeed, a double jump is granted.
	/// </summary>
	public void InitialEvents()
	{
		Counter = 0f;
		DoubleJumpAvailable = true;
		SetUpSpeed(JumpSpeed);
		Actions.Action00.CharacterAnimator.SetInteger("Action", 1);
		Actions.Action00.CharacterAnimator.SetTrigger("StartJump");
	}

	public void DoDoubleJump()
	{
		DoubleJumpAvailable = false;
		SetUpSpeed(DoubleJumpSpeed);
		Actions.Action00.CharacterAnimator.SetInteger("Action", 1);
		Actions.Action00.CharacterAnimator.SetTrigger("DoubleJump");
	}

	void SetUpSpeed(float speed)
	{
		Vector3 up = -Player.Gravity.normalized;
		Vector3 v = Player.rigid.velocity;
		Player.rigid.velocity = v - up * Vector3.Dot(v, up) + up * speed;
	}

	void FixedUpdate()
	{
		Counter += Time.deltaTime;

		if (Inp.Rewinp.GetButtonDown("Jump") && Counter > MinAirTime)
		{
			if (OnWall)
			{
				OnWall = false;
				InitialEvents();
			}
			else if (DoubleJumpAvailable)
			{
				Counter = 10f;
				DoDoubleJump();
			}
		}

		if (Player.Grounded && Counter > MinAirTime)
		{
			OnWall = false;
			Actions.Action00.CharacterAnimator.SetInteger("Action", 0);
			Actions.ChangeAction(0);
		}

		HomingAttackControl();
	}

	/// <summary>
	/// Keeps HomingAttackControl.TargetObject on the nearest target in reach.
	/// </summary>
	public void HomingAttackControl()
	{
		Actions.Action02.FindTarget(transform.position);
	}

	/// <summary>
	/// In the air, touching a steep surface puts the player on the wall; on the ground it never does.
	/// </summary>
	public void CheckForWall(Collision col)
	{
		if (Player.Grounded || col.contacts.Length == 0)
			return;
		if (Mathf.Abs(Vector3.Dot(col.contacts[0].normal, -Player.Gravity.normalized)) < 0.3f)
		{
			OnWall = true;
			Actions.Action00.CharacterAnimator.SetBool("InWall", true);
		}
	}
}
