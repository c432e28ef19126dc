/*
 * Throttles SEGI GI refreshes: updateGI is on for one FixedUpdate whenever Count, raised by
 * Frequency each step, passes 60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdateSegi : MonoBehaviour
{
	float Count;
	public float Frequency;
	public SEGICascaded segi;

    // Use this for initialization
    void Start () {
		Count = 57;
		segi.updateGI = true;
	}

	void FixedUpdate () {
		segi.updateGI = false;
		Count += Frequency;
		if (Count > 60) {
			segi.updateGI = true;
			Count = 0;
		}
	}
}//end class
