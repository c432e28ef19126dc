/*
 * Caches the attached ParticleSystem and its renderer's material on Awake; Update does nothing.
 */
using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ParryParticleControl : MonoBehaviour
{
	private ParticleSystem Parti;

	private Material Mat;

	private void Awake()
	{
		this.Parti = base.GetComponent<ParticleSystem>();
		// Renderer.material returns a per-renderer material instance.
		this.Mat = this.Parti.GetComponent<Renderer>().material;
	}

	private void Update()
	{
	}
}
