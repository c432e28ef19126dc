/*
 * Holds the damage, knockback and parry settings that a hit box carries, plus a helper that
 * switches every Collider on its own GameObject on or off.
 */
using UnityEngine;


public class HitBoxInfo : MonoBehaviour
{
    public float Damage = 10f;
    public float InitialDamage { get; set; }

    public int KnockBack = 1;
    public int ID = 1;
    public float KnockBackPower = 10f;

    public Vector3 Direction;

    public bool isParryBreak;

    public bool ForcedKnockback;

    public bool UnParryable;

    bool set = false;


    public float ModifiedDamage { get; set; }

    void Start()
    {
        Direction = transform.forward;
        // InitialDamage takes Damage as it stands at startup, so later edits to Damage leave it
        // unchanged.
        if(!set)
        {
            InitialDamage = Damage;
            set = true;
        }
    }

    public void SetAllCollidersStatus(bool active)
    {
        foreach ( Collider c in GetComponents<Collider>())
        {
            c.enabled = active;
        }
    }


}
