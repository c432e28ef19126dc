/*
 * Each frame, fades the static EffectColor toward black at Speed and writes it as the emission of
 * every listed mesh, so setting EffectColor produces a fading flash.
 */
using Rewired;
using UnityEngine;

public class SkinEffects : MonoBehaviour {

	public SkinnedMeshRenderer[] Meshes;

	public static Color EffectColor;

	public static float Speed;

	void Start()
	{
		EffectColor = Color.black;
	}

	void Update ()
	{
		Color c = EffectColor;
		c = Color.Lerp (c, Color.black, Time.deltaTime * Speed);
		EffectColor = c;
		for (int i = 0; i < Meshes.Length; i++) {
			Meshes[i].material.SetColor ("_EmissionColor", EffectColor);
		}
	}
}
