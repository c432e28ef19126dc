/*
 * On start, sets the GameBeat flag for the current save slot to true.
 */
using UnityEngine;

public class BeatGame : MonoBehaviour
{
	void Start () {
		PlayerPrefsX.SetBool("GameBeat" + SaveSlot.Slot, true);
	}
}
