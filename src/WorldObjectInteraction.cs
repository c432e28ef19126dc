/*
 * Plays every listed particle system and audio source together whenever an object tagged Player
 * collides with this object or enters its trigger.
 */
using UnityEngine;

public class WorldObjectInteraction : MonoBehaviour
{
    public ParticleSystem[] Particles;
    public AudioSource[] Sources;

    void Do()
    {
        for(int i=0;i<Particles.Length;i++)
        {
            Particles[i].Play();
        }
        for (int i = 0; i < Sources.Length; i++)
        {
            Sources[i].Play();
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if(col.transform.tag == "Player")
        {
            Do();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            Do();
        }
    }
}
