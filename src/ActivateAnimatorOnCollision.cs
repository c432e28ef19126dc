/*
 * Sets each listed animator's enabled flag to Activate while a Player-tagged collider is inside
 * this trigger, optionally firing a trigger parameter or replaying the current layer-0 state, then
 * by default destroys its own object.
 */
using UnityEngine;

public class ActivateAnimatorOnCollision : MonoBehaviour
{
    public Animator[] Animators;
    public bool Activate = true;
    public bool ResetAnimatorOnHit;
    public bool MoveToNextState;
    public bool DestroyOnHit = true;
    public string NextStateString = "Next";
    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            ToggleAnimators(Activate);
            if (DestroyOnHit)
            {
                // Without DestroyOnHit, this runs again on every physics step that the player
                // stays inside.
                Destroy(this.gameObject);
            }
        }
    }
    public void ToggleAnimators(bool enable)
    {
        for (int a = 0; a < Animators.Length; a++)
        {
            Animators[a].enabled = enable;
            if (MoveToNextState)
            {
                Animators[a].SetTrigger(NextStateString);
            }
            if (ResetAnimatorOnHit)
            {
                Animators[a].Play(Animators[a].GetCurrentAnimatorStateInfo(0).shortNameHash);
            }
        }
    }
    public void ShakeAlternativeCallTwo(float shake)
    {
        HedgeCamera.Shakeforce += shake;
    }
}
