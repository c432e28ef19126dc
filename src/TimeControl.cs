/*
 * Owns global time flow: the frame-rate cap, hit-lag freezes and slow-downs, and the running
 * play-time total per save slot. HitLag and SlowDown change Time.timeScale and start a counter,
 * and Update restores TargetTime once that counter passes the duration. The counters use unscaled
 * time because scaled time stops at timeScale 0. The total is loaded in Start and saved in
 * OnDestroy.
 */
using UnityEngine;

public class TimeControl : MonoBehaviour
{
    public bool LockedFrameRate = true;
    public int Fps = 60;
    public float TargetTime = 1;
    public static float SlowCount = 1;
    public static float HitLagCount = 1;
    public static float HitLagDuration = 0.01f;
    public static float SlowDownDuration = 0.01f;

    public static bool HTbool;
    public static bool SDbool;

    public static float OverAllGameTime;

    void UHT()
    {
        HomingAttackControl.UpdateHomingTargets();
    }

    void Awake()
    {
        if (LockedFrameRate)
        {
            // -1 removes the cap and lets the platform choose the rate.
            Application.targetFrameRate = Fps;
        }
        else
        {
            Application.targetFrameRate = -1;
        }
    }

    void Start()
    {

        // Refreshes homing targets once a second after a 0.2 s delay, rather than every frame.
        InvokeRepeating("UHT", 0.2f, 1.0f);
        if (PlayerPrefs.HasKey("OverAllTimer" + SaveSlot.Slot))
        {
            OverAllGameTime = PlayerPrefs.GetFloat("OverAllTimer" + SaveSlot.Slot);
        }
        else
        {
            OverAllGameTime = 0;
        }

        PlayTime.StartInStageTime(true);
    }

    void Update()
    {
        UpdateGameTimer();
        // Unscaled delta keeps these counters moving while timeScale is 0 during hit lag.
        SlowCount += Time.unscaledDeltaTime;
        HitLagCount += Time.unscaledDeltaTime;

        // The bool flags keep the restore to one time per HitLag or SlowDown call.
        if (HitLagCount > HitLagDuration  && HTbool == false)
        {
            Time.timeScale = TargetTime;
            HTbool = true;
        }

        if (SlowCount > SlowDownDuration && SDbool == false)
        {
            Time.timeScale = TargetTime;
            SDbool = true;
        }
       
        // Any scale above 0.97 is snapped to TargetTime every frame.
        if (Time.timeScale > 0.97f)
        {
            Time.timeScale = TargetTime;
        }
    }

    public static void HitLag(float Duration)
    {
        Time.timeScale = 0;
        // The pause runs 17% longer than requested: a Duration of 0.1 freezes for about 0.117 s of
        // real time.
        HitLagDuration = Duration * 1.17f;
        HitLagCount = 0;
        HTbool = false;
    }

    public static void SlowDown(float Duration, float SlowAmmount)
    {
        Time.timeScale = SlowAmmount;
        SlowDownDuration = Duration;
        SlowCount = 0;
        SDbool = false;
    }

    public static void UpdateGameTimer()
    {
        if (Time.timeScale != 0)
        {
            // Paused time is excluded; slowed or normal time counts at real-time rate.
            OverAllGameTime += Time.unscaledDeltaTime;
        }
    }

    public static void  SaveOverAllTime()
    {
        PlayerPrefs.SetFloat("OverAllTimer" + SaveSlot.Slot, OverAllGameTime);
    }

    public static void ResetTimer()
    {
        OverAllGameTime = 0.0f;
        PlayerPrefs.SetFloat("OverAllTimer" + SaveSlot.Slot, 0);
    }

    /// <summary>
    /// Saves the total whenever this object is destroyed, including on scene change.
    /// </summary>
    void OnDestroy()
    {
        PlayTime.StartInStageTime(false);
        SaveOverAllTime();
    }

}
