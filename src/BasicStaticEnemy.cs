/*
 * Makes an enemy die on any hit. When a collider tagged HitBox enters its trigger, it looks for a
 * HitBoxInfo on or near that collider and sets the enemy's HP to zero.
 */
using UnityEngine;

public class BasicStaticEnemy : MonoBehaviour
{

	/// <summary>
	/// The HitBoxInfo passed in is not read, so one qualifying hit zeroes HP whatever its damage.
	/// </summary>
	private void ApplyHit(HitBoxInfo h)
	{
		GetComponent<EnemyHealth>().HP = 0;
	}

	/// <summary>
	/// Searches the collider, then its grandparent and great-grandparent where they exist, then its
	/// direct children for a HitBoxInfo.
	/// </summary>
	public void OnTriggerEnter(Collider col)
	{
		// In the final child scan, each child that carries a HitBoxInfo applies a hit, so one
		// entry can apply several.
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
