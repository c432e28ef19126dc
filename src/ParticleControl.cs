/*
 * Moves this object along its local x, y or z axis at Speed times Multiplier, and after
 * StartCheckingForDamageTime seconds destroys it when it touches a Player-tagged or Untagged
 * object, by collision or trigger alike. DestroyParticle spawns ReleaseOnHit where the object
 * stands and can first stop child emitters and detach children.
 */
using System;
using Rewired;
using Rewired.ControllerExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ParticleControl : MonoBehaviour
{
	private void Update()
	{
		if (this.Dir == Direction.x)
		{
			base.transform.position += base.transform.right * this.Speed * this.Multiplier * Time.deltaTime;
		}
		else if (this.Dir == Direction.z)
		{
			base.transform.position += base.transform.forward * this.Speed * this.Multiplier * Time.deltaTime;
		}
		else if (this.Dir == Direction.y)
		{
			base.transform.position += base.transform.up * this.Speed * this.Multiplier * Time.deltaTime;
		}
		// count sums elapsed seconds since updates began and gates the contact checks below.
		this.count += Time.deltaTime;
	}

	private void FixedUpdate()
	{
	}

	public void OnCollisionEnter(Collision col)
	{
		// Contacts before the delay are ignored; an object has one tag, so at most one branch
		// fires.
		if (this.count > this.StartCheckingForDamageTime)
		{
			if (col.gameObject.tag == "Player")
			{
				this.DestroyParticle();
			}
			if (col.gameObject.tag == "Untagged")
			{
				this.DestroyParticle();
			}
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (this.count > this.StartCheckingForDamageTime)
		{
			if (col.gameObject.tag == "Player")
			{
				this.DestroyParticle();
			}
			if (col.gameObject.tag == "Untagged")
			{
				this.DestroyParticle();
			}
		}
	}

	public void DestroyParticle()
	{
		if (this.DestroyOnHit)
		{
			// With children and classic mode off, emitters in particles stop spawning, the child
			// at ChildToDestroy is destroyed and the rest are detached so they outlive this
			// object.
			if (base.transform.childCount > 0 && !this.DestroyOnHitClassic)
			{
				for (int i = 0; i < this.particles.Length; i++)
				{
					this.particles[i].emissionRate = 0f;
				}
				UnityEngine.Object.Destroy(base.transform.GetChild(this.ChildToDestroy).gameObject);
				base.transform.DetachChildren();
			}
			UnityEngine.Object.Instantiate<GameObject>(this.ReleaseOnHit, base.transform.position, Quaternion.identity);
			if (this.DestroyParent)
			{
				UnityEngine.Object.Destroy(base.transform.parent.gameObject);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public GameObject ReleaseOnHit;

	public Direction Dir;

	public float Speed;

	public float Multiplier;

	public bool DestroyOnHit = true;

	public float StartCheckingForDamageTime;

	private float count;

	public ParticleSystem[] particles;

	public int EmissionAmmount;

	public int ChildToDestroy;

	public bool DestroyOnHitClassic;

	public bool DestroyParent;

	public int ParticleExceptionIndex = 1;
}
