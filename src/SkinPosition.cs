/*
 * Each frame, passes the player's up direction to the SetPosition on this object as its dynamic
 * offset.
 */
using Rewired;
using UnityEngine;

public class SkinPosition : MonoBehaviour {

	SetPosition setPosScript;
	public PlayerBhysics Player;

	void Awake () {
		setPosScript = GetComponent<SetPosition> ();
	}

	void Update () {
		setPosScript.UseDynamicOffset(Player.transform.up);
	}
}
