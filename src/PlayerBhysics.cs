using UnityEngine;

/// <summary>
/// The player's physics on its Rigidbody: ground check, gravity, and the accelerating movement the
/// actions ask for. Input arrives from PlayerBinput already turned relative to the main camera.
/// </summary>
public class PlayerBhysics : MonoBehaviour
{
	public static Transform PlayerTransform;

	public Rigidbody rigid;
	public ActionManager Actions;
	public Transform MainCamera;

	public float TopSpeed = 60f;
	public float MaxSpeed = 160f;
	public float MoveAccell = 1.2f;
	public float MoveDecell = 1.5f;
	public float GroundStickingPower = 2f;
	public float SpeedBuffEffectThreshold = 40f;
	public Vector3 Gravity = new Vector3(0f, -80f, 0f);

	[Header("Ground Check")]
	public float GroundCheckDistance = 1.3f;
	public float LeaveGroundSpeed = 1f;

	public bool Grounded { get; set; }
	public Vector3 GroundNormal { get; set; }
	public bool isRolling { get; set; }
	public float b_normalSpeed { get; set; }

	public Vector3 MoveInput { get; set; }
	public Vector3 RawInput { get; set; }
	public Vector3 LocalInput { get; set; }
	public Vector3 PreviousInput { get; set; }

	public float SpeedMagnitude { get { return rigid.velocity.magnitude; } }
	public float XZmag { get { return new Vector3(rigid.velocity.x, 0f, rigid.velocity.z).magnitude; } }

	public static Transform GetPlayerTranform()
	{
		return PlayerTransform;
	}

	void Awake()
	{
		PlayerTransform = transform;
		if (rigid == null)
			rigid = GetComponent<Rigidbody>();
		// Gravity is applied here, along Gravity, not by the Rigidbody.
		rigid.useGravity = false;
		Actions = GetComponent<ActionManager>();
		if (MainCamera == null && Camera.main != null)
			MainCamera = Camera.main.transform;
		GroundNormal = Vector3.up;
	}

	void FixedUpdate()
	{
		GroundCheck();

		// Regular movement and air control; the other actions drive the velocity themselves.
		if (Actions.Action == 0 || Actions.Action == 1)
			HandleGroundControl(TopSpeed, MoveInput, false);

		rigid.velocity += Gravity * Time.deltaTime;
		rigid.velocity = Vector3.ClampMagnitude(rigid.velocity, MaxSpeed);
	}

	/// <summary>
	/// Casts a ray down from the player against solid colliders other than its own; moving away
	/// from the ground faster than LeaveGroundSpeed counts as airborne.
	/// </summary>
	void GroundCheck()
	{
		Vector3 up = -Gravity.normalized;
		Grounded = false;
		GroundNormal = up;
		if (Vector3.Dot(rigid.velocity, up) > LeaveGroundSpeed)
			return;
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, -up, GroundCheckDistance, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
		{
			if (hit.collider.attachedRigidbody == rigid || hit.transform.IsChildOf(transform))
				continue;
			Grounded = true;
			GroundNormal = hit.normal;
			return;
		}
	}

	/// <summary>
	/// Accelerates the speed along the ground toward input * topSpeed by MoveAccell per step (at
	/// once with Boost) and keeps the speed across the ground plane; above topSpeed the input only
	/// turns it. With no input the ground speed slows by MoveDecell, except with Boost or in the air.
	/// </summary>
	public void HandleGroundControl(float topSpeed, Vector3 input, bool Boost)
	{
		Vector3 normal = Grounded ? GroundNormal : -Gravity.normalized;
		Vector3 velocity = rigid.velocity;
		Vector3 across = normal * Vector3.Dot(velocity, normal);
		Vector3 along = velocity - across;
		Vector3 dir = Vector3.ProjectOnPlane(input, normal);
		float accell = Boost ? topSpeed : MoveAccell;

		if (dir.sqrMagnitude > 0.0001f)
		{
			float amount = Mathf.Clamp01(input.magnitude);
			dir.Normalize();
			b_normalSpeed = Vector3.Dot(along, dir);
			if (along.magnitude > topSpeed && b_normalSpeed > 0f)
				along = Vector3.RotateTowards(along, dir * along.magnitude, accell / along.magnitude, 0f);
			else
				along = Vector3.MoveTowards(along, dir * (topSpeed * amount), accell);
		}
		else if (Grounded && !Boost)
		{
			along = Vector3.MoveTowards(along, Vector3.zero, MoveDecell);
		}
		rigid.velocity = along + across;
	}

	public void AddVelocity(Vector3 force)
	{
		rigid.velocity += force;
	}

	/// <summary>
	/// Sets the velocity to the given speed scaled per axis by dir.
	/// </summary>
	public void SetSpeedRelative(float x, float y, float z, Vector3 dir)
	{
		rigid.velocity = Vector3.Scale(dir, new Vector3(x, y, z));
	}

	/// <summary>
	/// Pushes into the ground by power while grounded and not leaving it, so slopes and ledges
	/// don't launch the player.
	/// </summary>
	public void StickToGround(float power)
	{
		if (Grounded && Vector3.Dot(rigid.velocity, GroundNormal) <= 0f)
			rigid.velocity -= GroundNormal * power;
	}
}
