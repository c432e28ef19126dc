/*
 * At Start, sets the belt material's scroll speed to Speed times the multiplier, e.g. 1 × -2 = -2.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour {

	public MeshRenderer Belt;
	public float Speed = 1;
	public float MaterialOffsetMultiplier = -2;
	// Use this for initialization
	void Start () {
		Belt.materials [0].SetFloat ("_YMovespeed", Speed * MaterialOffsetMultiplier);
	}
}
