/*
 * Keeps this object turned on the horizontal plane to face the player, who is found once by tag at
 * Start. It sets its EnemyHealth HP to 0 when a HitBox trigger touches it and HitBoxInfo is found
 * on the collider or near it in the hierarchy.
 */
using UnityEngine;

#pragma warning disable 649 // Variable '...' is never assigned to, and will always have its default value null


public class GunBettleControl : MonoBehaviour {

    Transform Player;

    // Use this for initialization
    void Start () {
        // Reads .transform from the FindWithTag result, so an object tagged Player must exist when
        // Start runs.
        Player = GameObject.FindWithTag("Player").transform;
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 v = Player.position - transform.position;
        // Zeroing y limits the turn to yaw. With the player straight above or below, v is zero and
        // LookRotation gets a zero vector.
        v.y = 0;

        // Slerps deltaTime × 4 of the way each frame, about 0.067 at 60 frames per second, so the
        // turn eases in rather than snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(v), Time.deltaTime * 4);
	}

    /// <summary>
    /// Any qualifying hit kills outright; none of the HitBoxInfo values are read.
    /// </summary>
    void ApplyHit(HitBoxInfo h)
    {
        GetComponent<EnemyHealth>().HP = 0;
    }

    public void OnTriggerEnter(Collider col)
    {
        // The hit info is searched for on the collider, then on its parent, grandparent and
        // great-grandparent, then on its children. Every match on a child applies a hit.
        if (col.tag == "HitBox")
        {
            if (col.transform.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.GetComponent<HitBoxInfo>());
            }
            else
            if (col.transform.parent && col.transform.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.GetComponent<HitBoxInfo>());
            }
            else
            if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.GetComponent<HitBoxInfo>());
            }
            else
            if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.parent.GetComponent<HitBoxInfo>());
            }
            else
            if (col.transform.GetComponent<HitBoxInfo>() == false)
            {
                for (int i = 0; i < col.transform.childCount; i++)
                {
                    if (col.transform.GetChild(i).GetComponent<HitBoxInfo>())
                    {
                        ApplyHit(col.transform.GetChild(i).GetComponent<HitBoxInfo>());
                    }
                }
            }
            
            
        }
    }
}
