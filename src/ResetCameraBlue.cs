/*
 * On start, zeroes chromatic aberration intensity on each listed profile, copying the settings
 * struct, editing it and writing it back.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class ResetCameraBlue : MonoBehaviour
{
	private void Start()
	{
		for (int i = 0; i < this.Profiles.Length; i++)
		{
			ChromaticAberrationModel.Settings settings = this.Profiles[i].chromaticAberration.settings;
			settings.intensity = 0f;
			this.Profiles[i].chromaticAberration.settings = settings;
		}
	}

	public PostProcessingProfile[] Profiles;
}
