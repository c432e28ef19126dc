/*
 * Times the current stage run and shows it as minutes, seconds and hundredths. Start disables all
 * of player 0's controllers; Update enables them again once TimeToStartGame seconds have passed.
 * It publishes the time through the static StageTime and returns to the main menu on a five-button
 * chord.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class StageTimer : MonoBehaviour
{
    public Text timerLabel;
    public float time;
    public float deltaTime;
    public static float TimeBonus;
    public static float StageTime;
    public PlayerBinput Imp;
    Rewired.Player Rewinp;
    public Controller c;
    bool done = false;
    public float TimeToStartGame = 0.1f;

    // Use this for initialization
    void Start()
    {
        Rewinp = ReInput.players.GetPlayer(0);
        // Input stays off until Update re-enables it after TimeToStartGame.
        TogglePlayer(Rewinp, false);
    }

    private void FixedUpdate()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (deltaTime > TimeToStartGame && !done)
        {
            done = true;
            TogglePlayer(Rewinp, true);
        }
        //startup, sometimes rewired likes to again and for some reason throws a  button just by existing.
        deltaTime += Time.deltaTime;
        // Clears input event delegates every frame, so nothing registered on player 0 survives
        // past the current frame.
        Rewinp.ClearInputEventDelegates();


        // 1 : 12 : 25
        if (Time.timeScale != 0)
        {
            // The timer freezes while paused (timeScale 0) or once the level is over, and
            // otherwise counts real time regardless of slow-down or hit lag.
            if (!LevelProgressControl.LevelOver)
            {
                if (deltaTime >= TimeToStartGame)
                {
                    time += Time.unscaledDeltaTime;
                }
            }
        }

        int minutes = Mathf.FloorToInt(time / 60F);
        int seconds = Mathf.FloorToInt(time - minutes * 60);
        float f_ms = Mathf.Floor((time * 100) % 100);

        timerLabel.text = string.Format("{0:00} : {1:00} : {2:00}", minutes, seconds, f_ms);
        // Shared statically so other code can read the run time.
        StageTime = time;

        // All five buttons must be held in the same frame; a LvlIndex of -1 blocks the return to
        // the main menu.
        if (Rewinp.GetButton("JesterDash") && Rewinp.GetButton("AttackHeavy") && Rewinp.GetButton("Parry") && Rewinp.GetButton("LockOn") && Rewinp.GetButton("Start"))
        {
            if (GameProgressVariables.LvlIndex != -1)
                SceneController.LoadSceneViaName("[MainMenu]");
        }
    }

    /// <summary>
    /// Sets enabled on every controller assigned to the player, not just joysticks.
    /// </summary>
    public static void TogglePlayer(Player player, bool enabled)
    {
        var joysticks = player.controllers.Controllers;
        foreach (Controller j in joysticks)
        {
            j.enabled = enabled;
        }
    }
}
