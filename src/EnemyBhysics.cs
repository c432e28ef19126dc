using UnityEngine;

/// <summary>
/// An enemy's physics on its Rigidbody, read and pushed by its state machine: a ground check under the enemy each
/// physics step, GroundDrag while grounded, Gravity on top of the Rigidbody's own, and the speed.
/// </summary>
public class EnemyBhysics : MonoBehaviour {

	[Header("Physics")]
	public float MoveAccell = 1;
	public Vector3 Gravity;
	[Range(1.0f, 10.0f)]
	public float GroundDrag = 1;

	[Header("Ground Check")]
	public float GroundCheckDistance = 1;
	public Vector3 GroundCheckOffset;

	public Rigidbody Rigid { get; set; }
	public bool Grounded { get; set; }
	public float SpeedMagnitude { get; set; }

	void Awake () {
		Rigid = GetComponent<Rigidbody> ();
	}

	void FixedUpdate () {
		Grounded = Physics.Raycast (transform.position + GroundCheckOffset, -Vector3.up, GroundCheckDistance);
		if (Grounded) {
			ApplyGroundDrag (GroundDrag);
		}
		Rigid.velocity += Gravity * Time.deltaTime;
		SpeedMagnitude = Rigid.velocity.magnitude;
	}

	public void AddVelocity (Vector3 force) {
		Rigid.velocity = Rigid.velocity + force;
	}

	/// <summary>
	/// Divides the speed along the ground by drag, leaving the fall speed.
	/// </summary>
	public void ApplyGroundDrag (float drag) {
		Vector3 v = Rigid.velocity;
		v.x /= drag;
		v.z /= drag;
		Rigid.velocity = v;
	}
}
