using UnityEngine;

/* 
 * Description:
 * This script is used to test rotating the stage around the player.
 */

public class StageRotationTest : MonoBehaviour {
    private float rot; // The saved rotation amount.
    public float rotspeed; // Variable to quickly change the rotation speed.
    public Transform PlayerPos; // Rotates the transform around the object.

	void Update () { // Update is called once per frame
        // rot keeps growing and is applied whole each frame, so turning speeds up: at rotspeed 10,
        // after 1 s each frame turns 10 degrees.
        rot += Time.deltaTime * rotspeed;
        transform.RotateAround(PlayerPos.position, Vector3.forward, rot);
	}
}
