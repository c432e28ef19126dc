/*
 * Spins the object by Rotation degrees per second; when CheckDistance is set, a check every 0.1 s
 * keeps it enabled only while the player is within Distance.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour
{	
	public Vector3 Rotation;

	public float Distance = 500;
	public bool CheckDistance;

	Transform Player;

	void Start()
	{
		Player = PlayerBhysics.GetPlayerTranform();

		// Invoked methods keep running while the component is disabled, which lets CheckDist turn
		// it back on.
		if (CheckDistance)
			InvokeRepeating ("CheckDist", 0, 0.1f);
	}

	void Update()
	{
		this.transform.Rotate(Rotation*Time.deltaTime);
	}

	void CheckDist () 
	{
		if (Vector3.Distance (Player.position, transform.position) < Distance)
			this.enabled = true;
		else
			this.enabled = false;
	}
}
