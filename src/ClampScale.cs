/*
 * Each frame, clamps every local scale axis into the range ScaleValues.x to ScaleValues.y; with
 * the defaults 1 and 100, a scale of 0.5 becomes 1 and 150 becomes 100.
 */
using UnityEngine;

public class ClampScale : MonoBehaviour {

	public Vector2 ScaleValues = new Vector3(1f, 100);

	// Update is called once per frame
	void Update () 
	{
		Vector3 scaleclamp = transform.localScale;

		scaleclamp.x = Mathf.Clamp (scaleclamp.x, ScaleValues.x, ScaleValues.y);
		scaleclamp.y = Mathf.Clamp (scaleclamp.y, ScaleValues.x, ScaleValues.y);
		scaleclamp.z = Mathf.Clamp (scaleclamp.z, ScaleValues.x, ScaleValues.y);

		transform.localScale = scaleclamp;
	}
}
