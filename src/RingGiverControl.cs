/*
 * Once Duration seconds have passed, grants Bits and score a single time, saves the slot's Bits,
 * adds a multiplier and health, plays a sound, and destroys itself two seconds later.
 */
using System;
using UnityEngine;

public class RingGiverControl : MonoBehaviour
{
	private void Update()
	{
		this.counter += Time.deltaTime;
		// hasadded makes the reward fire on one frame only, even though counter keeps growing.
		if (this.counter > this.Duration && !this.hasadded)
		{
			this.hasadded = true;
			ScoreManager.AddStageScore(this.Score, "Bits Bubble! +" + this.Bits + " Bits!");
			Objects_Interaction.BitAmmountLocal += this.Bits;
			ScoreManager.Bits += this.Bits;
			PlayerPrefs.SetInt("Bits" + SaveSlot.Slot, ScoreManager.Bits);
			ScoreManager.AddMultiplier(this.Multiplier);
			PlayerHealthAndStats.PlayerHP += Objects_Interaction.smallbitgainStatic;
			base.GetComponent<AudioSource>().Play();
		}
		if (this.counter > this.Duration + 2f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public int Bits = 40;

	public float Duration = 1f;

	public float Score = 200f;

	public float Multiplier = 0.25f;

	private float counter;

	private bool hasadded;
}
