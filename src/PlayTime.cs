using UnityEngine;

/// <summary>
/// 
/// This script keeps static play timers that run on unscaled time and
/// are stored in PlayerPrefs, the local ones per save slot. It's meant to be
/// attached to a default object in any scene where you need the timers.
/// 
/// USE PlayTime.SaveTime(); whenever you need all the timers to 
/// save at once, and SaveLocalTime() to save only the save slot timers.
/// </summary>
public class PlayTime : MonoBehaviour
{
    /// <summary>
    /// Timers are static, so every active PlayTime instance adds the frame time again; keep only
    /// one running.
    /// </summary>
    private static bool LocalEnabled = false;
    private static bool InStageEnabled = false;

    /// <summary>
    /// This timer saves globally.
    /// </summary>
    private static float TotalGameTime;
    /// <summary>
    /// This timer saves per save slot.
    /// </summary>
    private static float LocalGameTime;
    /// <summary>
    /// This timer saves per save slot while a stage is running.
    /// </summary>
    private static float InStageTime;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("TotalGameTime"))
        {
            // The stored total is only written from the running one, so the larger is current;
            // a later scene's PlayTime keeps the time not saved yet.
            TotalGameTime = Mathf.Max(TotalGameTime, PlayerPrefs.GetFloat("TotalGameTime"));
        }

        else
        {
            TotalGameTime = 0;

            PlayerPrefs.SetFloat("TotalGameTime", 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps counting while Time.timeScale is zero, so paused time is included.
        TotalGameTime += Time.unscaledDeltaTime;

        if (LocalEnabled)
        {
            LocalGameTime += Time.unscaledDeltaTime;
        }

        if(InStageEnabled)
        {
            InStageTime += Time.unscaledDeltaTime;
        }
    }

    public static void StartLocalTime(bool on)
    {
        if (on)
        {
            // Keys append the slot, so slot 2 reads LocalGameTime2.
            if (PlayerPrefs.HasKey("LocalGameTime" + SaveSlot.Slot))
            {
                LocalGameTime = PlayerPrefs.GetFloat("LocalGameTime" + SaveSlot.Slot);
            }

            else
            {
                PlayerPrefs.SetFloat("LocalGameTime" + SaveSlot.Slot, 0);
            }

            InStageTime = PlayerPrefs.GetFloat("InStageTime" + SaveSlot.Slot);
            LocalEnabled = true;
        }

        else
        {
            // Stopping drops the local count without writing it; call SaveLocalTime first to keep
            // it.
            LocalGameTime = 0;

            LocalEnabled = false;
        }
    }

    public static void StartInStageTime(bool on)
    {
        if (on)
        {
            if (PlayerPrefs.HasKey("InStageTime" + SaveSlot.Slot))
            {
                InStageTime = PlayerPrefs.GetFloat("InStageTime" + SaveSlot.Slot);
            }

            else
            {
                InStageTime = 0;

                PlayerPrefs.SetFloat("InStageTime" + SaveSlot.Slot, 0);
            }

            InStageEnabled = true;
        }

        else
        {
            // Stopping writes the stage time but keeps it in memory.
            PlayerPrefs.SetFloat("InStageTime" + SaveSlot.Slot, InStageTime);

            InStageEnabled = false;
        }

        Debug.Log("IN STAGE TIMER CALL: " + on);
    }

    public static void SaveTime()
    {
        PlayerPrefs.SetFloat("TotalGameTime", TotalGameTime);

        SaveLocalTime();
    }

    public static void SaveLocalTime()
    {
        // Writes under the current slot; change SaveSlot.Slot only after saving, or counts land in
        // the new slot.
        PlayerPrefs.SetFloat("LocalGameTime" + SaveSlot.Slot, LocalGameTime);
        PlayerPrefs.SetFloat("InStageTime" + SaveSlot.Slot, InStageTime);
    }

    private void OnApplicationQuit()
    {
        // Logs stored values, which lag the live timers until SaveTime runs.
        Debug.Log("TOTAL TIME: " + PlayerPrefs.GetFloat("TotalGameTime"));
        Debug.Log("LOCAL TIME: " + PlayerPrefs.GetFloat("LocalGameTime" + SaveSlot.Slot));
    }
}
