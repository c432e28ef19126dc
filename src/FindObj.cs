using UnityEngine;

public class FindObj : MonoBehaviour {

    public StageTimer[] ti;
	// Use this for initialization
	void Start () {

        // Collects the active StageTimers once at start. Timers created later are not in ti.
        ti = FindObjectsOfType(typeof(StageTimer))  as StageTimer[];

    }
	

}
