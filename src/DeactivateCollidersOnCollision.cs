/*
 * On a solid collision (when CheckSolid) or a trigger entry (when CheckTrigger) with an object
 * tagged CollisionTag, sets every collider in Cols to enabled or disabled to match Activate.
 */
using UnityEngine;

public class DeactivateCollidersOnCollision : MonoBehaviour
{
    public bool Activate;
    public Collider[] Cols;
    public bool CheckTrigger;
    [Header("Collision")]
    public string CollisionTag="Default";
    public bool CheckSolid=true;

    /// <summary>
    /// Sets each collider's enabled flag to activate, so true turns them on and false turns them
    /// off.
    /// </summary>
    public void DeactivateColliders(bool activate, Collider[] colliders)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = activate;
        }
    }

    private void OnCollisionEnter(Collision col) {
        
        if(CheckSolid)
        {
            if(col.gameObject.tag == CollisionTag)
            {
                DeactivateColliders(Activate,Cols);
            }
        }
    }

    private void OnTriggerEnter(Collider col) {
        if (CheckTrigger)
        {
            if (col.gameObject.tag == CollisionTag)
            {
                DeactivateColliders(Activate, Cols);
            }
        }
    }
}
