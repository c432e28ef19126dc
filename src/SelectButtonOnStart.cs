/*
 * Each time the object is enabled, selects the button and sets its Animator "Highlighted" bool so
 * it shows as highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectButtonOnStart : MonoBehaviour {

	public Button ButtonToSelect;

	public void OnEnable()
	{
		ButtonToSelect.Select ();
		ButtonToSelect.GetComponent<Animator> ().SetBool ("Highlighted", true);
	}
}
