/*
 * Gives this object's Slider the UI selection whenever the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
	
public class SelectAtTheStartSlider : MonoBehaviour {
	void OnEnable(){
	GetComponent<Slider> ().Select ();
	}
}
