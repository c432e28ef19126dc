/*
 * Sets an animator's Close flag from the player's distance and disables its own Update when the
 * player is far. Both checks compare squared distances, so the defaults mean about 12.2 units for
 * Close and 20 for activation.
 */
using UnityEngine;

public class Blocker : MonoBehaviour
{
	Transform Player;
	public float Distance = 150;
	public float ActivateDistance = 400f;
	public float DistanceMultiplier = 1f;
	public float CheckTime = 0.2f;
	public float RandomTime = 0.1f;
	Animator Anim;
	void Start()
	{
		Anim = GetComponent<Animator>();
		Player = PlayerBhysics.GetPlayerTranform();
		// Invoke calls keep running while the component is disabled, so FakeUpdate can turn Update
		// back on. The random offset varies the repeat rate between instances.
		InvokeRepeating("FakeUpdate", 0.1f, CheckTime + Random.Range(0, RandomTime));
	}

	void Update()
	{

		float Distance01 = Vector3.SqrMagnitude(Player.position - transform.position);
		if (Distance01 < Distance * DistanceMultiplier)
		{
			Anim.SetBool("Close", true);
		}
			else
		{
			Anim.SetBool("Close", false);
		}

	}


	private void FakeUpdate()
	{
		float Distance01 = Vector3.SqrMagnitude(Player.position - transform.position);
		if (Distance01 < ActivateDistance)
		{
			enabled = true;
		}
			else
		{
			enabled = false;
		}
	}

}
