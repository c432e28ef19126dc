using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PerlinVolumeChange : MonoBehaviour
{
	private void Start()
	{
		this.s = base.GetComponent<AudioSource>();
	}

	private void Update()
	{
		// The noise coordinate follows this frame's deltaTime and is clamped to ClampPitch before
		// sampling.
		float num = Time.deltaTime * this.PerlinScale + this.PerlinOffset;
		num = Mathf.Clamp(num, this.ClampPitch.x, this.ClampPitch.y);
		this.s.pitch = Mathf.PerlinNoise(num, 0f);
	}

	private AudioSource s;

	public float PerlinScale = 1f;

	public float PerlinOffset = 1f;

	public Vector2 ClampPitch;
}
