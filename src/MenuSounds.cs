/*
 * Plays menu sounds only while the game is paused (time scale zero). It reads player 0's Jump and
 * JesterDash buttons each frame and exposes methods that other code can call to play the select
 * and move sounds.
 */
using UnityEngine;
using Rewired;

public class MenuSounds : MonoBehaviour
{
    public static bool IsOnButton = true;
    bool played;

    public AudioSource Move;
    public AudioSource Select;
    public AudioSource DeSelect;
    Player Pewinp;

    public AudioSource SampleToPlayOnDisable;

    void Start ()
    {
        Pewinp = ReInput.players.GetPlayer(0);
    }

    void Update()
    {
        // Both button checks also require IsOnButton, a static flag shared by every instance.
        if (Pewinp.GetButtonDown("Jump") && IsOnButton && Time.timeScale == 0)
            Select.Play();

        if (Pewinp.GetButtonDown("JesterDash") && IsOnButton && Time.timeScale == 0)
            DeSelect.Play();
    }

    public void PlaySelectSfx()
    {
        if (Time.timeScale == 0)
            Select.Play();
    }

    public void PlayMove()
    {
        if (Time.timeScale == 0)
            Move.Play();
    }

    void OnDisable()
    {
        if(SampleToPlayOnDisable != null)
        SampleToPlayOnDisable.Play();
    }

}
