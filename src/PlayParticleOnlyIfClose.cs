/*
 * Turns this particle system's emission on while the player is close and off otherwise. The check
 * runs on a repeating timer instead of every frame.
 */
using UnityEngine;

public class PlayParticleOnlyIfClose : MonoBehaviour
{
    ParticleSystem particle;
    Transform Player;
    public float PlayerDistance = 150;
    public float RepeatRate = 0.4f;
    public float RandomRate;
    // Start is called before the first frame update
    void Start()
    {
        Player = PlayerBhysics.GetPlayerTranform();
        particle = GetComponent<ParticleSystem>();
        // The first check runs after 0.4 s. The repeat period is RepeatRate plus a random amount
        // between 0 and RandomRate, chosen once at Start.
        InvokeRepeating("FakeUpdate", 0.4f, RepeatRate + Random.Range(0,RandomRate));
    }

   private void FakeUpdate()
    {
        ParticleSystem.EmissionModule emission = particle.emission;
        // The squared distance is scaled by 0.002. With the default 150, emission is on while the
        // real distance is under about 273.9 (150 / 0.002 = 75000, and the square root of 75000 is
        // about 273.9).
        float Dist = Vector3.SqrMagnitude(Player.position - transform.position) * 0.002f;
        if (Dist < PlayerDistance)
        {
            emission.enabled = true;
        }
        else
        {
            emission.enabled = false;
        }
    }
}
