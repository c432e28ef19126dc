using UnityEngine;

/// <summary>
/// The player's action particles.
/// </summary>
public class SonicEffectsControl : MonoBehaviour
{
	public ParticleSystem GroundDustObjct;
}
