using UnityEngine;

/// <summary>
/// The player's hurt and death (ActionManager.Action04Control, action 4): hits from triggers that
/// carry a HurtType, parries, invincibility, knockback, death and the restart at the last checkpoint.
/// </summary>
public class HurtControl : MonoBehaviour
{
	// True from the physics step the player restarts at the checkpoint after dying to the next one.
	public static bool RestartCheckpoint;

	public Objects_Interaction Objects;
	// Set by a boss fight: death then plays its fail cutscene instead of the checkpoint restart.
	public CutsceneBossFightControl CutsceneInfo;
	public bool isDead { get; set; }
	// Physics steps since death; the restart comes at DeadFrames.
	public float deadCounter { get; set; }

	public float HurtTime = 0.5f;
	public float InvencibleFrames = 90f;
	public float KnockBack = 15f;
	public float KnockUp = 15f;
	public int DeadFrames = 130;

	PlayerBhysics Player;
	ActionManager Actions;
	float hurtCounter;
	Vector3 RestartPos;

	void Awake()
	{
		Player = GetComponent<PlayerBhysics>();
		Actions = GetComponent<ActionManager>();
		if (Objects == null)
			Objects = GetComponent<Objects_Interaction>();
		RestartCheckpoint = false;
		RestartPos = transform.position;
	}

	public void MakeInvencible(float frames)
	{
		Objects.InvTimer = frames;
	}

	void OnTriggerEnter(Collider col)
	{
		CheckPointData check = col.GetComponent<CheckPointData>();
		if (check != null && !check.IsOn)
		{
			check.IsOn = true;
			RestartPos = check.CheckPos != null ? check.CheckPos.position : col.transform.position;
		}

		HurtType hit = col.GetComponent<HurtType>();
		if (hit == null || isDead)
			return;
		// A parry in its window takes the hit instead; otherwise invincibility ignores it.
		if (Actions.Action00.CheckForParry() != 0 || Objects.IsInvencible)
			return;
		PlayerHealthAndStats.PlayerHP -= hit.Damage;
		GetHurt(hit.Type);
	}

	/// <summary>
	/// The hurt reaction to damage already taken: knockback away from the facing, energy loss,
	/// invincibility and action 4; at 0 HP the player dies.
	/// </summary>
	public void GetHurt(int type)
	{
		Animator anim = Actions.Action00.CharacterAnimator;
		Actions.Action00.ResetActionsVars();
		PlayerHealthAndStats.Energy -= PlayerHealthAndStats.EnergyLossOnHit;
		Player.rigid.velocity = -anim.transform.forward * KnockBack + transform.up * KnockUp;
		anim.SetInteger("HurtType", type);
		anim.SetTrigger("Hurt");
		anim.SetInteger("Action", 4);
		MakeInvencible(InvencibleFrames);
		hurtCounter = 0f;
		Actions.ChangeAction(4);
		if (PlayerHealthAndStats.PlayerHP <= 0)
			isDead = true;
	}

	void Update()
	{
		if (PlayerHealthAndStats.PlayerHP <= 0)
			isDead = true;
		else if (isDead && deadCounter >= DeadFrames)
		{
			// The fail cutscene refilled HP.
			isDead = false;
			deadCounter = 0;
			Actions.Action00.CharacterAnimator.SetBool("Dead", false);
		}
		if (isDead && Actions.Action != 4)
			Actions.ChangeAction(4);
	}

	void FixedUpdate()
	{
		RestartCheckpoint = false;
		if (isDead)
		{
			deadCounter++;
			Actions.Action00.CharacterAnimator.SetBool("Dead", true);
			if (deadCounter == DeadFrames)
			{
				if (CutsceneInfo != null)
					CutsceneBossFightControl.StartCutsceneFail = true;
				else
					Restart();
			}
			return;
		}
		if (Actions.Action == 4)
		{
			hurtCounter += Time.deltaTime;
			if (hurtCounter >= HurtTime && Player.Grounded)
			{
				Actions.Action00.CharacterAnimator.SetInteger("Action", 0);
				Actions.ChangeAction(0);
			}
		}
	}

	void Restart()
	{
		RestartCheckpoint = true;
		isDead = false;
		deadCounter = 0;
		PlayerHealthAndStats.PlayerHP = PlayerHealthAndStats.PlayerMaxHp;
		transform.position = RestartPos;
		Player.rigid.velocity = Vector3.zero;
		Actions.Action00.CharacterAnimator.SetBool("Dead", false);
		Actions.ChangeAction(0);
	}
}
