/*
 * Trigger that reacts to a collider tagged Player. It sets ObjectsToActivate active or inactive
 * according to Activate, tells the Tutorial to switch to or set Sign, and then destroys itself, so
 * it fires only once.
 */
using UnityEngine;

public class SetTutorialSign : MonoBehaviour {

	public GameObject Sign;
	public bool Activate = true;
	public bool Switch = true;

	public GameObject[] ObjectsToActivate;

	public Tutorial Tut;

	public bool Deactivate;

	public bool DestroyObj;

	public void Objects()
	{
		for (int i = 0; i < ObjectsToActivate.Length; i++) {
			ObjectsToActivate [i].SetActive (this.Activate);
		}
	}

	public void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Player") {
			// With Deactivate set, all signs are hidden and the object toggling is skipped.
			if (!Deactivate) {
				if (Switch) {
					if (ObjectsToActivate.Length > 0)
						this.Objects ();
					Tut.SwitchTutorialSign (Sign);
				} else {
					if (ObjectsToActivate.Length > 0)
						this.Objects ();
					Tut.SetTutorialSign (Sign);
				}
			} else {
				Tut.DeactivateAllSigns ();
			}
			Destroy (this.gameObject);
		}
	}
}
