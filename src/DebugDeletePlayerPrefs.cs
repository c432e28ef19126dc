/*
 * Deletes all PlayerPrefs when Delete, 7 and 8 are held together and A, H, W, 5 and End are all
 * released.
 */
using UnityEngine;

public class DebugDeletePlayerPrefs : MonoBehaviour {

	
	void Update () {
		if(Input.GetKey(KeyCode.Delete) && Input.GetKey(KeyCode.Alpha7)
		&& Input.GetKey(KeyCode.Alpha8) && !Input.GetKey(KeyCode.A)
		&& !Input.GetKey(KeyCode.H) && !Input.GetKey(KeyCode.W)
		&& !Input.GetKey(KeyCode.Alpha5) && !Input.GetKey(KeyCode.End))
		{
			PlayerPrefs.DeleteAll();
			Debug.Log("DeletedAllPrefs");
		}
	}
}
