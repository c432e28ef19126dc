/*
 * Plays particle effects by index, together with any AudioSource on the same object, and
 * standalone sounds by index; indices must be in range.
 */
using UnityEngine;

public class EnemyEffects : MonoBehaviour {

	public ParticleSystem[] ParticleEffects;
	public AudioSource[] SFX; 

		
	public void PlayParticleAndSound(int i)
	{
		if (ParticleEffects [i].transform.GetComponent<AudioSource> ()) {
			ParticleEffects [i].transform.GetComponent<AudioSource> ().Play ();
		}
		ParticleEffects [i].Play ();
	}

	public void PlaySFX(int soundIndex)
	{
		SFX [soundIndex].Play ();
	}
}
