/*
 * Picks one period between Rand.x and Rand.y at Start, then plays every Parti entry immediately
 * and again at that fixed period.
 */
using UnityEngine;

public class PlayParticleRandomly : MonoBehaviour
{
    public ParticleSystem[] Parti;
    public Vector2 Rand;
    float period;
    void Start()
    {
        period = Random.Range(Rand.x, Rand.y);
        InvokeRepeating("PlayParticles", 0, period);
    }

    void PlayParticles()
    {
        for (int i = 0; i < Parti.Length; i++)
        {
            Parti[i].Play();
        }
    }
}
