using UnityEngine;

/// <summary>
/// Keeps the player's current action number and enables only that action's component:
/// 0 regular, 1 jump, 4 hurt (no action component runs), 6 dash, 7 attack, 8 super moves.
/// Action02 is the homing holder and Action03 the component whose animator is the character skin.
/// </summary>
public class ActionManager : MonoBehaviour
{
	public int Action { get; set; }

	public Action00_Regular Action00;
	public Action01_Jump Action01;
	public HomingAttackControl Action02;
	public Action00_Regular Action03;
	public HurtControl Action04Control;
	public Action06_Dash Action06;
	public Action07_Attack Action07;
	public Action08_SuperMoves Action08;

	void Awake()
	{
		if (Action00 == null) Action00 = GetComponent<Action00_Regular>();
		if (Action01 == null) Action01 = GetComponent<Action01_Jump>();
		if (Action02 == null) Action02 = GetComponent<HomingAttackControl>();
		if (Action03 == null) Action03 = Action00;
		if (Action04Control == null) Action04Control = GetComponent<HurtControl>();
		if (Action06 == null) Action06 = GetComponent<Action06_Dash>();
		if (Action07 == null) Action07 = GetComponent<Action07_Attack>();
		if (Action08 == null) Action08 = GetComponent<Action08_SuperMoves>();
	}

	void Start()
	{
		ChangeAction(0);
	}

	void Update()
	{
		// The parry window runs in every action, so a hit can be parried mid-move.
		if (!Action04Control.isDead)
			Action00.ManageParry();
	}

	/// <summary>
	/// Enables action n's component, disables the others and resets the one it enters.
	/// </summary>
	public void ChangeAction(int n)
	{
		Action = n;
		Action00.enabled = n == 0;
		Action01.enabled = n == 1;
		Action06.enabled = n == 6;
		Action07.enabled = n == 7;
		Action08.enabled = n == 8;
		switch (n)
		{
			case 6:
				Action06.ResetDashVariables();
				break;
			case 7:
				Action07.ResetVariables();
				break;
			case 8:
				Action08.ResetVaribales();
				break;
		}
	}
}
