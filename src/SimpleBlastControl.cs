/*
 * After DestroyTime seconds, destroys the object. Before that it either detaches and activates
 * ExplodeObject, or spawns a copy of it at this position when InstantiateObject is set. Ongoing
 * collisions can also release ExplodeObject early.
 */
using UnityEngine;

public class SimpleBlastControl : MonoBehaviour {

	float c;

	public float DestroyTime = 3;

	public GameObject ExplodeObject;

	int hitCount = 0;

	public bool InstantiateObject;

	void Update () {
		c += Time.deltaTime;
		if (c > DestroyTime) {
			if (ExplodeObject == null) {
				Destroy (this.gameObject);
			}
			else if (!InstantiateObject) {
				ExplodeObject.transform.parent = null;
				ExplodeObject.SetActive (true);
				Destroy (this.gameObject);
			} else {
				GameObject g = Instantiate (ExplodeObject, this.transform.position, this.transform.rotation);
				Destroy (this.gameObject);
			}
		}
	}

	void OnCollisionStay(Collision col)
	{
		// hitCount counts stay callbacks, so release starts on the third one and repeats on later
		// ones.
		if (hitCount >= 2 && ExplodeObject != null) {
			ExplodeObject.transform.parent = null;
			ExplodeObject.SetActive (true);
		}
		hitCount++;
	}
}
