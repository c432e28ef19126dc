/*
 * Makes a prop react when a hit box or the player touches it, through either a trigger or a solid
 * collision. Each contact plays the particle and calls BounceObject. BounceObject's done flag lets
 * only the first contact launch the body, turn on its audio, attach a timed destructor and make
 * its colliders solid.
 */
using UnityEngine;

public class InteractableObject : MonoBehaviour
{

  public Rigidbody Rigid;

  public float Force;
  public float UpForce;

  public bool DestroyOnCollision;
  bool done;
  public ParticleSystem Particle;

  void Start()
  {
    // The body starts asleep, so it stays still until the first contact wakes it.
    Rigid.Sleep();
  }

  public void OnTriggerEnter(Collider col)
  {

    if (col.tag == "HitBox")
    {


      // This vector points from the prop toward the toucher and is not normalized, so the impulse
      // grows with the distance between their centers.
      Vector3 dir = col.transform.position - transform.position;

      BounceObject(dir, transform.up);
      Particle.Play();

    }

    else if (col.tag == "Player")
    {

      Vector3 dir = col.transform.position - transform.position;

      BounceObject(dir, transform.up);
      Particle.Play();

    }

  }

  public void OnCollisionEnter(Collision col)
  {

    if (col.gameObject.tag == "HitBox")
    {
      Vector3 dir = col.transform.position - transform.position;

      BounceObject(dir, transform.up);
      Particle.Play();
    }

    else if (col.gameObject.tag == "Player")
    {
      Vector3 dir = col.transform.position - transform.position;

      BounceObject(dir, transform.up);
      Particle.Play();
    }
  }


  void BounceObject(Vector3 dir, Vector3 up)
  {
    if (!done)
    {

      done = true;
      gameObject.GetComponent<AudioSource>().enabled = true;

      Rigid.isKinematic = false;

      Rigid.AddForce(dir * Force, ForceMode.Impulse);
      Rigid.AddForce(transform.up * UpForce, ForceMode.Impulse);
      // Random.Range with int arguments gives an integer from 5 to 499. It is applied as torque in
      // the default force mode.
      Rigid.AddTorque(transform.right * Random.Range(5, 500));

      gameObject.AddComponent<UnityStandardAssets.Utility.TimedObjectDestructor>();


      // Turning the triggers solid makes the launched object collide physically instead of passing
      // through other geometry.
      ChangeColSolid();
    }

  }


  void ColStp()
  {
    foreach (Collider col in GetComponentsInChildren<Collider>())
    {

      col.enabled = false;

    }
  }

  void ChangeColSolid()
  {

    foreach (Collider col in GetComponentsInChildren<Collider>())
    {

      col.isTrigger = false;

    }

  }
}
