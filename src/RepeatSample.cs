/*
 * Replays Source every Frequency seconds with a random pitch between Randomness.x and
 * Randomness.y, until StopScript disables the component.
 */
using System;
using UnityEngine;

public class RepeatSample : MonoBehaviour
{
	private void Update()
	{
		this.count += Time.deltaTime;
		if (this.count > this.Frequency && this.Repeat)
		{
			this.Source.pitch = UnityEngine.Random.Range(this.Randomness.x, this.Randomness.y);
			this.Source.Play();
			this.count = 0f;
		}
	}

	public void StopScript()
	{
		base.enabled = false;
	}

	public AudioSource Source;

	public Vector2 Randomness;

	public float Frequency;

	private bool Repeat = true;

	private float count;
}
