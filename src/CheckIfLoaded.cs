using UnityEngine;

public class CheckIfLoaded : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Fires on the first frame of the scene, which signals the loading screen that the stage
		// is ready.
		LoadingScreenControl.StageLoaded = true;
	}
}
