using UnityEngine;
using UnityEngine.Audio;

/* ADD THIS TO OVERWORLD OPTIONS
 * 
 * Description:
 * This script sets the music and sfx mixer volumes from the saved options.
 */

public class SetVolume : MonoBehaviour {

    public AudioMixer Music; // Access to the Master Music Audio Mixer.
    public AudioMixer Sfx; // Access to the Master SFX Audio Mixer.
    
    void Start() {
        Set();
    }

	// This sets the value of Music and SFX according to the saved volumes.
	public void Set() {
        // Levels at or below -45 dB are sent as -100 so the mixer goes silent; a slot with no
        // saved value reads 0 and plays at 0 dB.
        if (PlayerPrefs.GetFloat("MUSIC_VOL" + SaveSlot.Slot) > -45)
            Music.SetFloat("Volume", PlayerPrefs.GetFloat("MUSIC_VOL" + SaveSlot.Slot));
        else
            Music.SetFloat("Volume", -100);
        if (PlayerPrefs.GetFloat("SFX_VOL" + SaveSlot.Slot) > -45)
            Sfx.SetFloat("Volume", PlayerPrefs.GetFloat("SFX_VOL" + SaveSlot.Slot));
        else
            Sfx.SetFloat("Volume", -100);
    }
}
