/*
 * Spawns ExplosionObject at each child of PositionObjects in turn, TimeInterval physics steps
 * apart, once StartExplosionSequence turns it on. With three children and an interval of 10,
 * explosions appear on steps 10, 20 and 30.
 */
using UnityEngine;

public class ExplosionSequenceFreom : MonoBehaviour {

    public GameObject ExplosionObject;
    public Transform PositionObjects;

    Vector3[] pos;
    public int TimeInterval =  10;

    int created = 0;
    int stepsSinceLast = 0;

    public bool UserEulerRotation;
    public Vector3 EulerRotation;
    
	// Use this for initialization
	void Start () {
        // Staying off keeps FixedUpdate from reading pos before StartExplosionSequence fills it; a
        // start call made before Start runs would be undone here.
        enabled = false;
    }
	
	void FixedUpdate () {

	    if(created < pos.Length)
        {
            stepsSinceLast++;
            if (stepsSinceLast >= TimeInterval)
            {
                GameObject o = Instantiate(ExplosionObject, pos[created], Quaternion.identity, null);

                if (UserEulerRotation)
                {
                    o.transform.rotation = Quaternion.Euler(EulerRotation);
                }

                stepsSinceLast = 0;
                created++;
            }
        }
        else
        {
            enabled = false;
        }
	}

    public void StartExplosionSequence()
    {
        // Positions are copied here, so later moves of the children do not change where explosions
        // appear.
        pos = new Vector3[PositionObjects.childCount];

        for(int i = 0;i<pos.Length;i++)
        {
            pos[i] = PositionObjects.GetChild(i).position;
        }

        created = 0;
        stepsSinceLast = 0;

        enabled = true;
    }
}
