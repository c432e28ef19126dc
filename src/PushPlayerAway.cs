/*
 * Pushes the player horizontally away from this object's position on each physics step that a
 * collider tagged TagToPush stays touching this object or inside its trigger.
 */
using UnityEngine;

public class PushPlayerAway : MonoBehaviour
{
    public string TagToPush = "Player";
    public float Force = 10;
    Transform Player;
    void Start()
    {
        Player = PlayerBhysics.GetPlayerTranform();
    }

    void PushFromCenter()
    {
        Vector3 pos = Player.position;
        // The player's height is flattened to this object's so the push is horizontal. If the
        // player is directly above the centre, the normalized direction is zero and there is no
        // push.
        pos.y = transform.position.y;
        Vector3 Dir = pos - transform.position;
       
        Dir = Vector3.Normalize(Dir);

        // Moves the player transform, whichever tagged object was touching, by Force units per
        // call without scaling by time. The push per second therefore depends on how often the
        // stay callbacks run.
        Player.Translate(Dir * Force, Space.World);
    }

    public void OnCollisionStay(Collision col)
    {
        
        if(col.gameObject.tag == TagToPush)
        {
            PushFromCenter();
        }
    }
    public void OnTriggerStay(Collider col)
    {

        if (col.tag == TagToPush)
        {
            PushFromCenter();
        }
    }

}
