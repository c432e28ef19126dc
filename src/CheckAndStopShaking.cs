using UnityEngine;
using Rewired;

/// <summary>
/// Lowers motor 0 rumble on player 0 by ReduceOverTime per second; at 0.2 a full 1.0 rumble fades
/// in 5 seconds.
/// </summary>
public class CheckAndStopShaking : MonoBehaviour {

	private Player Pewinp;
	public float ReduceOverTime = 0.2f;


	// Use this for initialization
	void Start () {
		Pewinp = ReInput.players.GetPlayer (0);
	}
	
	// Update is called once per frame
	void Update () {

		Pewinp.SetVibration (0, Pewinp.GetVibration (0) - Time.deltaTime * ReduceOverTime);

	}
}
