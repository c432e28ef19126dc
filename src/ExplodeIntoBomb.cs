/*
 * Counts physics steps and, on the first step past ExplodeTime, spawns Explosion at its own
 * position and rotation and destroys itself.
 */
using UnityEngine;

public class ExplodeIntoBomb : MonoBehaviour {

    public GameObject Explosion;

    int Count;
    public int ExplodeTime;

    void FixedUpdate()
    {
        Count++;

        if(Count> ExplodeTime)
        {
            GameObject o = Instantiate(Explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }


}
