using UnityEngine;

/// <summary>
/// Turns the stage around the player, so the player ends up standing where the turn puts the
/// ground: at once with Rotate, or eased at RotationSpeed degrees a second with OverTimeRotation.
/// </summary>
public class StageRotation : MonoBehaviour
{
	public float RotationSpeed = 90f;
	Quaternion target;
	bool turning;

	static Vector3 Axis(TransformDirection dir)
	{
		return dir == TransformDirection.forward ? Vector3.forward : Vector3.right;
	}

	Vector3 Pivot()
	{
		Transform player = PlayerBhysics.GetPlayerTranform();
		return player != null ? player.position : transform.position;
	}

	public void Rotate(float angle, TransformDirection dir)
	{
		turning = false;
		transform.RotateAround(Pivot(), Axis(dir), angle);
	}

	/// <summary>
	/// Starts turning the stage by the given euler angles from where it is now.
	/// </summary>
	public void OverTimeRotation(Vector3 euler)
	{
		target = Quaternion.Euler(euler) * transform.rotation;
		turning = true;
	}

	void FixedUpdate()
	{
		if (!turning)
			return;
		Quaternion next = Quaternion.RotateTowards(transform.rotation, target, RotationSpeed * Time.deltaTime);
		float angle;
		Vector3 axis;
		(next * Quaternion.Inverse(transform.rotation)).ToAngleAxis(out angle, out axis);
		transform.RotateAround(Pivot(), axis, angle);
		if (Quaternion.Angle(transform.rotation, target) < 0.01f)
			turning = false;
	}
}
