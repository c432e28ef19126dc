/*
 * Drives an enemy that stays in place with a two-state machine stepped in FixedUpdate. While the
 * player is within BlastDistance it turns toward them and counts steps; after more than 30 such
 * steps it switches the animator to state 1, and nothing here switches it back. FireProjectile and
 * ChargeSound spawn the projectile at the muzzle and play the attached audio when they are
 * invoked. The enemy destroys itself once the player is beyond DestroyDistance, and any HitBox
 * contact sets its HP to -10.
 */
using UnityEngine;

public class BlasterStateMachine : MonoBehaviour
{
	
	/// <summary>
	/// State 0 aims and counts, and state 1 holds the firing animation; any other value runs only
	/// the distance and look checks.
	/// </summary>
	private int State;
	private int count;

	float Dist;
	private Transform Player;
	public Animator Anim;
	AudioSource source;
	[Header("Action 00")]
	public float BlastDistance = 200;
	public float DestroyDistance = 1000;

	[Header("Action 01")]
	public Transform Muzzle;
	public GameObject Projectile;
	public bool AlwaysLook;

	void Start()
	{
		Player = PlayerBhysics.GetPlayerTranform();
		source = GetComponent<AudioSource>();
	}

	void FixedUpdate()
	{

		Dist = Vector3.Distance(Player.transform.position, transform.position);

		switch (State)
		{

			case 0:
				Action00();
				break;

			case 1:
				Action01();
				break;

			default:
				break;


		}
		if (Dist > DestroyDistance)
		{
			Destroy(gameObject);
		}
		if (AlwaysLook)
		{
			LookPlayer(9f);
		}

	}

	public void ChangeState(int state)
	{
		// Resetting count means a return to state 0 needs another 31 in-range steps before it
		// switches again.
		count = 0;
		State = state;
	}
	private void Action00()
	{
		Anim.SetInteger("State", 0);
		if (Dist < BlastDistance)
		{
			LookPlayer(9);
			// count is not reset when the player leaves range, so in-range steps add up across
			// separate approaches.
			count++;
		}
		if (count > 30)
		{
			ChangeState(1);
		}
	}
	private void Action01()
	{
		Anim.SetInteger("State", 1);

	}

	public void FireProjectile()
	{
		GameObject Proj = Instantiate(Projectile, Muzzle.position, transform.rotation);
	}

	public void ChargeSound()
	{
		source.Play();
	}
	

	public void LookPlayer(float speed)
	{
		Vector3 LookPoint = Player.transform.position - transform.position;
		// Zeroing y keeps the turn horizontal. Each call covers deltaTime × speed of the remaining
		// angle, for example 18% at speed 9 with a 0.02 s step. With AlwaysLook set and the player
		// in range, this runs twice per step.
		LookPoint.y = 0;
		Quaternion LookRotation = Quaternion.LookRotation(LookPoint, transform.up);
		Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation, LookRotation, Time.deltaTime * speed);
	}

	private void ApplyHit(HitBoxInfo h)
	{
		
		GetComponent<EnemyHealth>().HP = -10f;
	}
	/// <summary>
	/// Checks the collider, then its grandparent and great-grandparent, then its children. Each
	/// child holding a HitBoxInfo applies the hit again.
	/// </summary>
	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "HitBox")
		{
			if (col.transform.GetComponent<HitBoxInfo>())
			{
				ApplyHit(col.transform.GetComponent<HitBoxInfo>());
			}
				else
			{
				if (col.transform.GetComponent<HitBoxInfo>())
				{
					ApplyHit(col.transform.GetComponent<HitBoxInfo>());
				}
					else
				{
				
					if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo>())
					{
						ApplyHit(col.transform.parent.parent.GetComponent<HitBoxInfo>());
					}
						else
					{
						if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo>())
						{
							ApplyHit(col.transform.parent.parent.parent.GetComponent<HitBoxInfo>());
						}
							else
						{
							if (!col.transform.GetComponent<HitBoxInfo>())
							{
								for (int i = 0; i < col.transform.childCount; i++)
								{
									if (col.transform.GetChild(i).GetComponent<HitBoxInfo>())
									{
										ApplyHit(col.transform.GetChild(i).GetComponent<HitBoxInfo>());
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
