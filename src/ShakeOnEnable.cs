/*
 * At start, writes this shake value into the static HedgeCamera.Shakeforce.
 */
using Rewired;
using UnityEngine;

public class ShakeOnEnable : MonoBehaviour {

	public float shake;

	void Start () {
		HedgeCamera.Shakeforce = shake;
	}
}
