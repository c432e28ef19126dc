/*
 * Zeroes the profile's chromatic aberration intensity on the first Update, then disables itself so
 * it runs only once.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class ResetSpeedBlur : MonoBehaviour {
	public PostProcessingBehaviour Post;

	void Update () {
		var settings = Post.profile.chromaticAberration.settings;
		settings.intensity = 0f;
		Post.profile.chromaticAberration.settings =settings ;
		this.enabled =false;
	}
}
