/*
 * Fires or clears Animator triggers either by name or by index into Parameters; an index outside
 * the array throws.
 */
using UnityEngine;

public class PlayAnimatorState : MonoBehaviour {
    public Animator Anim;
    public string[] Parameters;

    public void SetTrigger(int parameter) {
        Anim.SetTrigger(Parameters[parameter]);
    }
    public void ResetTrigger(int parameter) {
        Anim.ResetTrigger(Parameters[parameter]);
    }
    public void SetTriggerString(string parameter) {
        Anim.SetTrigger(parameter);
    }
    public void ResetTriggerString(string parameter) {
        Anim.ResetTrigger(parameter);
    }
}
