using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PerlinVolumeChange : MonoBehaviour
{
	private void Start()
	{
		this.source = base.GetComponent<AudioSource>();
	}

	private void Update()
	{
		// The noise coordinate moves with the running time, and the sampled pitch is clamped to
		// ClampPitch.
		float noiseX = Time.time * this.PerlinScale + this.PerlinOffset;
		this.source.pitch = Mathf.Clamp(Mathf.PerlinNoise(noiseX, 0f), this.ClampPitch.x, this.ClampPitch.y);
	}

	private AudioSource source;

	public float PerlinScale = 1f;

	public float PerlinOffset = 1f;

	public Vector2 ClampPitch;
}
