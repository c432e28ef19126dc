/*
 * Shows the slot's saved overall time as minutes, seconds and hundredths, then resets the running
 * timer.
 */
using Rewired;
using UnityEngine;

public class SetTimer : MonoBehaviour {

	public UnityEngine.UI.Text timer;

	void Start () {
		float displayTime = PlayerPrefs.GetFloat ("OverAllTimer" + SaveSlot.Slot);
		float minutes = Mathf.Floor (displayTime / 60);
		float seconds = Mathf.Floor (displayTime % 60);
		// Example: 90.5 s is shown as 01 : 30 : 50.
		float fraction = Mathf.Floor ((displayTime*100) % 100);

		timer.text = "GAME TIME: " + string.Format ("{0:00} : {1:00} : {2:00}", minutes, seconds, fraction);

		TimeControl.ResetTimer ();
	}
}
