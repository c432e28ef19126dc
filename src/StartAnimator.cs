/*
 * Enables the animator and fires its Start trigger when a Player-tagged object touches this object
 * through a trigger or a collision.
 */
using UnityEngine;

public class StartAnimator : MonoBehaviour
{
    public Animator Anim;
    void StartSequence()
    {
        Anim.enabled = true;
        Anim.SetTrigger("Start");
    }
    public void OnTriggerEnter(Collider col) { if (col.tag == "Player") { StartSequence(); } }
    public void OnCollisionEnter(Collision col) { if (col.transform.tag == "Player") { StartSequence(); } }
}
