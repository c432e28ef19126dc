/*
 * Polls every 0.3 seconds through InvokeRepeating instead of every frame, and emits two particles
 * while the player is within Distance.
 */
using UnityEngine;

public class InvokeParticle : MonoBehaviour
{

  public ParticleSystem Particle;

  public float RepeatAmmount = 0.5f;

  Transform Player;

  public float Distance;
    
  void Start()
  {

    InvokeRepeating("FakeUpdate", 0f, 0.3f);

    Player = PlayerBhysics.GetPlayerTranform();

  }

  void FakeUpdate()
  {

    if (Vector3.Distance(transform.position, Player.position) < Distance)
    {

      Particle.Emit(2);

    }

  }

}
