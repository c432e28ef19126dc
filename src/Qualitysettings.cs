/*
 * Turns bloom on at quality level 0 and off at level 1 when started; other levels leave it
 * unchanged.
 */
using UnityEngine;
using  UnityStandardAssets.CinematicEffects;
using UnityEngine.PostProcessing;

public class Qualitysettings : MonoBehaviour {
	public Bloom  bloom ;
	private void Start(){
		SetQuality ();
	}
	public void SetQuality(){
		int QualityLevel = QualitySettings.GetQualityLevel ();

		switch (QualityLevel) {
		case 0:
			bloom.enabled = true;
			break;
		case 1:
			bloom.enabled = false;
			break;
		}
	}
}
