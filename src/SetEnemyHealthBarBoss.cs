/*
 * Every frame, points the shared EnemyBar.E_Script at this boss's health and keeps the bar's
 * parent object active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetEnemyHealthBarBoss : MonoBehaviour {

	public EnemyHealth HealthScript;
	public EnemyBar Bar;

	void Update () {
		EnemyBar.E_Script = HealthScript;
		Bar.transform.parent.gameObject.SetActive (true);
	}
}
