/*
 * Keeps Col on this ParticleSystem's live particles and hides it once the system stops playing;
 * Start finds the system, sizes the particle buffer and unparents Col.
 */
using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ParticleCollision : MonoBehaviour
{
	private void Start()
	{
		this.InitializeIfNeeded();
	}

	private void Update()
	{
		int alive = this.particle.GetParticles(this.buffer);
		// Each pass overwrites the position, so Col ends on the last live particle; with none
		// alive it is left untouched.
		for (int i = 0; i < alive; i++)
		{
			this.Col.SetActive(true);
			this.Col.transform.position = this.buffer[i].position;
		}
		if (!this.particle.isPlaying)
		{
			this.Col.SetActive(false);
		}
	}

	private void InitializeIfNeeded()
	{
		if (this.particle == null)
		{
			this.particle = base.GetComponent<ParticleSystem>();
		}
		if (this.buffer == null || this.buffer.Length < this.particle.main.maxParticles)
		{
			this.buffer = new ParticleSystem.Particle[this.particle.main.maxParticles];
		}
		this.Col.transform.parent = null;
	}

	private ParticleSystem particle;

	public GameObject Col;

	private ParticleSystem.Particle[] buffer;
}
