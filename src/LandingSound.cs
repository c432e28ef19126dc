/*
 * Plays the attached audio clip once each time the player becomes grounded, and re-arms only after
 * a frame where the player is airborne.
 */
using UnityEngine;

public class LandingSound : MonoBehaviour
{
    public PlayerBhysics Player;
    AudioSource source;
    bool played;


    void Start()
    {
        source = GetComponent <AudioSource>();
    }

    void Update()
    {
        if (Player.Grounded)
        {
            if (!played)
            {
                played = true;
                source.Play();

            }
        }
        else
        {
            played = false;
        }
    }
}
