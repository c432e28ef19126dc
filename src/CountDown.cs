/*
 * Runs a timed sequence that starts when a Player-tagged collider stays in this trigger: Start
 * disables the component, and Initiate raises Barrier, disables ColliderToDisableOnHit and
 * re-enables the component. Update pulses the lights under LightsParent and counts the shared
 * static T down once per second, calling each child SetCountdownShip on every tick. When T reaches
 * zero it enables DeathCollider once. LevelProgressControl's checkpoint flag restores the idle
 * state, and LevelOver holds T at 1.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
    public static int T;
    public int CountdownDuration = 60;
    private float t2;
    [Header("Lights")]
    Light[] lights;
    public Transform LightsParent;
    public float Intensity;
    public float Speed;
    float t;

    [Header("Audio")]
    public AudioSource WarningSound;

    [Header("Progression")]
    public Collider ColliderToDisableOnHit;
    public GameObject Barrier;
    SetCountdownShip[] CountDownScripts;
    public Transform CountDownParentObject;

    public Collider DeathCollider;
    bool dead;

    // Use this for initialization
    void Start()
    {
        T = CountdownDuration;
        DeathCollider.enabled=false;
        lights = LightsParent.GetComponentsInChildren<Light>();
        CountDownScripts = CountDownParentObject.GetComponentsInChildren<SetCountdownShip>();
        enabled = false;
    }

    bool over;

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime * Speed;
        // With Speed 2 the |sin| pulse reaches zero about every 1.57 s, and the warning sound
        // replays there if it is silent.
        float lightIntensity = Mathf.Abs(Mathf.Sin(t)) * Intensity;

        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].intensity = lightIntensity;
        }

        if(lightIntensity<0.05f && !WarningSound.isPlaying)
        {
            WarningSound.Play();
        }

        if (T <= 0)
        {
            if(!dead)
            {
                DeathCollider.enabled=true;
                dead=true;
            }
        }
        else
        {
            t2 += Time.deltaTime;
            // Resetting t2 to 0 drops the leftover fraction, so ticks run slightly slower than one
            // per second.
            if (t2 > 1)
            {
                T--;
                t2 = 0;
                UpdateObjects();
            }
        }

        if (LevelProgressControl.HasResetToCheckPoint)
        {
            ResetScript();
            LevelProgressControl.HasResetToCheckPoint = false;
        }

        if (LevelProgressControl.LevelOver)
        {
            T = 1;
            t2 = 0;
        }
    }

    /// <summary>
    /// Trigger messages still arrive while the component is disabled; each stay restarts T at full
    /// duration.
    /// </summary>
    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            Initiate();
        }
    }

    private void UpdateObjects()
    {
        for (int i = 0; i < CountDownScripts.Length; i++)
        {
            CountDownScripts[i].DoTheThing();
        }
    }

    private void Initiate()
    {
        DeathCollider.enabled=false;
        ColliderToDisableOnHit.enabled = false;
        Barrier.SetActive(true);
        T = CountdownDuration;
        t = 0;
        t2 = 0;
        WarningSound.Play();
        enabled = true;
        dead=false;
    }

    private void ResetScript()
    {
        DeathCollider.enabled=false;
        dead=false;
        ColliderToDisableOnHit.enabled = true;
        T = CountdownDuration;
        t = 0;
        enabled = false;
    }
}
