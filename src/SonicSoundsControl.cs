using UnityEngine;

/// <summary>
/// The player's action sounds.
/// </summary>
public class SonicSoundsControl : MonoBehaviour
{
	public AudioSource Skidding;

	public void SkiddingSound()
	{
		Skidding.Play();
	}
}
