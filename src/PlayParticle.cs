/*
 * Plays particle systems by index from Particles. Optional flags also play the AudioSource or
 * enable the Collider at the same index, or enable a collider found under the particle. Other
 * entry points play a particle along with the AudioSource or Collider on its own object, set the
 * camera shake force, or play every ParticlesBulk entry.
 */
using UnityEngine;

public class PlayParticle : MonoBehaviour
{
    public ParticleSystem[] Particles;
    public AudioSource[] Source;
    public Collider[] Colliders;
    public bool PlaySourcesAlongParticles = false;
    public bool EnableColliderAlongParticles = false;
    public bool EnableColliderInChildrenAlongParticles = false;

    public ParticleSystem[] ParticlesBulk;

    /// <summary>
    /// When their flags are on, Source and Colliders must have an entry at every index passed here,
    /// because the same index reads all three arrays.
    /// </summary>
    public void PlayParticleSystem(int index)
    {
        Particles[index].Play();
        if (PlaySourcesAlongParticles)
        {
            Source[index].Play();
        }
        if (EnableColliderAlongParticles)
        {
            Colliders[index].enabled = true;
        }
        if (EnableColliderInChildrenAlongParticles)
        {
            // The lookup also checks the particle's own object, and only the first collider it
            // finds is enabled.
            if (Particles[index].GetComponentInChildren<Collider>())
            {
                Particles[index].GetComponentInChildren<Collider>().enabled = true;
            }
        }
    }

    public void PlayParticleSystemAndSound(int index)
    {
        Particles[index].Play();
        // The particle's own object must carry an AudioSource for this call to succeed.
        Particles[index].GetComponent<AudioSource>().Play();
    }

    public void PlayParticleSystemAndCollider(int index)
    {
        Particles[index].Play();
        Particles[index].GetComponent<Collider>().enabled = true;
    }


    public void ShakeParticleScriptCall(float shake)
    {
        // Writes the static shake force read through HedgeCamera.
        HedgeCamera.Shakeforce = shake;
    }

    public void PlayParticlesInBulk()
    {
        for (int i = 0; i < ParticlesBulk.Length; i++)
        {
            ParticlesBulk[i].Play();
        }
    }
}
