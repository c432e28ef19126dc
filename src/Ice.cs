/*
 * Simulates sliding on ice while a Player-tagged body touches this collider. Entering seeds a
 * drift vector from the player's velocity direction. Each stay call nudges the player's transform
 * by that drift and lets it decay, and leaving clears it.
 */
using UnityEngine;

public class Ice : MonoBehaviour
{
  public PlayerBhysics Player;
  public PlayerBinput Inp;
  private Vector3 Vel;

  public float IceSliperiness = 0.4f;
  public float IcePushForce = 0.1f;
  public float IceDampening = 0.01f;

  private void IcePhysics()
  {
    if (Player.MoveInput.sqrMagnitude > 0.1f)
    {

      Vel = Vector3.Lerp(Vel, Player.rigid.velocity.normalized * IceSliperiness, IcePushForce);

      // The player moves by the gap between the stored drift and the current heading, scaled by
      // the input's squared magnitude. For example, an input magnitude of 0.5 gives a 0.25 scale.
      Player.transform.Translate((Vel - Player.rigid.velocity.normalized * IceSliperiness) * Player.MoveInput.sqrMagnitude, Space.World);

    }

    else
    {
      // With input below the 0.1 squared threshold, about 0.32 in magnitude, the player keeps
      // drifting along the stored vector.
      Player.transform.Translate(Vel, Space.World);
    }

    // At the default dampening, the drift loses 1% of its size on each stay call, so the slide
    // fades out gradually.
    Vel = Vector3.Lerp(Vel, Vector3.zero, IceDampening);

  }


  void ResetIce()
  {

    Vel = Vector3.zero;

  }

  public void OnCollisionEnter(Collision col)
  {
    if (col.gameObject.tag == "Player")
    {
      Vel = Player.rigid.velocity.normalized * IceSliperiness;
    }

  }

  public void OnCollisionStay(Collision col)
  {
    if (col.gameObject.tag == "Player")
    {
      IcePhysics();
    }

  }

  public void OnCollisionExit(Collision col)
  {
    if (col.gameObject.tag == "Player")
    {
      ResetIce();
    }

  }

}
