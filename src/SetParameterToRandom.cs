/*
 * On state entry, gives each named float parameter a random value from its range and pushes values
 * that are too near zero out to the minimum magnitude, keeping their sign.
 */
using UnityEngine;

public class SetParameterToRandom : StateMachineBehaviour {

	public string[] Parameters;
	public Vector2[] ValueRanges;
	public float[] AbsoluteMinimun;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Runn (animator);
	}

	void Runn (Animator anim)
	{
		// ValueRanges and AbsoluteMinimun are read at the same index, so each needs at least as
		// many entries as Parameters.
		for (int i = 0; i < Parameters.Length; i++) {
			
			float value = Random.Range (ValueRanges [i].x, ValueRanges [i].y);

			// Example: range -1..1 with minimum 0.3 turns a draw of -0.1 into -0.3; an exact zero
			// is left as it is.
			if (value > 0 && Mathf.Abs (value) < this.AbsoluteMinimun [i])
				value = AbsoluteMinimun [i];
			else if (value < 0 && Mathf.Abs (value) < this.AbsoluteMinimun [i])
				value = -AbsoluteMinimun [i];
			
			anim.SetFloat (Parameters[i], value);
		}
	}
}
