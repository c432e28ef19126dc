/*
 * Applies RotationAngle as a world-space Euler rotation at start, then disables itself unless
 * update is set; SetRot can reapply any angle.
 */
using UnityEngine;

public class SetRotation : MonoBehaviour {

	public Vector3 RotationAngle;
	bool update;

	void Start () {
		SetRot (RotationAngle);
		if(!update)
			this.enabled = false;
	}
	void Update () {
		SetRot (RotationAngle);
	}

	public void SetRot(Vector3 Angle)
	{
		this.transform.rotation = Quaternion.Euler (Angle);
	}
}
