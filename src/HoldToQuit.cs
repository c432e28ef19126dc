/*
 * Quits the application once the jump button has been held for TimeToQuit seconds while this
 * object is the selected UI element, and shows HoldingText during the hold.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;
public class HoldToQuit : MonoBehaviour
{
    Player Rewinp;
    public Text HoldingText;
    public float TimeToQuit = 1.5f;
    public EventSystem Event;
    float c;
    void Start()
    {
        Rewinp = ReInput.players.GetPlayer(0);
        HoldingText.enabled = false;
        c = 0;
    }

    void Update()
    {
        // Selection is matched by object name, so any selected object with the same name counts;
        // losing selection resets the timer.
        if (Event.currentSelectedGameObject != null && Event.currentSelectedGameObject.name == gameObject.name)
        {
            if (Rewinp.GetButton("Jump"))
            {
                // Unscaled time keeps the hold counting even when Time.timeScale is zero, such as
                // during a pause.
                c += Time.unscaledDeltaTime;
                HoldingText.enabled = true;
                if (c > TimeToQuit)
                {
                    Application.Quit();
                }
            }
            else
            {
                HoldingText.enabled = false;
                c = 0;
            }
        }
        else
        {
            HoldingText.enabled = false;
            c = 0;
        }
    }
}
