/*
 * Holds a private ParticleSystem field; Awake and Update do nothing.
 */
using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ParticleRot : MonoBehaviour

{
	private void Awake()
	{
	}

	private void Update()
	{
	}

	private ParticleSystem parti;
}
