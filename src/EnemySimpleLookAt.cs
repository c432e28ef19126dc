/*
 * Turns the Animator's transform a step each frame, toward the player on the horizontal plane,
 * sideways to it or away from it, and applies hits from trigger contacts tagged HitBox. Update
 * passes the player's position from PlayerBhysics to LookPlayer. OnTriggerEnter finds the
 * contact's HitBoxInfo and hands it to ApplyHit, which changes EnemyHealth, the animator and the
 * player's energy according to the switches below.
 */
using UnityEngine;

public class EnemySimpleLookAt : MonoBehaviour 
{
	public float LookSpeed = 3.0f;
	public bool DontLookIfNotIdle = true;
	public bool UsePerpendicular;
	public bool UseReverse;

    public Animator Anim;

    /// <summary>
    /// ApplyHit takes the advanced damage path only when HitDetection is false, and HitDetection
    /// starts true.
    /// </summary>
    public bool HitDetection = true;
	public float EnergyGainOnHit = 5.0f;

    public bool HitDetectionAdvanced;
    public bool TriggerDamageAnimation;
    public bool EnergyOnHit;


    private Transform Player;

	void Update () 
	{
		if(Player!= null)PlayerBhysics.GetPlayerTranform();

		LookPlayer(LookSpeed,PlayerBhysics.GetPlayerTranform().position);
	}

	public void LookPlayer(float speed, Vector3 target)
	{
		if(DontLookIfNotIdle)
		{
		}

		if(!UsePerpendicular)
		{
			float Re = 1;

			if(UseReverse)Re = -1;

			// The direction is measured from this object's position but turns Anim's transform, so
			// only the model rotates; Re = -1 points it away from the target.
			Vector3 targetRot =(target - transform.position)*Re;

			// Zeroing y keeps the turn to yaw, so a player above or below does not tilt the model.
			targetRot.y = 0;

			Quaternion endRot = Quaternion.LookRotation(targetRot,transform.up);

			// Each frame covers deltaTime*speed of the remaining turn: at 60 fps and speed 3 that
			// is 5 percent, so the turn eases in.
			Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation,endRot,Time.deltaTime*speed);
		}
		else
		{
			float Re = 1;
			
			if(UseReverse)Re = -1;
			
			Vector3 targetRot =(target - transform.position)*Re;

			// For a target along +z and up along +y the cross product is (-1,0,0), a horizontal
			// direction at right angles to the target, so the model turns its side to the player.
			targetRot = Vector3.Cross(targetRot,transform.up);

			targetRot.y = 0;
			
			Quaternion endRot = Quaternion.LookRotation(targetRot,transform.up);
			
			Anim.transform.rotation = Quaternion.Lerp(Anim.transform.rotation,endRot,Time.deltaTime*speed);
		}
	}

    private void ApplyHit(HitBoxInfo h)
    {
        if (HitDetection)
        {
            GetComponent<EnemyHealth>().HP = -10;
        }
        else if(HitDetectionAdvanced)
        {
            GetComponent<EnemyHealth>().HP -= AttackEvents.GetDamageToDeal(h.Damage, h.ID);
        }

        if (TriggerDamageAnimation)
        {
            Anim.SetTrigger("Damage");
        }

        if (EnergyOnHit)
        {
            PlayerHealthAndStats.AddEnergy(EnergyGainOnHit);
        }
    }

    /// <summary>
    /// Looks for HitBoxInfo on the collider, then its parent, grandparent and great-grandparent, and
    /// takes the first match; missing ancestors are skipped. Failing those, every direct child that
    /// has one applies its own hit.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HitBox")
        {
            if (col.transform.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.GetComponent<HitBoxInfo>());
            }
            else if (col.transform.parent && col.transform.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.GetComponent<HitBoxInfo>());
            }
            else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.GetComponent<HitBoxInfo>())
            {
                ApplyHit(col.transform.parent.parent.GetComponent<HitBoxInfo>());
            }
            else if (col.transform.parent && col.transform.parent.parent && col.transform.parent.parent.parent && col.transform.parent.parent.parent.GetComponent<HitBoxInfo>())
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
