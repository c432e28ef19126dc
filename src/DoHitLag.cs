/*
 * On Start, calls TimeControl.HitLag with HitLagAmm, either every time or only when
 * EnemyHealth.CheckDistanceToPlayer returns true for this position and DistanceToCheck.
 */
using UnityEngine;

public class DoHitLag : MonoBehaviour {
    public float HitLagAmm = 0.07f;
    public bool IgnoreDistanceCheck = true;
    public float DistanceToCheck = 200;

	// Use this for initialization
	void Start () {
        if (IgnoreDistanceCheck)
        {
            TimeControl.HitLag(HitLagAmm);
        }
        else if (EnemyHealth.CheckDistanceToPlayer(transform.position, DistanceToCheck))
        {
            TimeControl.HitLag(HitLagAmm);
        }
	}
	

}
