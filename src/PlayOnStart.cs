/*
 * Fires the Animator trigger "Entry" every time the object is enabled.
 */
using UnityEngine;

public class PlayOnStart : MonoBehaviour
{
    Animator Anim;
    private void OnEnable()
    {
        Animator Anim = GetComponent<Animator>();
        Anim.SetTrigger("Entry");
    }
}
