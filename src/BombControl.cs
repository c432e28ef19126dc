/*
 * Explodes on first contact: any collision or trigger with an object not tagged Trigger spawns the
 * Explosion prefab here and deactivates the bomb rather than destroying it.
 */
using UnityEngine;

public class BombControl : MonoBehaviour
{
	public GameObject Explosion;

	public void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag != "Trigger")
		{
			DestroyParticle();
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag != "Trigger")
		{
			DestroyParticle();
		}
	}
	public void DestroyParticle()
	{
		Instantiate(Explosion, transform.position, Quaternion.identity);
		gameObject.SetActive(false);
	}
}
