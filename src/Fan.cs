/*
 * Pushes a player's Rigidbody along the fan's up axis each physics step while it touches or
 * overlaps the fan, harder when its vertical speed is low.
 */
using UnityEngine;

public class Fan : MonoBehaviour {

    public float MinYSpeed = 10;
    public float FallingForce = 200;
    public float MaxYSpeed = 50;
    public float Force = 100;

    public ParticleSystem PlayerPosParti;

    public void GoUp(Rigidbody player)
    {
        float yVelocity = player.velocity.y;

        if(PlayerPosParti!=null)
        {
            PlayerPosParti.transform.position = player.position;
            PlayerPosParti.Emit(2);
        }

        // VelocityChange adds the value straight to velocity. With the defaults, a y speed of 5
        // gets 200, 30 gets 100, and 50 or more gets nothing, which caps the lift.
        if(yVelocity<MinYSpeed)
        {
            player.AddForce(transform.up * FallingForce, ForceMode.VelocityChange);
        }
        else if(yVelocity<MaxYSpeed)
        {
            player.AddForce(transform.up * Force, ForceMode.VelocityChange);
        }
    }

    private void OnCollisionStay(Collision col)
    {
        if(col.transform.tag == "Player")
        {
            GoUp(col.transform.GetComponentInParent<Rigidbody>());
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.transform.tag == "Player")
        {
            GoUp(col.transform.GetComponentInParent<Rigidbody>());
        }
    }

}
