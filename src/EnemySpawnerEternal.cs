using UnityEngine;

/// <summary>
/// Keeps one enemy alive at its spot: spawns it on Start and, each time it dies, spawns a new one RespawnTime seconds
/// later.
/// </summary>
public class EnemySpawnerEternal : MonoBehaviour {

	public GameObject Enemy;
	public GameObject SpawnEffect;
	public float RespawnTime = 3;
	EnemyHealth Spawned;

	void Start () {
		Spawn ();
	}

	/// <summary>
	/// Called by the spawned enemy's EnemyHealth when it dies, each frame of a multiple-explosion death; the first call lets
	/// go of it, so only one respawn is queued.
	/// </summary>
	public void ResartSpawner () {
		if (Spawned != null) {
			Spawned.SpawnReference = null;
			Spawned = null;
		}
		Invoke ("Spawn", RespawnTime);
	}

	void Spawn () {
		if (SpawnEffect) {
			Instantiate (SpawnEffect, transform.position, transform.rotation);
		}
		GameObject g = Instantiate (Enemy, transform.position, transform.rotation);
		Spawned = g.GetComponent<EnemyHealth> ();
		Spawned.SpawnReference = this;
	}
}
