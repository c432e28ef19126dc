/*
 * Start disables the component and caches the TextMeshPro on this object; DoTheThing writes
 * CountDown.T into the text and forces a mesh rebuild so the value shows at once.
 */
using Rewired;
using UnityEngine;
using TMPro;

public class SetCountdownShip : MonoBehaviour {

	public TextMeshPro counter;

	void Start () {
		enabled = false;
		counter = GetComponent<TextMeshPro> ();
	}

	public void DoTheThing () {
		counter.text = CountDown.T.ToString ();
		counter.ForceMeshUpdate ();
	}
}
