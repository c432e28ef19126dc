using Rewired;
using UnityEngine;

/// <summary>
/// Reads Rewired player 0 each frame into pad-style flags (plain = held, _Tap = pressed this frame)
/// and the stick, and hands the stick to PlayerBhysics relative to the main camera.
/// A = Jump, B = JesterDash, X = AttackLight, Y = AttackHeavy, L1 = Parry, R1 = LockOn;
/// the left trigger is Special and the right trigger is Dash.
/// </summary>
public class PlayerBinput : MonoBehaviour
{
	public Player Rewinp;
	PlayerBhysics Player;

	public bool A { get; set; }
	public bool B { get; set; }
	public bool X { get; set; }
	public bool Y { get; set; }
	public bool L1 { get; set; }
	public bool R1 { get; set; }
	public bool R1_Hold { get; set; }
	public bool A_Tap { get; set; }
	public bool B_Tap { get; set; }
	public bool X_Tap { get; set; }
	public bool Y_Tap { get; set; }
	public bool L1_Tap { get; set; }
	public bool R1_Tap { get; set; }
	public bool L_Trig_Tap { get; set; }
	// Seconds each trigger has been held; 0 when released.
	public float L_trigCount { get; set; }
	public float R_trigCount { get; set; }

	public float TriggerThreshold = 0.2f;
	// The ground-plane stick (x, 0, y), eased toward the raw stick at this rate.
	public Vector3 UtopiaInput;
	public float UtopiaLerpingSpeed = 10f;

	float LockedTime;
	float LockedCounter;
	bool InputLocked;
	bool LockCam;

	void Awake()
	{
		Rewinp = ReInput.players.GetPlayer(0);
		Player = GetComponent<PlayerBhysics>();
	}

	void Update()
	{
		A = Rewinp.GetButton("Jump");
		B = Rewinp.GetButton("JesterDash");
		X = Rewinp.GetButton("AttackLight");
		Y = Rewinp.GetButton("AttackHeavy");
		L1 = Rewinp.GetButton("Parry");
		R1 = Rewinp.GetButton("LockOn");
		R1_Hold = R1;
		A_Tap = Rewinp.GetButtonDown("Jump");
		B_Tap = Rewinp.GetButtonDown("JesterDash");
		X_Tap = Rewinp.GetButtonDown("AttackLight");
		Y_Tap = Rewinp.GetButtonDown("AttackHeavy");
		L1_Tap = Rewinp.GetButtonDown("Parry");
		R1_Tap = Rewinp.GetButtonDown("LockOn");

		L_Trig_Tap = false;
		if (Rewinp.GetAxis("Special") > TriggerThreshold)
		{
			L_Trig_Tap = L_trigCount == 0f;
			L_trigCount += Time.deltaTime;
		}
		else
			L_trigCount = 0f;
		if (Rewinp.GetAxis("Dash") > TriggerThreshold)
			R_trigCount += Time.deltaTime;
		else
			R_trigCount = 0f;

		Vector3 stick = Vector3.ClampMagnitude(new Vector3(Rewinp.GetAxisRaw("LeftAnalogX"), 0f, Rewinp.GetAxisRaw("LeftAnalogY")), 1f);
		if (InputLocked)
		{
			LockedCounter++;
			if (LockedCounter > LockedTime)
			{
				InputLocked = false;
				if (LockCam && HedgeCamera.GetHedgeCamera() != null)
					HedgeCamera.GetHedgeCamera().Locked = false;
			}
			else
				stick = Vector3.zero;
		}
		UtopiaInput = Vector3.Lerp(UtopiaInput, stick, Mathf.Clamp01(Time.deltaTime * UtopiaLerpingSpeed));

		Player.RawInput = ToCamera(stick);
		Player.MoveInput = ToCamera(UtopiaInput);
		Player.LocalInput = UtopiaInput;
		if (Player.RawInput != Vector3.zero)
			Player.PreviousInput = Player.RawInput;
	}

	void OnDisable()
	{
		UtopiaInput = Vector3.zero;
		Player.RawInput = Vector3.zero;
		Player.MoveInput = Vector3.zero;
		Player.LocalInput = Vector3.zero;
	}

	/// <summary>
	/// Turns a ground-plane stick vector so forward is the camera's forward flattened on the player's
	/// ground plane.
	/// </summary>
	Vector3 ToCamera(Vector3 v)
	{
		if (Player.MainCamera == null)
			return v;
		Vector3 up = -Player.Gravity.normalized;
		Vector3 forward = Vector3.ProjectOnPlane(Player.MainCamera.forward, up).normalized;
		if (forward == Vector3.zero)
			forward = Vector3.ProjectOnPlane(Player.MainCamera.up, up).normalized;
		Vector3 right = Vector3.Cross(up, forward);
		return forward * v.z + right * v.x;
	}

	/// <summary>
	/// Ignores the stick for the given number of frames; zero or less ignores it for none.
	/// With lockCam the camera is locked for that time too.
	/// </summary>
	public void LockInputForAWhile(float frames, bool lockCam)
	{
		LockedTime = frames;
		LockedCounter = 0f;
		InputLocked = true;
		LockCam = lockCam;
		if (LockCam && HedgeCamera.GetHedgeCamera() != null)
			HedgeCamera.GetHedgeCamera().Locked = true;
	}
}
