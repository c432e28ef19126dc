/*
 * Gives this object's Button the UI selection whenever the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectAtTheStart : MonoBehaviour {
	void OnEnable(){
	GetComponent<Button> ().Select ();
	}
}
