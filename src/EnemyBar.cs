/*
 * Drives a two-layer health bar for the single enemy held in the static E_Script. Update eases the
 * front slider toward the HP fraction and hides the bar once that enemy is destroyed or unset.
 * Start must run before EnemyHealthSet so EnemySliderParent is set.
 */
using UnityEngine;
using UnityEngine.UI; 

public class EnemyBar : MonoBehaviour {

	Animator Anim; 
	Slider FirstSlider; 
	public Slider SecondSlider; 
	public float LerpingSpeed;
	public float SecondLerpingSpeed; 
	public float ThirdLerpingSpeed; 
	float colorLerp;
	float E_colorLerp;
	float E_barPos; 
	float E_barPos2; 
	float E_barPos3;
	public static EnemyHealth E_Script;
	public static GameObject EnemySliderParent; 


	void Start () {
		FirstSlider = GetComponent<Slider> (); 
		Anim = GetComponent<Animator> ();  

		EnemySliderParent = transform.parent.gameObject;  
	}


	void Update () {

		if (E_Script) {
			Anim.SetFloat ("Ammount", E_Script.HP / E_Script.MaxHealth);
			E_barPos = Mathf.Lerp (E_barPos,  E_Script.HP / E_Script.MaxHealth, Time.deltaTime * LerpingSpeed);
			// After a hit the second bar is above the first and drains at SecondLerpingSpeed; when
			// healing puts it behind, it catches up at the fixed rate 20.
			if (E_barPos2 > E_barPos) {
				E_barPos2 = Mathf.Lerp (E_barPos2, E_Script.HP / E_Script.MaxHealth, Time.deltaTime * SecondLerpingSpeed);
			} else {
				E_barPos2 = Mathf.Lerp (E_barPos2, E_Script.HP / E_Script.MaxHealth, Time.deltaTime * 20);
			}
			FirstSlider.value = E_barPos; 
			SecondSlider.value = E_barPos2; 
			colorLerp = E_Script.MaxHealth;
		} else {
			EnemySliderParent.SetActive (false); 
		}
	} 

	public static void EnemyHealthSet(EnemyHealth Script) {
		E_Script = Script; 
		EnemySliderParent.SetActive (true); 
	}
}
