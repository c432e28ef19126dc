/*
 * Plays Source on every enable, not only the first.
 */
using UnityEngine;

public class PlayAudioOnStart : MonoBehaviour {
    public AudioSource Source;

    void OnEnable() {
        Source.Play();
    }
}
