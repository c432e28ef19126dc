/*
 * Keeps the title music alive across scene loads and sweeps two mixer parameters, FREQ and FREQ2,
 * toward limits chosen by the static State. Other code ends it through the static flags: EndFast
 * destroys it immediately, and End lowers the volume for a few frames before destroying it.
 */
using UnityEngine;
using UnityEngine.Audio;

public class TitleScreenMusic : MonoBehaviour
{
    AudioSource Source;
    public AudioMixer TitleGroup;
    public static bool End = false, EndFast;
    public static int State;
    float freq = 0.05f, freq2 = 2.0f;
    float count;
    public float BassIncreace = 2, BassSpeed = 1.5f;
    // Use this for initialization
    void Start()
    {
        End = false;
        // Surviving scene loads is why ending goes through the static End and EndFast flags.
        DontDestroyOnLoad(this.gameObject);
        Source = GetComponent<AudioSource>();
        freq2 = BassIncreace;
    }

    // Update is called once per frame
    void Update()
    {
        // State 0 lowers FREQ and raises FREQ2 over time; State 1 does the reverse; any other
        // value holds both.
        if(State == 0)
        {
            freq -= Time.deltaTime * 0.3f;
            freq2 += Time.deltaTime * BassSpeed;
        }
        else if (State == 1)
        {
            freq += Time.deltaTime * 0.3f;
            freq2 -= Time.deltaTime * BassSpeed;
        }

        // The clamp lifts the initial 0.05 to 0.12 on the first frame; FREQ2 ranges from 0 to
        // BassIncreace.
        freq = Mathf.Clamp(freq, 0.12f, 1);
        freq2 = Mathf.Clamp(freq2, 0, BassIncreace);
        TitleGroup.SetFloat("FREQ", freq);
        TitleGroup.SetFloat("FREQ2", freq2);

        if (EndFast)
        {
            EndFast = false;
            Destroy(this.gameObject);
        }
        if (End)
        {
            Source.volume -= Time.deltaTime * 0.1f;
            // count rises once per frame, so the object is destroyed on the third frame after End
            // is set, having lowered the volume three times.
            count++;
            if(count > 2)
            {
                freq = 0.05f;
                End = false;
                Destroy(this.gameObject);
            }
        }
    }
}
