/*
 * Mirrors every parameter of MainAnim onto each animator in Anims every frame, matching by name
 * hash. The type is read from the child at the same index, so each child needs at least MainAnim's
 * parameter count, in the same order.
 */
using UnityEngine;

public class ChildAnimators : MonoBehaviour {


	public Animator MainAnim;

	public Animator[] Anims;


	void Update()
	{
		for (int i = 0; i < Anims.Length; i++) 
		{
			
			for (int p = 0; p < MainAnim.parameterCount; p++) 
			{
				int id = MainAnim.parameters [p].nameHash;
				if (Anims [i].parameters [p].type == AnimatorControllerParameterType.Bool) {
					Anims [i].SetBool (id, MainAnim.GetBool (id));
				} else if (Anims [i].parameters [p].type == AnimatorControllerParameterType.Float) {
					Anims [i].SetFloat (id, MainAnim.GetFloat (id));

				} else if (Anims [i].parameters [p].type == AnimatorControllerParameterType.Int) {
					Anims [i].SetInteger (id, MainAnim.GetInteger (id));
					
				} else if (Anims [i].parameters [p].type == AnimatorControllerParameterType.Trigger && MainAnim.GetBool(id) == true ) {
					Anims [i].SetTrigger (id);
				}
			}
		}
	}
}
