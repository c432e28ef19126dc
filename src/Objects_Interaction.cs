using UnityEngine;

/// <summary>
/// The player's contact with stage objects: the invincibility timer, monitors, big solid enemies
/// that push the player out of a combo, and the stage's bit count.
/// </summary>
public class Objects_Interaction : MonoBehaviour
{
	public static int BitAmmountLocal;
	// HP a small bit pickup gives back.
	public static float smallbitgainStatic;
	// True while touching a solid (OnBigBox) or trigger (OnBigBox2) body tagged "Enemy".
	public static bool OnBigBox;
	public static bool OnBigBox2;

	public float smallbitgain = 1f;

	/// <summary>
	/// Frames of invincibility; it moves one step toward 0 each physics step and the player is
	/// invincible while it is not 0.
	/// </summary>
	public float InvTimer { get; set; }
	public bool IsInvencible { get { return InvTimer != 0f; } }

	void Awake()
	{
		BitAmmountLocal = 0;
		smallbitgainStatic = smallbitgain;
		OnBigBox = false;
		OnBigBox2 = false;
	}

	void FixedUpdate()
	{
		InvTimer = Mathf.MoveTowards(InvTimer, 0f, 1f);
	}

	void OnCollisionEnter(Collision col)
	{
		MonitorData monitor = col.gameObject.GetComponent<MonitorData>();
		if (monitor != null)
			monitor.DestroyMonitor();
	}

	void OnCollisionStay(Collision col)
	{
		if (col.gameObject.tag == "Enemy")
			OnBigBox = true;
	}

	void OnCollisionExit(Collision col)
	{
		if (col.gameObject.tag == "Enemy")
			OnBigBox = false;
	}

	void OnTriggerStay(Collider col)
	{
		if (col.tag == "Enemy")
			OnBigBox2 = true;
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag == "Enemy")
			OnBigBox2 = false;
	}
}
