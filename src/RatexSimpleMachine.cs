using UnityEngine;

/// <summary>
/// Enemy that walks toward the player while its animator's MOVING is set. Within 20 units it slows
/// down and fires "Next" once per second.
/// </summary>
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
			this.ll = 1f;
			if (Vector3.Distance(base.transform.position, PlayerBhysics.GetPlayerTranform().position) > 20f)
			{
				// v ramps at 2 per second toward 1 when farther than 20 units and toward 0 when
				// closer.
				this.v += Time.deltaTime * 2f;
			}
			else
			{
				this.v -= Time.deltaTime * 2f;
				this.m += Time.deltaTime;
				if (this.m > 1f)
				{
					this.Anim.SetTrigger("Next");
					this.m = 0f;
				}
			}
		}
		else
		{
			this.m = 0f;
			this.ll -= Time.deltaTime;
		}
		// Forward is sent before the clamp, so it can be outside 0..1 by one frame's step.
		this.Anim.SetFloat("Forward", this.v);
		this.ll = Mathf.Clamp01(this.ll) * 3f;
		this.v = Mathf.Clamp01(this.v);
		this.LookPlayer(this.ll);
	}

	private void FixedUpdate()
	{
		// Extra downward acceleration of 1000, applied the same whatever the mass.
		this.rigid.AddForce(Vector3.down * 1000f, ForceMode.Acceleration);
	}

	public void LookPlayer(float speed)
	{
		Vector3 vector = PlayerBhysics.PlayerTransform.position - base.transform.position;
		vector.y = 0f;
		// The 90° yaw makes the model face the player side-on, relative to its forward axis.
		Quaternion b = Quaternion.LookRotation(vector, base.transform.up) * Quaternion.Euler(0f, 90f, 0f);
		this.Anim.transform.rotation = Quaternion.Lerp(this.Anim.transform.rotation, b, Time.deltaTime * speed);
	}

	private void ApplyHit(HitBoxInfo h)
	{
		if (h.ID == 1)
		{
			if (base.GetComponent<FlatColorShine>() != null)
			{
				base.GetComponent<FlatColorShine>().Shine(true);
			}
			PlayerHealthAndStats.AddEnergy(PlayerHealthAndStats.EnergyOnHit);
			// ID 1 hits also give the player energy, while ID 0 hits only deal damage. A parry
			// break triggers "Parry" for any ID.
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
		string tag = col.tag;
		if (tag == "HitBox")
		{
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

	private float v;

	private float m;

	private float ll = 1f;
}
