/*
 * Drives a simple enemy's animator from its distance to the player, and turns the Animator's
 * transform toward the player. Update reads the MOVING bool, ramps the Forward blend, fires a Next
 * trigger each second when the player is close, and then calls LookPlayer. FixedUpdate adds extra
 * downward pull. HitBox triggers are resolved to a HitBoxInfo, and ApplyHit uses it to lower the
 * EnemyHealth HP on the same object.
 */
using UnityEngine;

public class RatexSimpleMachine : MonoBehaviour
{
	private void Start()
	{
		this.rigid = base.GetComponent<Rigidbody>();
		this.rot = base.transform.rotation;
		this.Anim = base.GetComponent<Animator>();
	}

	private void Update()
	{
		if (this.Anim.GetBool("MOVING"))
		{
			this.lookSpeed = 1f;
			if (Vector3.Distance(base.transform.position, PlayerBhysics.GetPlayerTranform().position) > 20f)
			{
				// forwardBlend ramps at 2 per second toward 1 when farther than 20 units and toward 0 when
				// closer.
				this.forwardBlend += Time.deltaTime * 2f;
			}
			else
			{
				this.forwardBlend -= Time.deltaTime * 2f;
				this.nextTimer += Time.deltaTime;
				if (this.nextTimer > 1f)
				{
					this.Anim.SetTrigger("Next");
					this.nextTimer = 0f;
				}
			}
		}
		else
		{
			// Holding the timer at zero while not MOVING means a Next trigger needs one
			// uninterrupted second of moving within 20 units.
			this.nextTimer = 0f;
			this.lookSpeed -= Time.deltaTime;
		}
		this.Anim.SetFloat("Forward", this.forwardBlend);
		// lookSpeed is clamped to 0..1 and then tripled, so LookPlayer always gets a rate between
		// 0 and 3.
		this.lookSpeed = Mathf.Clamp01(this.lookSpeed) * 3f;
		this.forwardBlend = Mathf.Clamp01(this.forwardBlend);
		this.LookPlayer(this.lookSpeed);
	}

	private void FixedUpdate()
	{
		// ForceMode.Acceleration ignores mass, so any Rigidbody here gets the same extra 1000
		// units/s² downward.
		this.rigid.AddForce(Vector3.down * 1000f, ForceMode.Acceleration);
	}

	public void LookPlayer(float speed)
	{
		Vector3 lookDirection = PlayerBhysics.PlayerTransform.position - base.transform.position;
		lookDirection.y = 0f;
		// Multiplying by a 90° yaw makes the transform's local negative X axis point at the player
		// instead of its forward. Zeroing y above keeps the turn about the vertical.
		Quaternion lookRotation = Quaternion.LookRotation(lookDirection, base.transform.up) * Quaternion.Euler(0f, 90f, 0f);
		this.Anim.transform.rotation = Quaternion.Lerp(this.Anim.transform.rotation, lookRotation, Time.deltaTime * speed);
	}

	private void ApplyHit(HitBoxInfo h)
	{
		// ID 1 hits also give the player energy. ID 0 hits only flash and deal damage. Any other
		// ID deals nothing, but the parry check below still runs.
		if (h.ID == 1)
		{
			if (base.GetComponent<FlatColorShine>() != null)
			{
				base.GetComponent<FlatColorShine>().Shine(true);
			}
			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
			base.GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
		}
		else if (h.ID == 0)
		{
			if (base.GetComponent<FlatColorShine>() != null)
			{
				base.GetComponent<FlatColorShine>().Shine(true);
			}
			base.GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
		}
		if (h.isParryBreak)
		{
			this.Anim.SetTrigger("Parry");
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "HitBox")
		{
			// Looks for HitBoxInfo on the collider, then on up to three parents, then on direct
			// children. Only the first level that has one is used, but every matching child
			// applies its own hit.
			if (col.transform.GetComponent<HitBoxInfo>())
			{
				this.ApplyHit(col.transform.GetComponent<HitBoxInfo>());
			}
			else if (col.transform.parent && col.transform.parent.GetComponent<HitBoxInfo>())
			{
				this.ApplyHit(col.transform.parent.GetComponent<HitBoxInfo>());
			}
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo>())
			{
				this.ApplyHit(col.transform.parent.parent.GetComponent<HitBoxInfo>());
			}
			else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo>())
			{
				this.ApplyHit(col.transform.parent.parent.parent.GetComponent<HitBoxInfo>());
			}
			else if (!col.transform.GetComponent<HitBoxInfo>())
			{
				for (int i = 0; i < col.transform.childCount; i++)
				{
					if (col.transform.GetChild(i).GetComponent<HitBoxInfo>())
					{
						this.ApplyHit(col.transform.GetChild(i).GetComponent<HitBoxInfo>());
					}
				}
			}
		}
	}

	private Animator Anim;

	private Rigidbody rigid;

	private Quaternion rot;

	private float forwardBlend;

	private float nextTimer;

	private float lookSpeed = 1f;
}
