/*
 * Once a second, starting after 0.1 s, emits one flame particle while the object tagged Player is
 * within Distance.
 */
using UnityEngine;

public class FlameControl : MonoBehaviour {

	// Use this for initialization
	Transform Player;
	public float Distance;

	public ParticleSystem Particle;

	void Start () {

		Player = GameObject.FindWithTag ("Player").transform;

		InvokeRepeating ("Flame", 0.1f, 1);
	}
	
	void Flame(){
		if (Vector3.Distance (Player.position, transform.position) < Distance) {
			Particle.Emit (1);
		}
	}
}
