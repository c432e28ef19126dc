/*
 * Animator state behaviour that handles every MultipleTriggers entry and then Parameter when the
 * state is entered. It resets them when StopTrigger is true, which is the default, and sets them
 * otherwise. An empty list goes straight to Parameter.
 */
using UnityEngine;

public class ResetTrigger : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (this.StopTrigger)
		{
			if (this.MultipleTriggers.Length != 0)
			{
				for (int i = 0; i < this.MultipleTriggers.Length; i++)
				{
					animator.ResetTrigger(this.MultipleTriggers[i]);
				}
			}
			animator.ResetTrigger(this.Parameter);
		}
		else
		{
			if (this.MultipleTriggers.Length != 0)
			{
				for (int j = 0; j < this.MultipleTriggers.Length; j++)
				{
					animator.SetTrigger(this.MultipleTriggers[j]);
				}
			}
			animator.SetTrigger(this.Parameter);
		}
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// With Always on, the same reset or set repeats on every update of the state, not only on
		// entry.
		if (this.Always)
		{
			if (this.StopTrigger)
			{
				if (this.MultipleTriggers.Length != 0)
				{
					for (int i = 0; i < this.MultipleTriggers.Length; i++)
					{
						animator.ResetTrigger(this.MultipleTriggers[i]);
					}
				}
				animator.ResetTrigger(this.Parameter);
			}
			else
			{
				if (this.MultipleTriggers.Length != 0)
				{
					for (int j = 0; j < this.MultipleTriggers.Length; j++)
					{
						animator.SetTrigger(this.MultipleTriggers[j]);
					}
				}
				animator.SetTrigger(this.Parameter);
			}
		}
	}

	public bool Always;

	public string Parameter;

	public string[] MultipleTriggers;

	public bool StopTrigger = true;
}
