/*
 * Counts time from creation; after Duration it grants the shield once and plays the sound, and two
 * seconds later it destroys the object.
 */
using UnityEngine;

public class ShieldGiverControl : MonoBehaviour {

	float counter;

	bool hasadded;

	public float Duration = 1;

	void Update () {
		counter += Time.deltaTime;
		if (counter > Duration && !hasadded) {
			hasadded = true;
			Monitors_Interactions.HasShield = true;
			GetComponent<AudioSource> ().Play ();
		}
		if (counter > Duration+2) {
		    Destroy (this.gameObject);
		}
	}
}
