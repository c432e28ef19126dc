/*
 * Plays a timed laser effect that holds the camera shake at Shake every frame. Once Lenght seconds
 * pass, it fires the Animator's End trigger, turns looping off and stops every collected particle
 * system, then destroys the object a second later. End moves from 0 to 1 to 2 so the end sequence
 * runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class LazerEffectControl : MonoBehaviour
{

  public float Shake;
  public List<ParticleSystem> Particles;


  float Count;
  public float Lenght;

  int End = 0;


  void Start()
  {

    // Children without a ParticleSystem add null entries, which EndSequence skips.
    for (int i = 0; i < transform.childCount; i++)
    {
      Particles.Add(transform.GetChild(i).GetComponent<ParticleSystem>());
    }


  }

  void Update()
  {

    HedgeCamera.Shakeforce = Shake;

    Count += Time.deltaTime;

    if (Count > Lenght)
    {

      if (End == 0)
        End = 1;

    }

    if (Count > Lenght + 1f)
    {

      Destroy(gameObject);

    }

    if (End == 1)
    {

      EndSequence();
      End = 2;

    }


  }

  void EndSequence()
  {



    if (GetComponent<Animator>())
    {

      GetComponent<Animator>().SetTrigger("End");

    }

    for (int i = 0; i < Particles.Count; i++)
    {

      if (Particles[i] != null)
      {

        Particles[i].loop = false;
        Particles[i].Stop();

      }

    }

  }

}
