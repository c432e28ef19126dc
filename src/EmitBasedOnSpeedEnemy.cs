using UnityEngine;

public class EmitBasedOnSpeedEnemy : MonoBehaviour {
    public EnemyBhysics Enemy;
    ParticleSystem Particle;
    public float Speed;
	// Use this for initialization
	void Start () {
        Particle = GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // Emits one particle per physics step only while grounded and above Speed.
        if (Enemy.Grounded && Enemy.SpeedMagnitude > Speed)
        {
            Particle.Emit(1);
        }
    }
}
