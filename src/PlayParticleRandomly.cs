using UnityEngine;

public class PlayParticleRandomly : MonoBehaviour
{
    public ParticleSystem[] Parti;
    public Vector2 Rand;
    float t;
    void Start()
    {
        // The period is drawn once between Rand.x and Rand.y. All systems then play together at
        // that fixed interval, starting immediately.
        t = Random.Range(Rand.x, Rand.y);
        InvokeRepeating("PlayParticles", 0, t);
    }

    void PlayParticles()
    {
        for (int i = 0; i < Parti.Length; i++)
        {
            Parti[i].Play();
        }
    }
}
