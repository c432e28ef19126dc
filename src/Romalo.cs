/*
 * Moves a floating enemy that wanders and can sink into a goop patch that chases the player. While
 * Wander is on, Update drifts it along a smoothed random direction that is re-rolled every
 * WanderChangeInterval seconds. Sink moves the goop under the enemy at the goop's own height and
 * shows it. While sunk, the goop slides toward the player on the ground plane, warns after
 * WarnTime, and after SinkReleaseTime brings the body up at the goop's position. Start needs
 * GoopGroundSplot to carry an Animator and hides it.
 */
using System;
using UnityEngine;

public class Romalo : MonoBehaviour
{
	private void Start()
	{
		this.Player = PlayerBhysics.GetPlayerTranform();
		this.GoopAnim = this.GoopGroundSplot.GetComponent<Animator>();
		this.GoopAnim.gameObject.SetActive(false);
		this.Sunk = false;
		this.GoopY = this.GoopAnim.transform.position.y;
	}

	private void Update()
	{
		if (this.Wander)
		{
			this.WC += Time.deltaTime;
			if (this.WC >= this.WanderChangeInterval)
			{
				// Each axis, vertical included, is drawn from -WanderRandomness to
				// +WanderRandomness.
				float x = UnityEngine.Random.Range(-this.WanderRandomness, this.WanderRandomness);
				float y = UnityEngine.Random.Range(-this.WanderRandomness, this.WanderRandomness);
				float z = UnityEngine.Random.Range(-this.WanderRandomness, this.WanderRandomness);
				this.WanderDir = new Vector3(x, y, z);
				this.WC = 0f;
			}
			this.WanderDirLerp = Vector3.Lerp(this.WanderDirLerp, this.WanderDir, Time.deltaTime * this.WanderChangeShapeness);
			// Translate defaults to local space, so the drift follows the enemy's own rotation.
			base.transform.Translate(this.WanderDirLerp * (Time.deltaTime * this.WanderSpeed));
		}
		else
		{
			this.WanderDirLerp = Vector3.zero;
		}
		if (this.Sunk)
		{
			Vector3 toPlayer = this.Player.position - this.GoopGroundSplot.position;
			toPlayer.y = 0f;
			// The full flat offset is added every frame and then clamped. With GoopMaxSpeed 5 and
			// the player 12 units away, the goop moves at 5 units/s at once.
			this.GoopSpeed += toPlayer;
			this.GoopSpeed = Vector3.ClampMagnitude(this.GoopSpeed, this.GoopMaxSpeed);
			this.GoopGroundSplot.Translate(this.GoopSpeed * Time.deltaTime, Space.World);
			this.SinkCount += Time.deltaTime;
			if (this.SinkCount > this.WarnTime)
			{
				// Warning is set every frame from WarnTime until release, and the release resets
				// it.
				this.GoopAnim.SetTrigger("Warning");
			}
			if (this.SinkCount > this.SinkReleaseTime)
			{
				this.SinkCount = 0f;
				base.transform.position = this.GoopGroundSplot.position;
				this.GoopSpeed = Vector3.zero;
				this.Anim.SetTrigger("Resurface");
				this.GoopAnim.ResetTrigger("Warning");
				this.GoopAnim.SetTrigger("Resurface");
				this.Sunk = false;
			}
		}
	}

	public void Sink()
	{
		this.Sunk = true;
		Vector3 position = base.transform.position;
		position.y = this.GoopGroundSplot.position.y;
		this.GoopGroundSplot.position = position;
		this.GoopGroundSplot.gameObject.SetActive(true);
		this.GoopAnim.SetTrigger("Move");
	}

	public void WanderToggle(bool wander)
	{
		this.Wander = wander;
	}

	public Animator Anim;

	private float WC;

	[Header("Movement")]
	public float WanderSpeed = 1f;

	public float WanderRandomness = 2f;

	public float WanderChangeShapeness = 1f;

	public float WanderChangeInterval = 2f;

	private bool Wander = true;

	private Vector3 WanderDir = Vector3.zero;

	private Vector3 WanderDirLerp = Vector3.zero;

	public Transform GoopGroundSplot;

	private Animator GoopAnim;

	private Transform Player;

	[Header("Sinking")]
	public float GoopFollowSpeed = 10f;

	private bool Sunk;

	public float GoopMaxSpeed = 5f;

	private Vector3 GoopSpeed = Vector3.zero;

	private float SinkCount;

	private float GoopY;

	public float WarnTime = 3f;

	public float SinkReleaseTime = 4f;
}
