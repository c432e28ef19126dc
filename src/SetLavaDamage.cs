using UnityEngine;

public class SetLavaDamage : MonoBehaviour {

	public float LavaDmg = 0.1f;
	public float LavaDmgOnContact = 10;

	/// <summary>
	/// The fields are static, so the last instance to start decides the stage values.
	/// </summary>
	void Start () {
		LavaDamage.LavaDamageBaseStage = LavaDmg;
		LavaDamage.LavaDamageBaseStageInitial = LavaDmgOnContact;
	}
}
