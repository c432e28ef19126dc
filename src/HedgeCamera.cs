using UnityEngine;

/// <summary>
/// The main camera: follows the player from CameraMaxDistance behind (negative is behind) and
/// Height above, counts the enemies near the player and shakes by Shakeforce, which decays.
/// Mode 0 keeps the camera's own heading; Mode 1 turns it behind the player's movement unless Locked.
/// </summary>
public class HedgeCamera : MonoBehaviour
{
	public static float Shakeforce;
	// Enemies (objects tagged "Enemy") within EnemiesRadius of the player.
	public static int EnemiesAround;
	// Which camera a boss fight wants; 0 is the regular follow camera.
	public static int CamType;
	static HedgeCamera instance;

	public Camera Cam;
	public Transform Target;
	public int Mode;
	public bool Locked;
	// While set, CameraMaxDistance is left as others set it instead of easing back.
	public bool CustomDistance;
	public float CameraMaxDistance = -12f;
	public float CameraMaxDistanceInitial { get; set; }
	public float Height = 4f;
	public float iniHeightValue { get; set; }
	public float InitialFOV { get; set; }

	public float FollowSpeed = 10f;
	public float TurnSpeed = 3f;
	public float ShakeDecay = 3f;
	public float EnemiesRadius = 30f;

	public static HedgeCamera GetHedgeCamera()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		if (Cam == null)
			Cam = GetComponent<Camera>();
		InitialFOV = Cam.fieldOfView;
		CameraMaxDistanceInitial = CameraMaxDistance;
		iniHeightValue = Height;
		Shakeforce = 0f;
		CamType = 0;
	}

	void LateUpdate()
	{
		if (Target == null)
			Target = PlayerBhysics.GetPlayerTranform();
		if (Target == null)
			return;
		CountEnemies();
		if (!CustomDistance)
			CameraMaxDistance = Mathf.Lerp(CameraMaxDistance, CameraMaxDistanceInitial, Time.deltaTime * 2f);

		Vector3 heading = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized;
		if (heading == Vector3.zero)
			heading = Vector3.forward;
		Rigidbody body = Target.GetComponent<Rigidbody>();
		if (Mode == 1 && !Locked && body != null)
		{
			Vector3 move = Vector3.ProjectOnPlane(body.velocity, Vector3.up);
			if (move.magnitude > 1f)
				heading = Vector3.Slerp(heading, move.normalized, Time.deltaTime * TurnSpeed).normalized;
		}
		Place(heading, Height, CameraMaxDistance, FollowSpeed, 0f);
		ShakeDown();
	}

	void CountEnemies()
	{
		EnemiesAround = 0;
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
			if (Vector3.Distance(e.transform.position, Target.position) <= EnemiesRadius)
				EnemiesAround++;
	}

	void Place(Vector3 heading, float height, float distance, float speed, float lookUp)
	{
		Vector3 wanted = Target.position + heading * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(Time.deltaTime * speed));
		transform.rotation = Quaternion.LookRotation(Target.position + Vector3.up * lookUp - transform.position);
	}

	/// <summary>
	/// Moves the camera behind the character's facing at the given height and distance, looking
	/// lookUp above the player, easing at speed.
	/// </summary>
	public void FollowDirection(float speed, float height, float distance, float lookUp)
	{
		if (Target == null)
			return;
		Vector3 facing = Target.GetComponent<ActionManager>().Action00.CharacterAnimator.transform.forward;
		facing = Vector3.ProjectOnPlane(facing, Vector3.up).normalized;
		if (facing == Vector3.zero)
			facing = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized;
		Place(facing, height, distance, speed, lookUp);
	}

	/// <summary>
	/// Shakes the camera by Shakeforce and lets the force die down.
	/// </summary>
	public void ShakeDown()
	{
		if (Shakeforce <= 0f)
		{
			Shakeforce = 0f;
			return;
		}
		transform.position += Random.insideUnitSphere * Shakeforce;
		Shakeforce = Mathf.MoveTowards(Shakeforce, 0f, Time.deltaTime * ShakeDecay);
	}
}
